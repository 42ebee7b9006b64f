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
            EventLog.WriteEntry(eventSource, e.Exception.Message, EventLogEntryType.Error);
            // Marking the exception handled keeps the application running instead of shutting
            // down.
            e.Handled = true;
        }
    }
}
