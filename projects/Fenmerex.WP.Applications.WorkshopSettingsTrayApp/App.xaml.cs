using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Threading;
using System.Configuration;

namespace WorkshopSettingsApp
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        public App()
        {
            // Routes exceptions thrown on the UI thread to the handler below; exceptions on other
            // threads are not caught here.
            Dispatcher.UnhandledException += App_DispatcherUnhandledException;
        }

        public void App_DispatcherUnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e)
        {
            string eventSource = ConfigurationManager.AppSettings["EventSourceName"];
            // A missing or unregistered source makes WriteEntry throw; that is caught and traced,
            // so the exception below is still marked handled.
            try
            {
                EventLog.WriteEntry(eventSource, e.Exception.Message, EventLogEntryType.Error);
            }
            catch (System.Exception logExp)
            {
                Trace.TraceWarning("WorkshopSettingsApp::App : event log write failed : {0}", logExp.Message);
            }
            // Marking the exception handled keeps the application running instead of shutting
            // down.
            e.Handled = true;
        }
    }
}
