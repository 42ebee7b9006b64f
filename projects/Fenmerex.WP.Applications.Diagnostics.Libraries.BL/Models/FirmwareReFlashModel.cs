// Declared in no part: re-flashes the interface board through the upgrader library (part 072), as the FirmwareUpgrader
// program (part 003) does, with the firmware files Optimo_Renesas.mot and Optimo_C8051.hex in the working directory.
using System;
using Fenmerex.WP.Applications.Diagnostics.Libraries.BL.Interfaces.Models;
using Fenmerex.WP.Common.Services.Libraries.InterfaceFirmwareUpgrader;

namespace Fenmerex.WP.Applications.Diagnostics.Libraries.BL.Models
{
    public class FirmwareReFlashModel : IFirmwareReFlashModel
    {
        private const string NoDevice = " Firmware Upgrade Failed, No Comms Device Found.";

        public string UpdateRenesas()
        {
            int code = new RenesasFirmwareUpgrader().RenesasFirmwareUpgrade("Optimo_Renesas.mot");
            return "Renesas" + (code == 0 ? " Firmware Upgrade Successful." : code == 1 ? NoDevice : " Firmware Upgrade Failed Code:" + code);
        }

        /// <summary>The wireless PAN and channel ids are read before the flash and written back after it.</summary>
        public string UpdateC8051()
        {
            C8051FirmwareUpgrader upgrader;
            try
            {
                upgrader = new C8051FirmwareUpgrader();
            }
            catch (Exception)
            {
                return "C8051" + NoDevice;
            }

            using (upgrader)
            {
                bool idsRead = upgrader.ReadPanChanID();
                string panID = upgrader.PanID, chanID = upgrader.ChanID;
                int code = upgrader.C8051FirmwareUpgrade();
                if (code == 0)
                {
                    code = upgrader.C8051Reset();
                }

                if (code != 0)
                {
                    return "C8051" + (code == 1 ? NoDevice : " Firmware Upgrade Failed, Code:" + code);
                }

                if (!upgrader.SetPanChanID(panID, chanID))
                {
                    return "C8051 Firmware Upgrade was partly Successful. " + Environment.NewLine + "The Panel ID and Channel ID were set to the default values.";
                }

                string defaults = idsRead ? string.Empty : " (default)";
                return "C8051 Firmware Upgrade " + (idsRead ? "Successful." : "done. ") + Environment.NewLine +
                       "Panel ID => " + panID + defaults + Environment.NewLine + "Channel ID => " + chanID + defaults;
            }
        }
    }
}
