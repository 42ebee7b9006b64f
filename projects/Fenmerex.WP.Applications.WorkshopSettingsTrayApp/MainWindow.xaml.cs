/*
 * Runs a hidden window that exists to own a system tray icon. Clicking the icon starts a batch
 * file unless a process with the configured host name is already running. The constructor builds
 * the icon and hooks the click handler before hiding the window.
 */
using System;
using System.Windows;
using System.Windows.Forms;
using System.Diagnostics;
using Fenmerex.WP.Resources.Properties;
using Fenmerex.WP.Applications.WorkshopSettingsTrayApp.Properties;

namespace Fenmerex.WP.Applications.WorkshopSettingsTrayApp
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        private readonly NotifyIcon _workshopSettingsIcon;
        /// <summary>
        /// Compared with Process.ProcessName, which carries no ".exe" extension, so this must be
        /// the bare executable name.
        /// </summary>
        private string _workshopSettingsProcessName = "Fenmerex.WP.Applications.WorkshopSettings.Host";

        public MainWindow()
        {
            InitializeComponent();
            _workshopSettingsIcon = new NotifyIcon
            {
                Text = WPResources.WorkshopSettings,
                Visible = true,
                Icon = Properties.Resources.settings
            };
            _workshopSettingsIcon.Click += WorkshopSettingsIconClick;
            this.Hide();
        }

        private void WorkshopSettingsIconClick(object sender, EventArgs e)
        {
            Process[] processlist = Process.GetProcesses();
            bool found = false;

            // A match means the settings host is already running, so the click returns without
            // starting a second one.
            foreach (Process theprocess in processlist)
            {
                if (theprocess.ProcessName == _workshopSettingsProcessName)
                {
                    found = true;
                    break;
                }
            }
            if (found == true)
            {
                return;
            }
            try
            {
                // The relative path is resolved from the current directory.
                string batFilePath = "RegisterStartUp.bat";
                var startInfo = new ProcessStartInfo(batFilePath) { WindowStyle = ProcessWindowStyle.Hidden };
                var process = new Process { StartInfo = startInfo };
                process.Start();
            }
            catch (Exception ex)
            {
                // Start failures, such as a missing batch file, are only traced, so the click
                // shows no error.
                Trace.WriteLine(@"WorkshopSettingsTrayApp : ERROR : " + ex.Message);
            }
        }
    }
}
