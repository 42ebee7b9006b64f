using System;
using System.Diagnostics;
using System.Linq;
using System.Configuration;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Threading;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Common.XCut.SyleliaExceptions;
using Fenmerex.WP.Common.Services.Libraries.Logger;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.Messages;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.Messages;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.PL;
using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;

namespace Fenmerex.WP.Frameworks.ApplicationFramework.Libraries.Host.ExceptionHandling
{
    /// <summary>
    /// Class containing handlers for exceptions.
    /// It is application wide exception handling class and it logs every unhandled and unobserved
    /// Exception that occurs in the application using TPL and non TPL architecture.
    /// Since you cannot use Throw statement inside the Catch block to rethrow the <see cref="Exception" />, there are multiple way to handle exceptions.
    /// <para>You can manually record what caused the exceptions using <see cref="ExceptionHandler" /></para>
    /// <para>For a Task that faults due to an unhandled <see cref="Exception" />, the <see cref="Exception" /> is not tunnel through
    /// exception handling mechanism, <see cref="TaskScheduler.UnobservedTaskException" /> event, and will be logged here through above specified mechanism.</para>
    /// <para>If you are interested in rethrowing exception to the <see cref="AggregateException" />. <see cref="Task.Wait()" /> and any of the Task.Value returning a value will trigger an <see cref="AggregateException" />
    /// if the Task faults. For more information, please refer to following MSDN link <a target="_blank" href="http://msdn.microsoft.com/en-us/library/vstudio/dd997415.aspx#Anchor_4">here</a>.</para>
    /// <para>See <see cref="TaskCanceledException" /> on how to handle a Task that has been canceled.</para>
    /// </summary>
    public static class ExceptionHandler
    {
        private static LogFileManager _logFileManager;
        private static readonly object _thisLock = new object();
    
        /// <summary>
        /// Handles the unhandled exception.
        /// </summary>
        /// <param name="ex">The ex.</param>
        /// <returns></returns>
        private static bool Handle(Exception ex)
        {
            return true;
        }

        /// <summary>
        /// Handles the app domain unhandled exception.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="args">The <see cref="UnhandledExceptionEventArgs"/> instance containing the event data.</param>
        public static void HandleAppDomainUnhandledException(object sender, UnhandledExceptionEventArgs args)
        {
            Trace.WriteLine("------------------------------------------------------------------");
            Trace.WriteLine("ExceptionHandler.HandleAppDomainUnhandledException() entered.");
            Trace.WriteLine("--> Exception sender");
            Trace.WriteLine(sender.GetType().Name);
            Trace.WriteLine("------------------------------------------------------------------");
            // Monitor locks are re-entrant, so the nested lock in HandleUnhandledException on the
            // same thread does not block.
            lock (_thisLock)
            {
                HandleUnhandledException(sender, (Exception)args.ExceptionObject);
            }
        }

        /// <summary>
        /// Handles the unhandled exception.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="ex">The ex.</param>
        public static void HandleUnhandledException(object sender, Exception ex)
        {
            // Serialises reporting from every entry point, so log entries, event log entries and
            // messages from concurrent failures do not interleave. It also keeps one thread's use
            // of the shared _logFileManager field from being replaced by another thread's.
            lock (_thisLock)
            {
                Trace.WriteLine("[METHOD ENTRY] ExceptionHandler.HandleUnhandledException().");
                Trace.WriteLine(String.Format("----> [STATE] Exception details : Type={0} : Exception Message={1}",
                                                ex.GetType(), ex.Message));

                // Log the details of the orginal exception
                _logFileManager = new LogFileManager(EnumLogFormat.CSV, EnumAppCode.ApplicationHost, "C:\\Your Documents\\OptimoErrorLogs\\", true);
                const string methodname = "HandleUnhandledException";
                _logFileManager.AddNewExceptionLogEntry(EnumLogEntryType.Error, ex, methodname);

                // Create the message which will be reported to the Windows event log and unpack
                // the exception(s) to establish if an SyleliaException must be extracted for customised
                // user reporting
                string unpackedExceptions = String.Empty;
      
                // Shown to the user only if nothing unpacked below replaces it. It also gives the
                // display path a non-null exception.
                Exception exInnermost = new SyleliaException(
                            "HandleUnhandledException did not find any inner exceptions.",
                            EnumErrorCode.ErrBaseNotHandled);

                // If we are handling an exception that has been rethrown, unpack.
                while (ex is TargetInvocationException && ex.InnerException != null)
                {
                    ex = ex.InnerException;
                }

                // Check the innermost exception first and if it is SyleliaException, we have enough information
                // to display a message directly to the user. If the top exception is a SyleliaException, it
                // will nominally contain information about the failure and do a better job than the innermost
                // exception.
                //
                SreExceptionCheckResult sreExCheckResult = CheckForSreException(ex, true);

                // Create an exception record at every level of the exception hierarchy for the purposes
                // or posting to the Windows event log. 
                unpackedExceptions = UnpackInnerExceptions(ex, ref sreExCheckResult, ref exInnermost);

                // Post a message to the Windows event log to preserve the detail of the problem
                string eSource = ConfigurationManager.AppSettings["EventSourceName"];
                // EventLog.WriteEntry needs a source name. It is read from the EventSourceName app
                // setting; a missing or unregistered source makes it throw, which is caught and
                // traced so the user is still shown the error.
                try
                {
                    EventLog.WriteEntry(eSource, unpackedExceptions, EventLogEntryType.Error);
                }
                catch (Exception logEx)
                {
                    Trace.TraceWarning("ExceptionHandler.HandleUnhandledException: event log write failed: {0}", logEx.Message);
                }

                // Check the hierarchy for an SyleliaException and extract the SyleliaException if present.
                // If no SyleliaException is present, report the innermost standard exception to the user.
                Exception exForDisplay;
                // An SyleliaException carries details meant for the user, so it is preferred over the
                // innermost plain exception.
                if (sreExCheckResult.SreExceptionForDisplay != null)
                {
                    exForDisplay = sreExCheckResult.SreExceptionForDisplay;
                }
                else
                {
                    Trace.WriteLine("ExceptionHandler.HandleUnhandledException : No SyleliaException was found in unpacked exception hierarchy.");
                    Trace.WriteLine("ExceptionHandler.HandleUnhandledException : Will display innermost exception to user.");
                    exForDisplay = exInnermost;
                }

                IDisplayExceptionToUserMessage msg = new DisplayExceptionToUserMessage(exForDisplay, EnumAppCode.Undefined);

                var wizardShellViewModel = IoC.Get<IWizardShellViewModel>("startupwizard");
                // The failure may arrive on a background thread, so the message is queued onto the
                // shell's UI dispatcher. BeginInvoke returns without waiting, so the lock is not
                // held while the UI handles the message.
                wizardShellViewModel.UiThreadDispatcher.BeginInvoke(DispatcherPriority.Render,
                    (Action)(() => wizardShellViewModel.HandleAsync(msg, CancellationToken.None)));

                // Dispose the sender if we can so it can cleanup
                ExceptionSenderDispose(sender);
            }
        }

        /// <summary>
        /// Unpack inner exceptions if present and build detailed string to log to server
        /// </summary>
        /// <param name="ex">Exception being unpacked</param>
        /// <param name="sreExCheckResult">SyleliaException check results</param>
        /// <param name="eInnermost">The inner most standard exception returned by the call</param>
        /// <returns>String containing unpacked exception detail</returns>
        private static string UnpackInnerExceptions(
            Exception ex,
            ref SreExceptionCheckResult sreExCheckResult,
            ref Exception eInnermost)
        {
            var unpackedMsg = string.Empty;
            Trace.WriteLine("[METHOD ENTRY] ExceptionHandler.UnpackInnerExceptions().");
            Trace.WriteLine(String.Format("----> [STATE] Exception details : Type={0} : Exception Message={1}",
                                          ex.GetType(), ex.Message));
            Trace.WriteLine("---> UnpackInnerExceptions() Running on thread id = " + Thread.CurrentThread.ManagedThreadId);

            // For exceptions other than AggregateException
            Boolean isFirstTime = true;
            Boolean handledAnEx = false;
            for (
                Exception ex2Unpack = ex;
                ex2Unpack != null;
                ex2Unpack = ex2Unpack.InnerException)
            {
                Trace.WriteLine(String.Format("----> [LOOP] Parsing exception, details : Type={0} : Exception Message={1}",
                                              ex2Unpack.GetType(), ex2Unpack.Message));
                // Skips one exception after an AggregateException.
                // AggregateException.InnerException is the first entry of InnerExceptions, which
                // HandleUnhandledAggregateException has already unpacked, so it is not written
                // twice. The flag is cleared here, so unpacking resumes with that exception's own
                // inner exception.
                if (handledAnEx)
                {
                    handledAnEx = false;
                    continue;
                }


                // The top-exception heading is written only once, before the first level, whether
                // that level is an aggregate or not.
                if (isFirstTime == true)
                {
                    unpackedMsg += "(Top Exception) ----------->" + Environment.NewLine;
                }

                // Pass in the current exception for handling.
                var ahex = ex2Unpack as AggregateException;
                // An AggregateException can hold several inner exceptions, so it is expanded as a
                // whole instead of following only its InnerException.
                if (ahex != null)
                {
                    unpackedMsg +=
                        Environment.NewLine +
                        "(AggregateException)" +
                        Environment.NewLine +
                        HandleUnhandledAggregateException(ahex, ref eInnermost, ref sreExCheckResult);
                    handledAnEx = true;
                }
                else
                {
                    // The inner-exception heading separates every level after the first.
                    if (!isFirstTime)
                        unpackedMsg += Environment.NewLine + "(Inner Exception)" + Environment.NewLine;

                    // The exception's ToString output adds its type, message and stack trace to
                    // the event log text.
                    unpackedMsg += ex2Unpack +
                                      Environment.NewLine +
                                      "-------------------------->" +
                                      Environment.NewLine +
                                      Environment.NewLine;

                    // If we are not already showing an Sre Exception details, check
                    // the inner exceptions for one to display.
                    if (!sreExCheckResult.TopSreExceptionDetected)
                    {
                        SreExceptionCheckResult sresult =
                                        CheckForSreException(ex2Unpack);

                        // May return a null but if an sreresult exists, always replace
                        // with current sreresult inner exception if that exists.
                        sreExCheckResult.SreExceptionForDisplay =
                                        (sresult.SreExceptionForDisplay != null) ?
                                        sresult.SreExceptionForDisplay :
                                        sreExCheckResult.SreExceptionForDisplay;
                    }
                    // Overwritten at each non-aggregate level, so after the loop this holds the
                    // deepest exception of the chain.
                    eInnermost = ex2Unpack;

                    // Handle the exception in the current context
                    Handle(ex2Unpack);
                }

                // Cleared after the first pass, including when the top exception is an aggregate.
                isFirstTime = false;
            }
                      
            return unpackedMsg;
        }

        /// <summary>
        /// Checks to find an SyleliaException if present as the thrown exception or an inner exception.
        /// The first SyleliaException found is returned.
        /// </summary>
        /// <param name="ex">The exception to be checked</param>
        /// <param name="topExceptionCheck">Optional parameter to indiate if this is the top exception</param>
        /// <returns>Struct containing check results</returns>
        private static SreExceptionCheckResult
                            CheckForSreException(Exception ex, bool topExceptionCheck = false)
        {
            Trace.WriteLine("[METHOD ENTRY] ExceptionHandler.CheckForSreException().");
            Trace.WriteLine("[STATE] exception being checked info : type=" + ex.GetType());

            // A new result starts with all flags false and no exception chosen. Only an
            // SyleliaException changes it.
            SreExceptionCheckResult sreExCheckResult = new SreExceptionCheckResult();

            // Check if the calling exception is an SyleliaException and if so, get the error code
            // Convert the exception to the application specific SRExcption, if relevant
            var sreNativeEx = ex as SyleliaException;
            // Only the exception passed in is tested. Its inner exceptions are walked by the
            // callers.
            if (sreNativeEx != null)
            {
                ExceptionDisplayOption exDisplayOpt = sreNativeEx.DisplayOption;
                sreExCheckResult.SreExceptionDetected = true;
                sreExCheckResult.SreExceptionForDisplay = ex;

                if (topExceptionCheck)
                {
                    sreExCheckResult.TopSreExceptionDetected = true;
                    Trace.WriteLine("----> [STATE] CheckForSreException() : Top exception is an SyleliaException and has been selected for display.");
                }
                else
                {
                    Trace.WriteLine("----> [STATE] CheckForSreException() : An inner SyleliaException has been selected for display.");
                }


                return sreExCheckResult;
            }

            sreExCheckResult.SreExceptionDetected = false;
            return sreExCheckResult;
        }

        /// <summary>
        /// Dispose the given object if it implements IDisposable.
        /// </summary>
        /// <param name="sender">Object that implements IDisposable</param>
        private static void ExceptionSenderDispose(object sender)
        {
            // A sender that is not IDisposable, including a null sender, is left alone.
            var disposableSender = sender as IDisposable;
            if (disposableSender != null)
            {
                Trace.WriteLine("ExceptionHandler.ExceptionSenderDispose() : Sender implements IDisposable, calling sender.Dispose().");
                disposableSender.Dispose();
            }
            else
            {
                Trace.WriteLine("ExceptionHandler.ExceptionSenderDispose() : Sender does not implement IDisposable.");
            }
        }

        /// <summary>
        /// Handles the exceptions rethrown by a <see cref="TaskScheduler" /> to the <see cref="AggregateException" />,
        /// if the option by passing the exception is specified in <see cref="Task.Wait()" />, or if one of owner task is waiting
        /// for its faulted task's exception.
        /// </summary>
        /// <param name="aggex">The <see cref="AggregateException" />
        /// handled by either the task scheduler or while waiting on the Task result.</param>
        /// <param name="eInnermost">The inner most standard exception returned by the call</param>
        /// <param name="sreExceptionCheckResult">The result of checking passed in exceptions for SyleliaException instances.</param>
        /// <returns>String containing any unpacked exception detail</returns>
        private static string HandleUnhandledAggregateException(AggregateException aggex,
                                                                ref Exception eInnermost,
                                                                ref SreExceptionCheckResult sreExceptionCheckResult)
        {
            Trace.WriteLine("[METHOD ENTRY] ExceptionHandler.HandleUnhandledAggregateException.");

            // Log the details of the original inner exception
            _logFileManager = new LogFileManager(EnumLogFormat.CSV, EnumAppCode.ApplicationHost, "C:\\Your Documents\\OptimoErrorLogs\\", true);
            const string methodname = "HandleUnhandledAggregateException";
            _logFileManager.AddNewExceptionLogEntry(EnumLogEntryType.Error, aggex, methodname);

            var unpackedExceptions = string.Empty;
            // Placeholder kept only when no inner exception of this aggregate overwrites it
            // through UnpackInnerExceptions.
            Exception exAggrCurrent = new SyleliaException(
                        "HandleUnhandledAggregateException did not find any inner exceptions.",
                        EnumErrorCode.ErrBaseNotHandled);
            // The ref parameters are copied into locals because C# does not allow a ref parameter
            // to be used inside the lambda passed to Handle. The copies are written back after the
            // loop.
            SreExceptionCheckResult sreExCheckResult = sreExceptionCheckResult;

            Trace.WriteLine("AggEx details:");
            Trace.WriteLine("Inner Ex count=" + aggex.InnerExceptions.Count);
            // Every inner exception is handled, including an empty collection. The predicate
            // always returns true, so AggregateException.Handle never throws a new
            // AggregateException back out of the handler.
            aggex.Handle(x =>
            {
                // If the inner exception is an aggregate exception, drill in further
                // or if not, unpack the exception instance in its own right.
                var nestedAggregateEx = x as AggregateException;
                if (nestedAggregateEx != null)
                {
                    Trace.WriteLine("ExceptionHandler.HandleUnhandledAggregateException() - NESTED AGGREGATE EXCEPTION FOUND -> Recursive call to self for handling.");
                    unpackedExceptions += Environment.NewLine +
                                             "--------->(AggregateException)" +
                                             Environment.NewLine +
                                             HandleUnhandledAggregateException(nestedAggregateEx, ref exAggrCurrent, ref sreExCheckResult) +
                                             Environment.NewLine +
                                             "-------------------------->" +
                                             Environment.NewLine;
                }
                else
                {
                    // Each non-aggregate inner exception is walked down its own InnerException
                    // chain with the shared check result. This lets an SyleliaException anywhere in
                    // any branch be picked for display.
                    unpackedExceptions += UnpackInnerExceptions(x, ref sreExCheckResult, ref exAggrCurrent);
                    // Calling this Handle method, so we can mark the exception as observed on the
                    // Task after we handle the Aggregate exception using our own custom handler.
                    Handle(x);
                }

                return true;
            });

            // Writes the lambda's results back to the caller. It must stay after aggex.Handle, or
            // the caller would see the values from before the unpacking.
            sreExceptionCheckResult = sreExCheckResult;
            // The last non-aggregate exception unpacked inside this aggregate becomes the caller's
            // innermost exception. If the aggregate holds no inner exceptions, the caller gets the
            // placeholder SyleliaException created above.
            eInnermost = exAggrCurrent;
            return unpackedExceptions;
        }

        /// <summary>
        /// Unhandled event handler for ALL exceptions, all thread and TPL task exceptions can end up here
        /// </summary>
        /// <param name="sender">Sender of event</param>
        /// <param name="args">Event args.</param>
        public static void HandleUnobservedTaskException(object sender, UnobservedTaskExceptionEventArgs args)
        {
            lock (_thisLock)
            {
                Trace.WriteLine("ExceptionHandler.HandleUnobservedTaskException() : Handling TaskScheduler.UnobservedTaskException event.");
                HandleUnhandledException(sender, args.Exception);
                // Marks the task exception as observed after it has been reported. Under .NET
                // Framework 4.0 an unobserved task exception otherwise ends the process when the
                // faulted task is finalized.
                args.SetObserved();
            }
        }

        /// <summary>
        /// When a TPL task created using the TplThreadFactory throws an exception
        /// it is passed here from the TaskContinuationHandler if it cannot be handled 
        /// anywhere else.
        /// </summary>
        /// <param name="task">Task that faulted</param>
        /// <param name="sender">The Thread Manager UoW abstract base class the task is an instance member of</param>
        /// <param name="ex">The exception thrown</param>
        public static void HandleTaskException(Task task, IDisposable sender, Exception ex)
        {
            lock (_thisLock)
            {
                Trace.WriteLine("ExceptionHandler.HandleTaskException() : Handling rethrown exception from a TplThreadFactory Task.");
                // A task can reach here as faulted without an exception. Only a non-null exception
                // is reported, and the null case is just traced.
                if (ex != null)
                {
                    HandleUnhandledException(sender, ex);
                }
                else
                {
                    Trace.WriteLine("Task " + task + " faulted but did not provide an exception so do nothing.");
                }
            }
        }

        /// <summary>
        /// When a thread managed by the thread manager throws an exception, it is caught
        /// by the thread worker class and emitted from an event, where its eventually passed here
        /// if it cannot be handled anywhere else.
        /// </summary>
        /// <param name="thread">Thread that faulted</param>
        /// <param name="sender">The Thread Manager UoW abstract base class the thread worker is an instance member of</param>
        /// <param name="ex">The exception thrown</param>
        public static void HandleThreadManagerException(Thread thread, IDisposable sender, Exception ex)
        {
            lock (_thisLock)
            {
                Trace.WriteLine("-->ExceptionHandler.HandleThreadManagerException() : Handling rethrown exception from a ThreadManager thread worker method.");
                // The same rule as for tasks: a thread failure without an exception is traced and
                // not reported to the user.
                if (ex != null)
                {
                    HandleUnhandledException(sender, ex);
                }
                else
                {
                    Trace.WriteLine("Thread name=" + thread.Name +
                                      ", id=" + thread.ManagedThreadId +
                                      " faulted but did not provide an exception so do nothing.");
                }
            }
        }
    }

    /// <summary>
    /// Struct containing results of checking for the presence of a rethrown SyleliaException
    /// (and where it is not the top exception in a hierarchy, unpacking it).
    /// </summary>
    public struct SreExceptionCheckResult
    {
        /// <summary>
        /// Indicates whether the top exception is an SyleliaException.
        /// </summary>
        public bool TopSreExceptionDetected;

        /// <summary>
        /// Indicates whether any SyleliaExceptions were detected.
        /// </summary>
        public bool SreExceptionDetected;

        /// <summary>
        /// Contains an SyleliaException found during unpacking, to be displayed to the user
        /// if available.
        /// </summary>
        public Exception SreExceptionForDisplay;
    }
}
