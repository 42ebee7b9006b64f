using System;
using System.Configuration;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;

namespace Fenmerex.WP.Common.Services.Libraries.IFBoardComms
{
    /// <summary>
    /// Finds the interface board's FTDI device by its description and uses bit mode to put its
    /// controller into serial mode.
    /// </summary>
    public static class RenesasCommsProcessor
    {
        // FT_OpenEx Flags
        const uint FT_OPEN_BY_DESCRIPTION = 0x00000002;

        // FT_ListDevices Flags (used in conjunction with FT_OpenEx Flags
        const uint FT_LIST_BY_INDEX = 0x40000000;
        /// <summary>
        /// With FT_ListDevices, this flag returns the device count instead of a description.
        /// </summary>
        const uint FT_LIST_BY_NUMBER_ONLY = 0x80000000;
        const uint FT_OK = 0;

        private static bool _debug = false;

        [DllImport("FTD2XX.DLL", CallingConvention = CallingConvention.StdCall)]
        static extern UInt32 FT_OpenEx(string pvArg1, UInt32 dwFlags, ref UInt32 dwHandle);

        [DllImport("FTD2XX.DLL", CallingConvention = CallingConvention.StdCall)]
        static extern UInt32 FT_Close(UInt32 dwHandle);

        [DllImport("FTD2XX.DLL", CallingConvention = CallingConvention.StdCall)]
        static extern UInt32 FT_ListDevices(UInt32 dwDeviceIndex, StringBuilder description, UInt32 dwFlags);
        
        /// <summary>
        /// This is the same native entry point as FT_ListDevices, declared with a by-reference
        /// count argument for the count-only query.
        /// </summary>
        [DllImport("FTD2XX.DLL", EntryPoint = "FT_ListDevices", CallingConvention = CallingConvention.StdCall)]
        static extern UInt32 FT_GetNumDevices(ref UInt32 lpdwNumberOffDevices, string arg2, UInt32 dwFlags);
        
        [DllImport("FTD2XX.DLL", CallingConvention = CallingConvention.StdCall)]
        static extern uint FT_SetBitMode(uint dwHandle, byte ucMask, byte ucMode);

        /// <summary>
        /// Returns true without touching hardware when the "uidebug" setting parses as true.
        /// Otherwise it returns false if the device is not found, cannot be opened, or fails to
        /// close.
        /// </summary>
        public static bool InitialiseRenesas()
        {
            // Ultra start in debug
            if ((bool.TryParse(ConfigurationManager.AppSettings["uidebug"], out _debug) && _debug)) return true;

            var result = true;
            
            // Search the list of devices for the comms device
            string foundDevice = SearchForCommsDevice();

            if (string.IsNullOrEmpty(foundDevice))
            {
                Trace.WriteLine("InitialiseRenesas::No Comms Device Found.");
                return false;
            }

            // Open the FTDI device via description rather than index.
            UInt32 ftHandle = 0;
            // Opens the device by the description that the search returned, so the device order
            // does not matter.
            var ftStatus = FT_OpenEx(foundDevice, FT_OPEN_BY_DESCRIPTION, ref ftHandle);
            if (ftStatus != FT_OK)
            {
                Trace.WriteLine(string.Format("InitialiseRenesas::FT_OpenEx: Error : {0}", ftStatus));
                return false;
            }

            // allow 60mSec to FTDI to perform its reset
            Thread.Sleep(60);
            
            try
            {
                // Force the 8051 into Serial Enabled Mode
                // Port 3 Pin 5 Select the mode SELECT_MODE (0) = 8051 Code Download, (1) = Serial Enabled
                result &= CommPortIO(ftHandle, 0xF2, 0x20);
                Thread.Sleep(40);

                // Port 3 Pin 5 Reset the 8051 - RST_MODE (0) = 8051 Watchdog timer, (1) = 8051 Reset Enabled
                // Port 3 Pin 5 Select the boot mode BOOT_MODE (0) = 8051 normal code, (1) = 8051 code download
                result &= CommPortIO(ftHandle, 0xF2, 0x20);
                Thread.Sleep(40);
                // The mask and mode follow the order and delays set out in the pin comments above.
                // Changing the order or the sleeps changes the mode the controller comes up in.
                result &= CommPortIO(ftHandle, 0xF0, 0x20);
                // Allow time for renesas to be Serial Enabled
                Thread.Sleep(300);
            }
            catch (Exception ex)
            {
                Trace.WriteLine(string.Format("InitialiseRenesas::Exception : {0}", ex.Message));
                result = false;
            }
            finally
            {
                // The handle is closed in every case. A failed close also turns the result to
                // false.
                ftStatus = FT_Close(ftHandle);
                if (ftStatus != FT_OK)
                {
                    Trace.WriteLine(string.Format("InitialiseRenesas::FT_Close: Error : {0}", ftStatus));
                    result = false;
                }
            }

            return result;
        }

        /// <summary>
        /// Toggles the Port 3 Pins
        /// </summary>
        /// <param name="dwHandle">FDTI handle</param>
        /// <param name="mask">Bitmask of port 3 pins</param>
        /// <param name="mode">Bit pattern of pins to select</param>
        private static bool CommPortIO(UInt32 dwHandle, byte mask, byte mode)
        {
            var ftStatus = FT_SetBitMode(dwHandle, mask, mode);
            if (ftStatus != FT_OK)
            {
                Trace.WriteLine(string.Format("CommPortIO::FT_SetBitMode: Error : {0}", ftStatus));
                return false;
            }
            return true;
        }

        /// <summary>
        /// Search the FTDI devices for our comms loader
        /// </summary>
        private static string SearchForCommsDevice()
        {
            UInt32 ftDeviceCount = 0;
            UInt32 ftStatus = FT_GetNumDevices(ref ftDeviceCount,null, FT_LIST_BY_NUMBER_ONLY);
            
            if (ftStatus != FT_OK)
            {
                Trace.WriteLine(string.Format("SearchForCommsDevice::FT_GetNumDevices: Error : {0}", ftStatus));
                return string.Empty;
            }
            
            Trace.WriteLine(string.Format("SearchForCommsDevice::FT_GetNumDevices: Number of Devices : {0}", ftDeviceCount));

            for (UInt32 ftiDevIndex = 0; ftiDevIndex < ftDeviceCount; ftiDevIndex++)
            {
                // Sixty-four characters is the buffer the native call writes the description into.
                StringBuilder stringBuilder = new StringBuilder(64);
                ftStatus = FT_ListDevices(ftiDevIndex, stringBuilder, FT_OPEN_BY_DESCRIPTION | FT_LIST_BY_INDEX);
                if (ftStatus == FT_OK)
                {
                    var description = stringBuilder.ToString();
                    Trace.WriteLine(string.Format("SearchForCommsDevice::FT_ListDevices: Index : {0}  Description : {1}", ftiDevIndex, description));
                    // Returns the first device whose description starts with "comms", compared
                    // case-sensitively.
                    if (description.Length >= 5 && description.Substring(0, 5) == "comms")
                    {
                        return description;
                    }
                }
                else
                {
                    /* FT_ListDevices failed */
                    Trace.WriteLine(string.Format("SearchForCommsDevice::FT_ListDevices: Index : {0}  Error : {1}", ftiDevIndex, ftStatus));
                }
            }
            return string.Empty; // Can't find comms device

        }
    }
}
