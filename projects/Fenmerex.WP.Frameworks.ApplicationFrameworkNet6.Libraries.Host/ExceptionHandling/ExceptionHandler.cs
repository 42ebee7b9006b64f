using System;
using System.Collections.Generic;
using System.Configuration;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
using Fenmerex.WP.Common.Services.Libraries.Logger;
using Fenmerex.WP.Common.Utils;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Common.XCut.SyleliaExceptions;
using Fenmerex.WP.Frameworks.WizardFrameworkNet6.Contracts.Messages;
using Fenmerex.WP.Frameworks.WizardFrameworkNet6.Contracts.PL;
using Fenmerex.WP.Frameworks.WizardFrameworkNet6.Libraries.Messages;

namespace Fenmerex.WP.Frameworks.ApplicationFrameworkNet6.Libraries.Host.ExceptionHandling
{
    public static class ExceptionHandler
    {
        #region Private static fields

        private static readonly object thisLock = new object(); // For exception processing lock

        private static LogFileManager logFileManager;

        private static string fingerprint = String.Empty;

        #endregion

        #region Static accessor methods

        /// <summary>
        /// Setter for the fingerprint field.
        /// </summary>
        /// <param name="fingerprint"> The field value to set to. </param>
        public static void SetFingerprint(String fingerprint)
        {
            ExceptionHandler.fingerprint = fingerprint;
        }

        #endregion

        #region Private static methods

        private static bool Handle(Exception ex)
        {
            // Here is the logging code to materialize the 
            // exception we have been passed. Once handled,
            // return true (continue), false (terminate application).
            return true;
        }

        #endregion

        #region Public static methods

        public static void HandleAppDomainUnhandledException(object sender,
            UnhandledExceptionEventArgs args)
        {
            Trace.WriteLine("------------------------------------------------------------------");
            Trace.WriteLine("ExceptionHandler.HandleAppDomainUnhandledException() entered.");
            Trace.WriteLine("--> Exception sender");
            // sender may be null for this event, in which case this line throws before anything is
            // handled.
            Trace.WriteLine(sender.GetType().Name);
            Trace.WriteLine("------------------------------------------------------------------");

            // thisLock is re-entrant for the same thread, so taking it again in
            // HandleUnhandledException does not deadlock; it keeps concurrent faults from
            // interleaving their log and event entries.
            lock (thisLock)
            {
                // ExceptionObject is typed object; the cast assumes it is an Exception.
                HandleUnhandledException(sender, (Exception)args.ExceptionObject, ExceptionHandler.fingerprint);
            }
        }

        public static void HandleUnhandledException(object sender,
            Exception ex, String fingerprint = "")
        {
            lock (thisLock)
            {
                Trace.WriteLine("[METHOD ENTRY] ExceptionHandler.HandleUnhandledException().");
                Trace.WriteLine(String.Format("----> [STATE] Exception details : Type={0} : Exception Message={1}", ex.GetType(), ex.Message));

                // Configure the log file manager to only write exceptions so
                // we only get exceptions in the log files.
                ExceptionHandler.logFileManager = new LogFileManager(EnumLogFormat.TextFile,
                    EnumAppCode.Internal,
                    "C:\\Your Documents\\OptimoErrorLogs\\",
                    true);

                string handleUnhandledParamExceptionMethodName = "HandleUnhandledException"; // Passed as null Source parameter.

                // Write initial exception log entry.
                ExceptionHandler.logFileManager.AddNewExceptionLogEntry(EnumLogEntryType.Error, ex,
                    handleUnhandledParamExceptionMethodName);

                // Handle the exception. Note that exceptions come from various places. E.g.
                // from a caliburn micro event bus message being handled or from
                // from a directly called method or other code. To ensure 
                // we exercise complete processing and display
                // of the exception whatever the source, we push the exception
                // work into this shared handler.
                SreExceptionCheckResult exceptionCheckResult;
                string exHierarchyUnpacked = String.Empty;
                // Placeholder shown only if unpacking never assigns eInnermost, which cannot
                // happen for a non-null ex because the first loop pass always assigns it.
                Exception eInnermost = new SyleliaException("HandleUnhandledException did not find any inner exceptions.",
                    EnumErrorCode.UnknownError);

                // Exceptions may come from direct code or from caliburn micro
                // event handlers. In the latter, exceptions are wrapped in the
                // top level TargetInvocationException.
                // Here we unpack this specific exception to get to the inner exception.
                // The problem is that this impacts the exception's StackTrace. Probably
                // should get a copy of the Stack trace of the invocation exception for logging
                // purposes.
                while (ex is TargetInvocationException && ex.InnerException != null)
                {
                    ex = ex.InnerException;
                }

                // Check if this is an SyleliaException and, if so, process accordingly.
                exceptionCheckResult = CheckForSreException(ex, true);

                // Unpack nested/inner exceptions so they can be logged. Also 
                // return the innermost exception as this model knows
                // how to use this for display. Also make sure if a
                // SyleliaException is found inside the hierarchy it is detected
                // and used for display.
                exHierarchyUnpacked = UnpackInnerExceptions(ex, ref exceptionCheckResult, ref eInnermost);

                // Write event log entry. The event viewer will show the first line
                // of the entry and truncate the rest so that we have to be careful
                // what we include. A missing or unregistered source makes it throw,
                // which is caught and traced so the user is still shown the error.
                var eventSourceName = ConfigurationManager.AppSettings["EventSourceName"];
                try
                {
                    EventLog.WriteEntry(eventSourceName,
                        exHierarchyUnpacked,
                        EventLogEntryType.Error);
                }
                catch (Exception logEx)
                {
                    Trace.TraceWarning("ExceptionHandler.HandleUnhandledException: event log write failed: {0}", logEx.Message);
                }

                // Initialise the exception to display. If we found an SyleliaException
                // in the hierarchy, then display it. Else, display the inner most.
                Exception exceptionToDisplay;
                // The flag is set on the top exception only when it is an SyleliaException, so that
                // case always wins; otherwise the first inner SyleliaException met during unpacking is
                // used, falling back to the innermost exception.
                if (exceptionCheckResult.SreExceptionForDisplay != null)
                {
                    exceptionToDisplay = exceptionCheckResult.SreExceptionForDisplay;
                }
                else
                {
                    Trace.WriteLine($"ExceptionHandler.HandleUnhandledException : No SyleliaException was found in unpacked exception hierarchy.");
                    Trace.WriteLine($"ExceptionHandler.HandleUnhandledException : Will display innermost exception to user.");
                    exceptionToDisplay = eInnermost;
                }

                // Publish the exception display message on the wizard shell which will display it 
                // in a message screen in its content area - via the event bus.
                // Use its Dispatcher property to marshal this onto its UI thread.
                // This is required as exceptions may come from a ThreadManagerThread 
                // background thread, a TPL task thread etc.
                IDisplayExceptionToUserMessage msg = new DisplayExceptionToUserMessage(exceptionToDisplay,
                    EnumAppCode.Undefined, fingerprint, "C:\\Your Documents\\OptimoErrorLogs\\");
                // Resolves the shell by the key "startupwizard"; the display message is sent only
                // to that instance.
                var wizardShellViewModel = IoC.Get<IWizardShellViewModel>("startupwizard");

                // BeginInvoke queues the display on the shell's UI thread and returns at once, so
                // the handler may come from any thread and never blocks on the UI. The message may
                // therefore appear after the sender below has already been disposed.
                wizardShellViewModel.UiThreadDispatcher.BeginInvoke(
                    System.Windows.Threading.DispatcherPriority.Render,
                    new Action(() => wizardShellViewModel.HandleAsync(msg, default))
                );

                // Its a good idea to dispose of the exception 'sender' here if it implements
                // IDisposable as we will shortly be shutting down the app. This
                // will force the underlying AppDomain.Unload() call to actually unload.
                // If we don't do this, the unload fails and we get file locking.
                // https://stackoverflow.com/questions/13262043/a-second-operation-was-started-on-this-context-before-a-previous-asynchronous-o
                ExceptionSenderDispose(sender);
            }
        }

        /// <summary>
        /// Unpacks all exceptions in exception hierarchy so they can be serialised to the event log.
        /// </summary>
        /// <param name="ex">Top level exception being unpacked - either directly or from agg exception processing.</param>
        /// <param name="sreExCheckResult">SyleliaException check result structure passed by reference.</param>
        /// <param name="eInnermost">Innermost exception - returned by reference.</param>
        /// <returns></returns>
        private static string UnpackInnerExceptions(Exception ex, 
            ref SreExceptionCheckResult sreExCheckResult, ref Exception eInnermost)
        {
            string exHierarchyUnpacked = String.Empty;
            Trace.WriteLine("[METHOD ENTRY] ExceptionHandler.UnpackInnerExceptions().");
            Trace.WriteLine(String.Format("----> [STATE] Exception details : Type={0} : Exception Message={1}", ex.GetType(), ex.Message));
            Trace.WriteLine("---> UnpackInnerExceptions() Running on thread id = " + Thread.CurrentThread.ManagedThreadId);

            bool firstLoopPass = true;
            bool aggregateExceptionReceived = false;
            for (Exception exInnerProcessing = ex; exInnerProcessing != null; exInnerProcessing = exInnerProcessing.InnerException)
            {
                // This logs ex, the top exception, on every pass rather than exInnerProcessing, so
                // each loop line shows the same type and message.
                Trace.WriteLine($"----> [LOOP] Parsing exception, details : Type={ex.GetType()} : Exception Message={ex.Message}");

                // If we have received an AggregateException and have subsequently
                // process it, skip to next InnerException (if any).
                if (aggregateExceptionReceived)
                {
                    aggregateExceptionReceived = false;
                    continue;
                }

                if (firstLoopPass)
                    exHierarchyUnpacked = exHierarchyUnpacked + "(Top Exception) ----------->" + Environment.NewLine;

                if (exInnerProcessing is AggregateException) // and if needed, unpack AggregateException
                {
                    exHierarchyUnpacked += Environment.NewLine + "(AggregateException)" + Environment.NewLine +
                                   HandleUnhandledAggregateException((AggregateException)exInnerProcessing,
                                   ref eInnermost, ref sreExCheckResult);
                    aggregateExceptionReceived = true;
                }
                else
                {
                    if (!firstLoopPass) // is this an inner exception?
                        exHierarchyUnpacked += Environment.NewLine + "(Inner Exception)" + Environment.NewLine;

                    exHierarchyUnpacked = exHierarchyUnpacked + exInnerProcessing +
                                          Environment.NewLine + "-------------------------->" + Environment.NewLine +
                                          Environment.NewLine;

                    // Check for inner SyleliaExceptions. Use first one if available
                    // otherwise one from AggException else none
                    if (!sreExCheckResult.TopSreExceptionDetected)
                    {
                        sreExCheckResult.SreExceptionForDisplay =
                            CheckForSreException(exInnerProcessing).SreExceptionForDisplay ?? sreExCheckResult.SreExceptionForDisplay;
                    }

                    // Return the innermost exception found. If we receive
                    // an AggregateException are still due to process any
                    // further.
                    eInnermost = exInnerProcessing;

                    // Handle the exception. Note that exceptions come from various places. E.g.
                    // from EventBus message, from directly code etc. To ensure we exercise complete
                    // processing and display of the exception whatever the source, we push the exception
                    // work into this shared handler.
                    Handle(exInnerProcessing);
                }

                if (firstLoopPass)
                    firstLoopPass = false;
            }

            // Return full unpacked exception for event log logging
            return exHierarchyUnpacked;
        }

        /// <summary>
        /// topExceptionCheck must be true only for the unwrapped top exception, since it alone sets
        /// TopSreExceptionDetected, which blocks any later inner override.
        /// </summary>
        private static SreExceptionCheckResult CheckForSreException(Exception ex, bool topExceptionCheck = false)
        {
            Trace.WriteLine("[METHOD ENTRY] ExceptionHandler.CheckForSreException().");
            Trace.WriteLine($"[STATE] exception being checked info : type=" + ex.GetType() );
            
            ExceptionDisplayOption sreExDisplayOption;
            var checkResult = new SreExceptionCheckResult();

            if (ex is SyleliaException sreEx)
            {
                sreExDisplayOption = sreEx.DisplayOption;
                checkResult.SreExceptionDetected = true;
                checkResult.SreExceptionForDisplay = ex;

                if (topExceptionCheck)
                {
                    checkResult.TopSreExceptionDetected = true;
                    Trace.WriteLine(
                        "----> [STATE] CheckForSreException() : Top exception is an SyleliaException and has been selected for display.");
                }
                else
                {
                    Trace.WriteLine(
                        "----> [STATE] CheckForSreException() : An inner SyleliaException has been selected for display.");
                }

                return checkResult;
            }

            checkResult.SreExceptionDetected = false;
            return checkResult;
        }

        /// <summary>
        /// sender is disposed only when it implements IDisposable; anything else is merely traced.
        /// </summary>
        private static void ExceptionSenderDispose(object sender)
        {
            if (sender is IDisposable s)
            {
                Trace.WriteLine("ExceptionHandler.ExceptionSenderDispose() : Sender implements IDisposable, calling sender.Dispose().");

                s.Dispose();
            }
            else
            {
                Trace.WriteLine("ExceptionHandler.ExceptionSenderDispose() : Sender does not implement IDisposable.");
            }
        }

        /// <summary>
        /// fingerprint is never passed by the callers here, so this manager always gets the default
        /// empty fingerprint.
        /// </summary>
        private static string HandleUnhandledAggregateException(
            AggregateException aggex, 
            ref Exception eInnermost,
            ref SreExceptionCheckResult sreExceptionCheckResult,
            String fingerprint = "")
        {
            Trace.WriteLine( "[METHOD ENTRY] ExceptionHandler.HandleUnhandledAggregateException.");

            // Configure and create the log entry manager, for
            // logging exceptions that we receive.
            ExceptionHandler.logFileManager = new LogFileManager(
                    EnumLogFormat.TextFile,
                    EnumAppCode.Internal,
                    "C:\\Your Documents\\OptimoErrorLogs\\",
                    true);

            // Write initial exception log entry.
            string handleUnhandledAggregateParamExceptionMethodName = "HandleUnhandledAggregateException"; // Passed as null Source parameter.
            logFileManager.AddNewExceptionLogEntry(EnumLogEntryType.Error, aggex, handleUnhandledAggregateParamExceptionMethodName);

            string unpackedExceptions = String.Empty; // One of the returned results from this method
            // Placeholder that stays as the innermost exception only when the aggregate has no
            // inner exceptions; it is then copied back to the caller's eInnermost.
            Exception exAggrCurrent = new SyleliaException("HandleUnhandledAggregateException did not find any inner exceptions.",
                EnumErrorCode.UnknownError);
            
            // Works on a local copy because a ref parameter cannot be captured by the Handle
            // lambda; the result is written back once Handle has visited every inner exception.
            var sreExCheckResult = sreExceptionCheckResult;

            // Handle each inner exception of the AggregateException.
            // As the Handle method is called for each inner exception,
            // an additional check here for an SyleliaException is not needed.
            Trace.WriteLine($"AggEx details:");
            Trace.WriteLine($"Inner Ex count=" + aggex.InnerExceptions.Count);
            // Handle runs the predicate for every inner exception and rethrows a new
            // AggregateException holding those for which it returned false; Handle(x) here always
            // returns true, so nothing is rethrown.
            aggex.Handle(x =>
            {
                // If this is another AggregateException, recursively handle it for unpacking and logging.
                if (x is AggregateException nestedAggEx)
                {
                    Trace.WriteLine($"ExceptionHandler.HandleUnhandledAggregateException() - " +
                        $"NESTED AGGREGATE EXCEPTION FOUND -> Recursive call to self for handling.");

                    // The nested aggregate's text is appended, so every nested level is kept in
                    // the event log entry, and exAggrCurrent is replaced with the nested
                    // aggregate's innermost exception.
                    unpackedExceptions = unpackedExceptions +
                        Environment.NewLine + "--------->(AggregateException)" + Environment.NewLine +
                        HandleUnhandledAggregateException(nestedAggEx, ref exAggrCurrent, ref sreExCheckResult) +
                        Environment.NewLine + "-------------------------->" + Environment.NewLine;

                    return true;
                }

                // The exception is not an AggregateException and we should handle it
                // directly for unpacking and logging. This call will unpack exception
                // hierarchy if the current exception has inner exceptions.
                unpackedExceptions = UnpackInnerExceptions(x, ref sreExCheckResult, ref exAggrCurrent);

                return Handle(x); // true = continue, false=terminate app
            });

            sreExceptionCheckResult = sreExCheckResult;
            // With several inner exceptions this ends up as the innermost exception of the last
            // one visited, not of the first.
            eInnermost = exAggrCurrent;
            return unpackedExceptions;
        }

        #endregion

        #region Public Event Responders

        /// <summary>
        /// SetObserved keeps the faulted task's exception from being treated as unobserved again
        /// after it has been handled here.
        /// </summary>
        public static void HandleUnobservedTaskException(object sender, UnobservedTaskExceptionEventArgs args)
        {
            // Handle .NET TPL tasks. All tasks use a shared .NET
            // ThreadPool. Tasks cannot be cancelled, only faulted
            // via throwing an exception. The task exception can't
            // rethrow and have the app react as usual so we have 
            // to hook the sites that do fault the task and catch 
            // the exceptions there, for rethrow to this method for
            // processing - see TasksFactory methods for example.
            lock (thisLock)
            {
                Trace.WriteLine(
                    "ExceptionHandler.HandleUnobservedTaskException() : Handling TaskScheduler.UnobservedTaskException event.");
                HandleUnhandledException(sender, args.Exception, fingerprint);
                // Marks the exception as observed only after it has been logged and queued for
                // display.
                args.SetObserved();
            }
        }

        public static void HandleTaskException(Task task, IDisposable sender, Exception ex)
        {
            // Handle .NET TPL task exceptions rethrown from calling code,
            // See notes in HandleUnobservedTaskException.
            lock (thisLock)
            {
                Trace.WriteLine(
                    "ExceptionHandler.HandleTaskException() : Handling rethrown exception from a TplThreadFactory Task.");

                // A null ex is only traced, so nothing is logged, shown or disposed for that task.
                if (ex != null)
                {
                    HandleUnhandledException(sender, ex, fingerprint); // Fingerprint
                }
                else
                {
                    Trace.WriteLine("Task " + task + " faulted but did not provide an exception so do nothing.");
                }
            }
        }

        public static void HandleThreadManagerException(Thread thread, IDisposable sender, Exception ex)
        {
            // Handle generic threading model exceptions. If an exception is thrown
            // in a ThreadManager method running on a ThreadManagerThread, we will
            // see it here for processing.
            lock (thisLock)
            {
                Trace.WriteLine(
                    "-->ExceptionHandler.HandleThreadManagerException() : Handling rethrown exception from a ThreadManager thread worker method.");

                // A null ex is only traced, so nothing is logged, shown or disposed for that
                // thread.
                if (ex != null)
                {
                    HandleUnhandledException(sender, ex, fingerprint); // Fingerprint
                }
                else
                {
                    Trace.WriteLine("Thread name=" + thread.Name + ", id=" + thread.ManagedThreadId +
                                    " faulted but did not provide an exception so do nothing.");
                }
            }
        }

        #endregion
    }

    /// <summary>
    /// Struct to encapsulate holding SyleliaException check results in a single variable.
    /// </summary>
    public struct SreExceptionCheckResult
    {
        public bool TopSreExceptionDetected;
        public bool SreExceptionDetected;
        /// <summary>
        /// Stays null when no SyleliaException is found, which makes the caller display the innermost
        /// exception.
        /// </summary>
        public Exception SreExceptionForDisplay; // first inner SyleliaException, from top down check
    }
}
