using System;
using System.Drawing;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Threading;
using Fenmerex.WP.Resources.Properties;
using Icons = Fenmerex.WP.Applications.PowerManagementIcon.Properties.Resources;

namespace Fenmerex.WP.Applications.PowerManagementIcon
{
    /// <summary>
    /// The tray window (no part holds it; written from App's calls: new, Show, Activate, Dispose, Close).
    /// It only hosts the battery tray icon, refreshed by a background timer that Dispose stops.
    /// </summary>
    public partial class MainWindow : Window, IDisposable
    {
        private readonly NotifyIcon _batteryIcon;
        private readonly DispatcherTimer _timer;

        public MainWindow()
        {
            InitializeComponent();
            _batteryIcon = new NotifyIcon { Visible = true };
            _timer = new DispatcherTimer { Interval = TimeSpan.FromSeconds(10) };
            _timer.Tick += (s, e) => UpdateBatteryIcon();
            UpdateBatteryIcon();
            _timer.Start();
            App.DebugTrace(this + "-MainWindow created, battery monitor started.");
        }

        /// <summary>Shows the battery charge and charging state read from Windows as the tray icon.</summary>
        private void UpdateBatteryIcon()
        {
            PowerStatus status = SystemInformation.PowerStatus;
            bool pluggedIn = status.PowerLineStatus == System.Windows.Forms.PowerLineStatus.Online;
            if ((status.BatteryChargeStatus & BatteryChargeStatus.NoSystemBattery) != 0)
            {
                _batteryIcon.Icon = Icons.no_battery_plugged_in;
                _batteryIcon.Text = WPResources.WPNoBattery;
                return;
            }

            int percent = (int)Math.Round(Math.Min(status.BatteryLifePercent, 1f) * 100);
            int level = Math.Max(1, Math.Min(6, (percent * 6 + 99) / 100));
            Icon[] levels = pluggedIn
                ? new[] { Icons.battery_plugged_in_1, Icons.battery_plugged_in_2, Icons.battery_plugged_in_3, Icons.battery_plugged_in_4, Icons.battery_plugged_in_5, Icons.battery_plugged_in_6 }
                : new[] { Icons.battery_1, Icons.battery_2, Icons.battery_3, Icons.battery_4, Icons.battery_5, Icons.battery_6 };
            _batteryIcon.Icon = levels[level - 1];
            _batteryIcon.Text = percent + "%" + (pluggedIn ? " (" + WPResources.WPPluggedIn + ")" : string.Empty);
        }

        public void Dispose()
        {
            _timer.Stop();
            _batteryIcon.Visible = false;
            _batteryIcon.Dispose();
        }
    }
}
