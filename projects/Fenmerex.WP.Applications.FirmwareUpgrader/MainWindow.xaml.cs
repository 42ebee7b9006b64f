/*
 * Code-behind for the interactive upgrader window. Each button runs one upgrade synchronously
 * inside its click handler and shows the outcome in tBlockMessage. The handler disables its button
 * for the duration. The C8051 path follows the same sequence as the headless command routine: read
 * the IDs, upgrade, reset, then write the IDs back. The result codes mean the same here: 0 is
 * success, 1 is no comms device, and other values are shown with their code.
 */
using System;
using System.Windows;
using Fenmerex.WP.Common.Services.Libraries.InterfaceFirmwareUpgrader;
using Fenmerex.WP.Common.Utils;

namespace Fenmerex.WP.Applications.FirmwareUpgrader
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow 
    {
       
        public MainWindow()
        {
            ScreenLayout.SetScreenOrientation(5); // landscape or landscape flipped
            InitializeComponent();
        }

        private void BtnRenesasFirmwareUpgrade_Click(object sender, RoutedEventArgs e)
        {
            RenesasFirmwareUpgrader RFU = new RenesasFirmwareUpgrader();
            // The previous message is cleared before each run so old results are not mistaken for
            // new ones.
            tBlockMessage.Text = String.Empty;
            BtnRenesasFirmwareUpgrade.IsEnabled = false;
            // The file name is fixed here, unlike the headless path, which passes through the
            // matched argument.
            int renesasUpgradeCode = RFU.RenesasFirmwareUpgrade("Optimo_Renesas.mot");
            
            if (renesasUpgradeCode == 0)
            {
                tBlockMessage.Text = "Renesas Firmware Upgrade Successful.";
            }
            else if (renesasUpgradeCode == 1)
            {
                tBlockMessage.Text = "Renesas Firmware Upgrade Failed, No Comms Device Found."; 
            }
            else
            {
                tBlockMessage.Text = "Renesas Firmware Upgrade Failed Code:" + renesasUpgradeCode.ToString();
            }
            // Re-enabled on every normal return so another attempt can be made.
            BtnRenesasFirmwareUpgrade.IsEnabled = true;
        }

     
        private void BtnC8051FirmwareUpgrade_Click(object sender, RoutedEventArgs e)
        {
            tBlockMessage.Text = String.Empty;
            BtnC8051FirmwareUpgrade.IsEnabled = false;
            C8051FirmwareUpgrader c;
            try
            {
                // Construction is guarded on its own, because creating the upgrader can fail
                // before any upgrade starts.
                c = new C8051FirmwareUpgrader();
            }
            catch
            {
                // Any constructor exception is reported as a missing comms device, and the button
                // is re-enabled before the early return.
                tBlockMessage.Text = "C8051 Firmware Upgrade Failed, No Comms Device Found.";
                BtnC8051FirmwareUpgrade.IsEnabled = true;
                return;
            }
            // using disposes the upgrader after the read, upgrade, reset and write-back sequence
            // completes.
            using (var Cf = c)
            {
                // The IDs are read before flashing so they can be restored afterwards.
                // readSuccessful decides whether they are shown as read or as defaults.
                bool readSuccessful = Cf.ReadPanChanID();
                string panID = Cf.PanID;
                string chanID = Cf.ChanID;
                int C8051UpgradeCode = Cf.C8051FirmwareUpgrade();
                if (C8051UpgradeCode == 0)
                {
                    // The reset runs only when the upgrade returned 0, and its code then decides
                    // the outcome shown.
                    C8051UpgradeCode = Cf.C8051Reset();
                }

                if (C8051UpgradeCode == 0)
                {
                    //  attempt to write PanID/ChanID to flash
                    if (panID != null && chanID != null && Cf.SetPanChanID(panID, chanID))
                    {
                        if (readSuccessful)
                        {
                            tBlockMessage.Text = "C8051 Firmware Upgrade Successful." + Environment.NewLine +
                                                 "Panel ID => " + panID + Environment.NewLine +
                                                 "Channel ID => " + chanID;
                        }
                        else
                        {
                            tBlockMessage.Text = "C8051 Firmware Upgrade done. " + Environment.NewLine +
                                                 "Panel ID => " + panID + " (default)" + Environment.NewLine +
                                                 "Channel ID => " + chanID + " (default)";
                        }
                    }
                    else
                    {
                        tBlockMessage.Text = "C8051 Firmware Upgrade was partly Successful. " + Environment.NewLine +
                                             "The Panel ID and Channel ID were set to the default values.";
                    }
                }
                else if (C8051UpgradeCode == 1)
                {
                    tBlockMessage.Text = "C8051 Firmware Upgrade Failed, No Comms Device Found.";
                }
                else
                {
                    tBlockMessage.Text = "C8051 Firmware Upgrade Failed, Code:" + C8051UpgradeCode.ToString();
                }
            }
            // Runs after the using block has disposed the upgrader.
            BtnC8051FirmwareUpgrade.IsEnabled = true;
        }
    }
}
