using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using NUnit.Framework;

namespace Fenmerex.WP.Applications.CloudServiceWorker.Tests
{
    /// <summary>
    /// The four workers as Program.Main starts them, with a manifest on this machine (app setting ApiManifest) and no
    /// database: each reads what it needs, polls and reports that the unit is not registered. The web calls come only
    /// after the database's registration and logs (SQL Server, which cannot be had here).
    /// </summary>
    [TestFixture]
    public class WorkersTest
    {
        private sealed class Lines : TraceListener
        {
            public readonly ConcurrentQueue<string> All = new ConcurrentQueue<string>();
            public override void Write(string message) { }
            public override void WriteLine(string message) => All.Enqueue(message);
        }

        [Test]
        public void EachWorkerStartsAndReports()
        {
            AppDomain.CurrentDomain.SetData("APP_CONFIG_FILE", typeof(WorkersTest).Assembly.Location + ".config");
            string[] names = { "register", "token", "vuUpgrade", "vupInfo", "vupInfoPayload", "vup", "updateActivity", "dsrcUpgrade", "dsrcPostback", "dsrcConfigs", "dsrcData", "dsrcConfigPostback", "dsrcTester", "rdiWrite" };
            File.WriteAllText("workers_api_manifest.xml", "<api_manifest><debug><endpoints>" +
                string.Concat(names.Select(n => $"<{n}>http://127.0.0.1:1/api/{n}</{n}>")) + "</endpoints></debug></api_manifest>");
            var lines = new Lines();
            Trace.Listeners.Add(lines);
            var host = Assembly.Load("Fenmerex.WP.Applications.CloudServiceWorker.Host");
            var workers = new[] { "UpgradeCentralVUDataService", "UpgradeCentralDSRCDataService", "ConnectedOptimoDataService", "DataCollectionService" }
                .Select(n => host.GetType("CloudServiceWorker.Services." + n)).ToArray();
            var errors = new ConcurrentQueue<Exception>();
            try
            {
                foreach (var worker in workers)
                {
                    worker.GetField("waitTimer", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, 10); // first poll at once
                    worker.GetMethod("Run").Invoke(null, new object[] { (Action<Exception, string>)((e, _) => errors.Enqueue(e)) });
                }

                bool Reported(Type worker) => lines.All.Any(l => l.StartsWith($"[{worker}] - Optimo not registered yet!"));
                for (int i = 0; i < 300 && !workers.All(Reported); i++) Thread.Sleep(100); // ConnectedOptimo's first poll waits 15 s
                Assert.That(workers.Where(w => !Reported(w)), Is.Empty);
                Assert.That(errors, Is.Empty);
            }
            finally
            {
                foreach (var worker in workers) worker.GetMethod("CancelWorker").Invoke(null, null);
                Trace.Listeners.Remove(lines);
                File.Delete("workers_api_manifest.xml");
            }
        }
    }
}
