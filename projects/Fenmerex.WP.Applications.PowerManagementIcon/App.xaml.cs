/*
 * Runs the WPF application object for the tray program: the constructor hooks exception and
 * session-ending events and opens the shared log file, then OnStartup creates and shows the main
 * window. The shutdown mode is explicit, so closing the window does not end the process. The
 * dispatcher exception handler logs each UI exception, marks it handled and swaps in a fresh
 * MainWindow. Session ending disposes the window and shuts down with exit code 99.
 */
#region

using Fenmerex.WP.Frameworks.ApplicationFramework.Libraries.Host.ExceptionHandling;
using Fenmerex.WP.Common.Services.Libraries.Logger;
using System;
using System.Configuration;
using System.Diagnostics;
using System.Text;
using System.Windows;
using System.Windows.Threading;
using Fenmerex.WP.Common.XCut.Enum;
using Microsoft.Win32;
using Application = System.Windows.Application;
using EventLog = System.Diagnostics.EventLog;
using MessageBox = System.Windows.MessageBox;

#endregion

namespace Fenmerex.WP.Applications.PowerManagementIcon
{
    public partial class App : Application
    {
        /// <summary>
        /// Static so the static DebugTrace can reach it; it is only set by the App constructor, so
        /// DebugTrace must not be called before an App exists.
        /// </summary>
        private static LogFileManager _logFileManager;

        public App()
        {
            // One handler is attached to both the dispatcher's event and the application's event;
            // exceptions on other threads go to the AppDomain handler below instead.
            Dispatcher.UnhandledException += App_DispatcherUnhandledException;
            DispatcherUnhandledException += App_DispatcherUnhandledException;
            AppDomain.CurrentDomain.UnhandledException += ExceptionHandler.HandleAppDomainUnhandledException;

            _logFileManager = new LogFileManager(EnumLogFormat.FreeForm, EnumAppCode.PowerManagementIcon,
                                                 @"D:\powerMgmtLogs\", false);

            Trace.WriteLine("PowerManagementApp->Constructor().");

            _logFileManager.AddLogEntry(EnumLogEntryType.Event, "Trace", "PowerManagementIcon AppPowerManagementApp->Constructor().");

            SystemEvents.SessionEnding += SystemEvents_SessionEnding;
            // Only an explicit Shutdown call ends the application, which lets the exception
            // handler close and replace the main window without the process exiting.
            ShutdownMode = ShutdownMode.OnExplicitShutdown;
        }

        /// <summary>
        /// Writes out a trace line.
        /// </summary>
        public static void DebugTrace(string message)
        {
            Trace.WriteLine(message);
            _logFileManager.AddLogEntry(EnumLogEntryType.Event, "Trace", "PowerManagementIcon->" + message);
        }

        /// <summary>
        /// The main window is disposed before Shutdown is requested, and 99 becomes the process
        /// exit code.
        /// </summary>
        void SystemEvents_SessionEnding(object sender, SessionEndingEventArgs e)
        {
            DebugTrace(this + "-Session ended, cancelling background worker.");
            ((MainWindow) MainWindow).Dispose();

            DebugTrace(this + "-Session ended, shutting down application.");
            Shutdown(99);
        }

        protected override void OnExit(ExitEventArgs e)
        {
            base.OnExit(e);
            DebugTrace(this + "-Application Exit in process");
        }

        public void App_DispatcherUnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e)
        {
            // If the setting is missing, the source name is null and WriteEntry throws; that throw
            // is caught and traced, so the exception is still marked handled.
            var eventSourceName = ConfigurationManager.AppSettings["EventSourceName"];

            try
            {
                EventLog.WriteEntry(eventSourceName, e.Exception.Message, EventLogEntryType.Error);
            }
            catch (Exception logExp)
            {
                DebugTrace("App.UnhandledException: event log write failed: " + logExp.Message);
            }

            DebugTrace("App.UnhandledException: ");
            DebugTrace("EventSource=" + eventSourceName);
            DebugTrace("Exception.Message=" + e.Exception.Message);

            // Marking the exception handled stops WPF from ending the application once this
            // handler returns.
            e.Handled = true;

            DebugTrace("Disposing of and re-initialising MainWindow.");

            DebugTrace("Disposing of MainWindow.");

            ((MainWindow)MainWindow).Dispose();


            ((MainWindow)MainWindow).Close();

            MainWindow = null;

            DebugTrace("Re-Initialising MainWindow.");
            // The replacement becomes the application's main window and is shown straight away, in
            // the same way as in OnStartup.
            MainWindow = new MainWindow();
            MainWindow.Show();
        }


        protected override void OnStartup(StartupEventArgs e)
        {
            Trace.WriteLine("PowerManagementApp->OnStartup().");


            base.OnStartup(e);

            MainWindow = new MainWindow();
            MainWindow.Show();
        }



        public void Activate()
        {
            Trace.WriteLine("PowerManagementIcon->App.Activate() - entered.");
            if (MainWindow != null)
            {
                Trace.WriteLine("App.Activate: Reactivating existing app main window.");
                MainWindow.Activate();
            }
        }

        /// <summary>
        /// Calls to this method only take effect in builds that define DEBUG.
        /// </summary>
        [Conditional("DEBUG")]
        private void CheckEventHasNoSubscribers(Delegate eventDelegate)
        {
            if (eventDelegate != null)
            {
                if (eventDelegate.GetInvocationList().Length != 0)
                {
                    var count = eventDelegate.GetInvocationList().Length;
                    var subscribers = new StringBuilder();
                    foreach (var d in eventDelegate.GetInvocationList())
                    {
                        // Targets are joined with commas; a static handler has a null Target and
                        // adds an empty entry.
                        subscribers.Append((subscribers.Length != 0 ? ", " : "") + d.Target);
                    }
                    // For a multicast delegate, Method.Name is the name of the last method in its
                    // invocation list.
                    Debug.WriteLine(string.Format("Event: {0} still has {1} subscribers, with the following targets [{2}]",
                                                  eventDelegate.Method.Name, count, subscribers.ToString()));
                }
            }
        }
    }
}
