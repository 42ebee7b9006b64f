/*
 * Opens the tray window, calls its private icon click handler by reflection and then polls for the
 * WorkshopSettings host process, killing whatever started. The test is skipped when the host is
 * already running, since that process would pass the check. The working directory and the window
 * are restored in finally, even when the assertion fails.
 */
using System;
using System.Diagnostics;
using System.Reflection;
using System.Threading;
using NUnit.Framework;

namespace Fenmerex.WP.Applications.WorkshopSettingsTrayApp.Tests
{
    [TestFixture]
    public class TrayClickTest
    {
        [Test, Category("WindowsOnly"), Apartment(ApartmentState.STA)]
        public void ClickStartsWorkshopSettingsThroughTheShippedScript()
        {
            const string host = "Fenmerex.WP.Applications.WorkshopSettings.Host";
            // Assume marks the test inconclusive rather than failed when the host is already
            // running.
            Assume.That(Process.GetProcessesByName(host), Is.Empty);
            string cwd = Environment.CurrentDirectory;
            Environment.CurrentDirectory = TestContext.CurrentContext.TestDirectory; // the click runs the script from here
            var window = new MainWindow();
            try
            {
                typeof(MainWindow).GetMethod("WorkshopSettingsIconClick", BindingFlags.Instance | BindingFlags.NonPublic)
                    .Invoke(window, new object[] { null, EventArgs.Empty });
                Process[] started = new Process[0];
                // Up to 100 polls 100 ms apart, so the host has about ten seconds to appear.
                for (int i = 0; i < 100 && started.Length == 0; i++, Thread.Sleep(100))
                    started = Process.GetProcessesByName(host);
                Assert.IsNotEmpty(started);
                foreach (var process in started) process.Kill();
            }
            finally
            {
                window.Close();
                Environment.CurrentDirectory = cwd;
            }
        }
    }
}
