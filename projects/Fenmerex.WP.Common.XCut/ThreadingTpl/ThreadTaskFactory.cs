/*
 * Runs actions as tasks and reports their faults through the TplTaskException event. The Start
 * overloads build a cold Task, attach a continuation that acts only on a fault, then start the
 * task. The StartNew overloads use the inherited TaskFactory.StartNew and chain a continuation
 * that, on a fault, runs the caller's cleanup action first and then raises the event. Each report
 * passes only the first inner exception of the AggregateException and a null sender. Subscribers
 * live on the single lazily created instance, so every caller shares them.
 */
using System;
using System.Threading.Tasks;

namespace Fenmerex.WP.Common.XCut.ThreadingTpl
{
    using System.Diagnostics;
    using System.Threading;

    public class ThreadTaskFactory : TaskFactory
    {
        public delegate void TaskException(Task task, IDisposable sender, Exception ex);
        /// <summary>
        /// Marked volatile so the double-checked lock in Instance cannot hand another thread a
        /// reference before construction has finished.
        /// </summary>
        private static volatile ThreadTaskFactory _instance;
        private static object _syncRoot = new object();

        public static ThreadTaskFactory Instance
        {
            get
            {
                if (_instance == null)
                {
                    lock (_syncRoot)
                    {
                        if (_instance == null)
                            _instance = new ThreadTaskFactory();
                    }
                }
                return _instance;
            }
        }

        private ThreadTaskFactory()
        {
        }

        private void Start(Task task)
        {
            // The continuation is attached before task.Start(), so no fault can be missed.
            // NotOnRanToCompletion together with NotOnCanceled leaves only the faulted state to
            // run it.
            task.ContinueWith(t =>
                {
                    if (t.Exception != null) 
                        InvokeTaskException(t, t.Exception.InnerException);
                },
                TaskContinuationOptions.NotOnRanToCompletion | TaskContinuationOptions.NotOnCanceled | TaskContinuationOptions.ExecuteSynchronously);

            task.Start();
        }

        private Action<Task> GetContinationAction(Action faultCleanupAction)
        {
            return t =>
                {
                    // Only a faulted action needs cleanup; a finished one gives a finished task.
                    if (!t.IsFaulted) return;
                    Trace.WriteLine(GetType().Name + " invoking callback cleanup action.");
                    // If faultCleanupAction throws, the event is not raised and the task returned
                    // by StartNew faults instead.
                    faultCleanupAction();
                    Trace.WriteLine(GetType().Name + " checking for task Exceptions.");
                    if (t.Exception != null)
                    {
                        Trace.WriteLine(GetType().Name + " firing task thread unhandled exception event.");
                        InvokeTaskException(t, t.Exception.InnerException);
                    }
                };
        }

        public event TaskException TplTaskException;

        /// <summary>
        /// Copying the delegate to a local first keeps a concurrent unsubscribe from turning it
        /// null between the check and the call.
        /// </summary>
        public void InvokeTaskException(Task task, IDisposable sender, Exception ex)
        {
            var handler = TplTaskException;
            if (handler != null)
                handler(task, sender, ex);
        }

        private void InvokeTaskException(Task task, Exception ex)
        {
            InvokeTaskException(task, null, ex);
        }

        public void Start(Action action)
        {
            var t = new Task(action);
            Start(t);
        }

        public void Start(Action action, TaskCreationOptions options)
        {
            var t = new Task(action, options);
            Start(t);
        }

        public Task StartNew(Action action, Action faultCleanupAction)
        {
            // The returned Task is the continuation, not the action; it finishes once any fault
            // handling has run.
            return base.StartNew(action).ContinueWith(
                GetContinationAction(faultCleanupAction),
                TaskContinuationOptions.ExecuteSynchronously);
        }

        public Task StartNew(Action action, CancellationToken cancellationToken, Action faultCleanupAction)
        {
            // A cancelled action skips the continuation, so faultCleanupAction does not run on
            // cancellation; a finished action gives a finished task.
            return base.StartNew(action, cancellationToken).ContinueWith(
                GetContinationAction(faultCleanupAction),
                TaskContinuationOptions.NotOnCanceled | TaskContinuationOptions.ExecuteSynchronously);
        }
    }
}
