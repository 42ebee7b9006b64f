/*
 * Runs one firmware upgrade job for the WPF application. With command-line arguments it runs
 * headless, matching each argument against two fixed firmware file names, running the matching
 * Renesas or C8051 upgrade and sending results to Trace. With no arguments it shows MainWindow as
 * a modal dialog instead. The application shuts itself down in both cases.
 * CommandWindowFirmwareUpgrade holds the headless routines. They turn numeric result codes into
 * messages: 0 means success, 1 means no comms device was found, and any other value is reported
 * with its code.
 */
using System;
using System.Diagnostics;
using Fenmerex.WP.Common.Services.Libraries.InterfaceFirmwareUpgrader;
using Fenmerex.WP.Common.Utils;

using System.Windows;

namespace Fenmerex.WP.Applications.FirmwareUpgrader
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);
            
            //if there are arguments than lets run the command window else use the main.xaml
            if (e.Args.Length > 0)
            {
                // One instance serves every argument. Arguments that match neither file name are
                // skipped silently, and a name given twice runs its upgrade twice.
                CommandWindowFirmwareUpgrade cfw = new CommandWindowFirmwareUpgrade();
                for (int i = 0; i < e.Args.Length; i++)
                {
                    if (e.Args[i] == "Optimo_Renesas.mot")
                    {
                        try
                        {
                            // Any exception from an upgrade is shown in a message box and the loop
                            // goes on, so a failed Renesas upgrade does not stop a later C8051
                            // argument from running.
                            cfw.RenesasFirmareUpgrader(e.Args[i]);
                        }
                        catch (Exception ex)
                        {
                            MessageBox.Show("Renesas:" + ex.Message + "Inner" + ex.InnerException?.ToString());
                        }
                    }
                    else if (e.Args[i] == "Optimo_C8051.hex")
                    {
                        try
                        {
                            // The C8051 routine takes no file name; only the argument's presence
                            // triggers it.
                            cfw.C8051FirmwareUpgrader();
                        }
                        catch (Exception ex)
                        {
                            MessageBox.Show("C8051Firmware:" + ex.Message + "Inner" + ex.InnerException?.ToString());
                        }
                    }
                }
            }
            else
            {
                var dbgWindow = new MainWindow();
                // ShowDialog blocks until the window closes, so the Shutdown below runs only after
                // the user has finished.
                dbgWindow.ShowDialog();
            }
            // Reached on both paths, so the process exits once the headless work is done or the
            // dialog is closed.
            Shutdown();
        }
    }
    /// <summary>
    /// class that holds the function to run when the command node is run
    /// </summary>
    public class CommandWindowFirmwareUpgrade
    {
        /// <summary>
        /// Passes the given file name through to the Renesas upgrader and writes the outcome to
        /// Trace, not to the UI. Exceptions propagate to the caller.
        /// </summary>
        public void RenesasFirmareUpgrader(string fn)
        {
            RenesasFirmwareUpgrader ff = new RenesasFirmwareUpgrader();
            int renesasUpgradeCode = ff.RenesasFirmwareUpgrade(fn);
            if (renesasUpgradeCode == 0)
            {
                Trace.WriteLine("Firmware Upgrade Successful.");
            }
            else if (renesasUpgradeCode == 1)
            {
                Trace.WriteLine("Renesas Firmware Upgrade Failed, No Comms Device Found.");
            }
            else
            {
                Trace.WriteLine("Renesas Firmware Upgrade Failed Code:" + renesasUpgradeCode.ToString());
            }
        }

        internal void C8051FirmwareUpgrader()
        {
            using (C8051FirmwareUpgrader Cf = new C8051FirmwareUpgrader())
            {
                // PanID and ChanID are captured before the upgrade so they can be written back
                // after the reset below. The read's result is kept to decide how the final message
                // labels them.
                bool readSuccessful = Cf.ReadPanChanID();
                string panID = Cf.PanID;
                string chanID = Cf.ChanID;
                int C8051UpgradeCode = Cf.C8051FirmwareUpgrade();
                if (C8051UpgradeCode == 0)
                {
                    // The reset is attempted only after a successful upgrade, and its code
                    // replaces the upgrade code, so a failed reset is reported like a failed
                    // upgrade.
                    C8051UpgradeCode = Cf.C8051Reset();
                }

                if (C8051UpgradeCode == 0)
                {
                    string upgradeMsg;

                    //  attempt to write PanID/ChanID to flash
                    if (panID != null && chanID != null && Cf.SetPanChanID(panID, chanID))
                    {
                        if (readSuccessful)
                        {
                            upgradeMsg = "C8051 Firmware Upgrade Successful." + Environment.NewLine +
                                         "Panel ID => " + panID + Environment.NewLine +
                                         "Channel ID => " + chanID;
                        }
                        else
                        {
                            // The read failed, yet IDs were still present and written back, so the
                            // message marks them as defaults.
                            upgradeMsg = "C8051 Firmware Upgrade done. " + Environment.NewLine +
                                         "Panel ID => " + panID + " (default)" + Environment.NewLine +
                                         "Channel ID => " + chanID + " (default)";
                        }
                    }
                    else
                    {
                        upgradeMsg = "C8051 Firmware Upgrade was partly Successful. " + Environment.NewLine +
                                     "The panelID and chanelID were set to the default values.";
                    }

                    Trace.WriteLine(upgradeMsg);
                }
                else if (C8051UpgradeCode == 1)
                {
                    Trace.WriteLine("C8051 Firmware Upgrade Failed, No Comms Device Found.");
                }
                else
                {
                    Trace.WriteLine("C8051 Firmware Upgrade Failed, Code:" + C8051UpgradeCode.ToString());
                }
            }
        }
    }
}
