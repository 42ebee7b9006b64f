/*
 * Hosts the four background upload workers in one console process. It reads the database location
 * from app settings, fetches an app fingerprint through AppEnvironmentDataProvider and routes
 * Trace output to the console. It then starts each worker with the same error handler and keeps
 * the main thread alive. The handler unwraps invocation wrappers and builds a
 * DisplayExceptionToUserMessage carrying the fingerprint.
 */
using System;
using System.Configuration;
using System.Threading.Tasks;
using CloudServiceWorker.Services;
using Fenmerex.WP.Frameworks.ApplicationFrameworkNet6.Libraries.DA.DataProviders;
using Fenmerex.WP.Frameworks.WizardFrameworkNet6.Libraries.Messages;
using Fenmerex.WP.Common.XCut.Enum;
using System.Diagnostics;
using System.Reflection;

namespace Fenmerex.WP.Applications.CloudServiceWorker.Host
{
    class Program
    {
        static string fingerprint = string.Empty;
        static void Main()
        {
            string serverName = ConfigurationManager.AppSettings["ServerName"];
            string databaseName = ConfigurationManager.AppSettings["DatabaseName"];
            AppEnvironmentDataProvider appEnvironmentProvider = new AppEnvironmentDataProvider(serverName, databaseName);

            // Set before any worker starts, so the handler, which only workers invoke, sees the
            // fetched value.
            fingerprint = appEnvironmentProvider.GetAppFingerprint();
            Trace.Listeners.Add(new ConsoleTraceListener());

            // Each handler blocks on the task, but HandleUnhandledException completes
            // synchronously, so the worker resumes right away.
            UpgradeCentralVUDataService.Run((exp, EntryPoint) => HandleUnhandledException(exp, EntryPoint).Wait());
            UpgradeCentralDSRCDataService.Run((exp, EntryPoint) => HandleUnhandledException(exp, EntryPoint).Wait());
            ConnectedOptimoDataService.Run((exp, EntryPoint) => HandleUnhandledException(exp, EntryPoint).Wait());
            DataCollectionService.Run((exp, EntryPoint) => HandleUnhandledException(exp, EntryPoint).Wait());

            // Workers run on thread-pool threads, which do not keep the process alive, so Main
            // sleeps forever in one-minute steps.
            while (true)
            {
                System.Threading.Thread.Sleep(1000 * 60);
            }
        }
        private static async Task HandleUnhandledException(Exception exp, string EntryPoint)
        {
            // Peels nested TargetInvocationException layers only; an AggregateException from a
            // failed post reaches the message still wrapped.
            while (exp is TargetInvocationException && exp.InnerException != null)
                exp = exp.InnerException;

            Trace.TraceInformation($"EntryPoint::HandleUnhandledException : {exp.GetType()} : {exp.Message}");

            new DisplayExceptionToUserMessage(exp, EnumAppCode.CloudServiceWorker, fingerprint, "C:\\Your Documents\\CloudServiceWorkerLogs\\");

            await Task.CompletedTask;
        }
    }
}
