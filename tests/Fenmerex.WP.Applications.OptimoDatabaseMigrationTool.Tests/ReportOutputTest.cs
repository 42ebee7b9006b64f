using System;
using System.IO;
using System.Reflection;
using NUnit.Framework;

namespace Fenmerex.WP.Applications.OptimoDatabaseMigrationTool.Tests
{
    /// <summary>The tool's report goes to Trace; under the tool's own config it reaches the console.</summary>
    [TestFixture]
    public class ReportOutputTest
    {
        /// <summary>Runs the report in an application domain that reads the tool's exe config, as the tool's process does.</summary>
        public class Report : MarshalByRefObject
        {
            public string Run()
            {
                var console = new StringWriter();
                Console.SetOut(console);
                // No database here: the report's first line is written before the first query fails.
                try { typeof(Program).GetMethod("DisplayProblems", BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, null); }
                catch (TargetInvocationException) { }
                return console.ToString();
            }
        }

        [Test]
        public void TheReportReachesTheConsole()
        {
            var setup = new AppDomainSetup
            {
                ApplicationBase = TestContext.CurrentContext.TestDirectory,
                ConfigurationFile = typeof(Program).Assembly.Location + ".config",
            };
            var domain = AppDomain.CreateDomain("tool", null, setup);
            try
            {
                var report = (Report)domain.CreateInstanceAndUnwrap(typeof(Report).Assembly.FullName, typeof(Report).FullName);
                StringAssert.Contains("Invalidate Stored Procedures", report.Run());
            }
            finally
            {
                AppDomain.Unload(domain);
            }
        }
    }
}
