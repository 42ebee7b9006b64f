using System.Diagnostics;
using Fenmerex.WP.Common.Services.Libraries.RenesasUpgrader;

namespace Fenmerex.WP.Common.Services.Libraries.InterfaceFirmwareUpgrader
{
    /// <summary>
    /// Runs the upgrade through the Dload tool after switching the second processor into boot mode.
    /// </summary>
    public class RenesasFirmwareUpgrader
    {
        private int _lComPortNumber = 0;
        private RenesasModeControl UsbControl = new RenesasModeControl();

        // Carries out the Renesas firmware upgrade process
        public int RenesasFirmwareUpgrade(string fn)
        {
            // Load in the file to upgrade
            string file = fn;
            string lGetCPUID;
            string lSendFilename;
            string lLogFilename;
            int lReturn;

            //Renesas - Setup File/Log names
            lLogFilename = "RenesasUpgrade_LogFile.txt";

            lSendFilename = file;
                        
            //End Renesas - Setup File/Log names

            //New Renesas Method.  If no device, move on.
            if (UsbControl.SetRenesasBootMode())
            {
                //Start Renesas Code
                lReturn = Dload.GetDloadVersion();

                lReturn = Dload.SetLogFile(lLogFilename);

                _lComPortNumber = UsbControl.GetPortNumber();

                // Returns the tool's result: 0 on success, otherwise the tool's error code.
                lReturn = Dload.RunAlice(_lComPortNumber, lSendFilename);
                
                if (lReturn == 0)
                {
                    Trace.WriteLine("RenesasUpgrade::Firmware Upgrade Successful.");
                }
                else
                {
                    Trace.WriteLine("RenesasUpgrade::Firmware Upgrade Failed Code:" + lReturn.ToString());
                }

                // Returning the processor to normal mode is tried after every download attempt. If
                // it fails, 1 is returned even when the download succeeded.
                if (!UsbControl.InitialiseRenesas())
                {
                    //Serial device not found.
                    lReturn = 1;
                    Trace.WriteLine("RenesasUpgrade::Firmware Upgrade Failed, No Comms Device Found.");
                }

                return lReturn;
            }
            else
            {
                //Serial device not found.
                lReturn = 1;
                Trace.WriteLine("RenesasUpgrade::Firmware Upgrade Failed, No Comms Device Found.");

                return lReturn;
            }

        }
    }
}
