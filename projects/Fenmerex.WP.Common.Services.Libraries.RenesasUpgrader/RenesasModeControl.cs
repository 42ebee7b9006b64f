using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using FTD2XX_NET;

namespace Fenmerex.WP.Common.Services.Libraries.RenesasUpgrader
{
    /// <summary>
    /// Controls the reset and boot mode pins of the Renesas device through the comms adapter.
    /// </summary>
    public class RenesasModeControl
    {
        /// <summary>
        /// Status code the native FTD2XX calls return on success; every call below is checked
        /// against it.
        /// </summary>
        private const uint FT_OK = 0;
        /// <summary>
        /// With FT_ListDevices, this flag makes the call return only the device count, which is how
        /// FT_GetNumDevices uses the same entry point.
        /// </summary>
        private const uint FT_LIST_BY_NUMBER_ONLY = 0x80000000;
        /// <summary>
        /// With FT_ListDevices, this flag makes the first argument a device index, so the call
        /// fills the buffer with that device's details.
        /// </summary>
        private const uint FT_LIST_BY_INDEX = 0x40000000;
        /// <summary>
        /// Used with FT_OpenEx to open by description string, and with FT_ListDevices to ask for
        /// the description rather than the serial number.
        /// </summary>
        private const uint FT_OPEN_BY_DESCRIPTION = 2;

        /// <summary>
        /// Static, so the value is shared by every instance. It holds 0 until a boot-mode request
        /// has read the port number.
        /// </summary>
        private static int portNumber;

        /// <summary>
        /// Gets or sets the port number.
        /// </summary>
        /// <value>The port number.</value>
        public static int PortNumber { get => portNumber; set => portNumber = value; }

        /// <summary>
        /// Resets the Renesas device into normal run mode.
        /// </summary>
        /// <returns>Success flag. True if successful</returns>
        public bool InitialiseRenesas()
        {
            // Only the first adapter whose description starts with "comms" is used, even if
            // several are attached.
            var description = SearchForCommsDevice();
            if (string.IsNullOrEmpty(description))
            {
                Trace.WriteLine("InitialiseRenesas::No Comms Device Found.");
                return false;
            }

            uint dwHandle = 0;
            var dwStatus = FT_OpenEx(description, FT_OPEN_BY_DESCRIPTION, ref dwHandle);
            if (dwStatus != FT_OK)
            {
                Trace.WriteLine($"InitialiseRenesas::FT_OpenEx: Error : {dwStatus}");
                return false;
            } 

            // Short settle time between opening the device and the first pin change.
            Thread.Sleep(60);

            var success = true;

            try
            {
                // Mode 0x20 is CBUS bit-bang. The high nibble of the mask sets which CBUS pins are
                // outputs (0xF_ means all four) and the low nibble sets their levels. 0xF2 drives
                // bit 1 high and bit 0 low.
                success &= CommPortIO(dwHandle, 0xF2, 0x20);

                Thread.Sleep(50);

                // The run sequence keeps bit 0 low throughout, whereas the boot sequence raises it
                // here (0xF3). That bit is the only difference between the two resets.
                success &= CommPortIO(dwHandle, 0xF2, 0x20);

                Thread.Sleep(50);

                // 0xF0 drops bit 1 with bit 0 still low, which is the reset edge for normal run
                // mode.
                success &= CommPortIO(dwHandle, 0xF0, 0x20); //IC Reset

                // Gives the device time to come out of reset before the handle is closed.
                Thread.Sleep(300);
            }
            catch (Exception ex)
            {
                Trace.WriteLine($"InitialiseRenesas::Exception : {ex.Message}");
                success = false;
            }
            finally
            {
                // Runs even after an exception, so the adapter is not left open for the later
                // upload. A close failure also makes the result false.
                dwStatus = FT_Close(dwHandle);
                
                if (dwStatus != FT_OK)
                {
                    Trace.WriteLine($"InitialiseRenesas::FT_Close: Error : {dwStatus}");
                    success = false;
                }
            }

            return success;
        }

        /// <summary>
        /// Resets the Renesas device into boot mode.
        /// </summary>
        /// <returns>Success flag. True if successful</returns>
        public bool SetRenesasBootMode()
        {
            var description = SearchForCommsDevice();
            if (string.IsNullOrEmpty(description))
            {
                Trace.WriteLine("SetRenesasBootMode::No Comms Device Found.");
                return false;
            }

            // Must run before FT_OpenEx, because it opens and closes the same device through the
            // FTDI wrapper, and the device cannot be opened twice at once.
            FindCommPortNumber(description);

            uint dwHandle = 0;
            var dwStatus = FT_OpenEx(description, FT_OPEN_BY_DESCRIPTION, ref dwHandle);
            if (dwStatus != FT_OK)
            {
                Trace.WriteLine($"SetRenesasBootMode::FT_OpenEx: Error : {dwStatus}");
                return false;
            }

            Thread.Sleep(60);

            var success = true;

            try
            {
                // Same start state as the run sequence: all CBUS pins are outputs, bit 1 is high
                // and bit 0 is low.
                success &= CommPortIO(dwHandle, 0xF2, 0x20);

                Thread.Sleep(50);

                // 0xF3 raises bit 0 while bit 1 stays high, so bit 0 is already set when the reset
                // edge comes.
                success &= CommPortIO(dwHandle, 0xF3, 0x20);

                Thread.Sleep(50);

                // 0xF1 drops bit 1 while keeping bit 0 high, which resets the device into boot
                // mode.
                success &= CommPortIO(dwHandle, 0xF1, 0x20); //IC Reset

                Thread.Sleep(300);
            }
            catch (Exception ex)
            {
                Trace.WriteLine($"SetRenesasBootMode::Exception : {ex.Message}");
                success = false;
            }
            finally
            {
                dwStatus = FT_Close(dwHandle);
                
                if (dwStatus != FT_OK)
                {
                    Trace.WriteLine($"SetRenesasBootMode::FT_Close: Error : {dwStatus}");
                    success = false;
                }
            }

            return success;
        }

        /// <summary>
        /// Gets the port number.
        /// </summary>
        /// <returns>The port number.</returns>
        public int GetPortNumber()
        {
            return PortNumber;
        }

        /// <summary>
        /// Switches the IO pins on the RX.
        /// </summary>
        /// <param name="dwHandle">The DW handle.</param>
        /// <param name="mask">The mask.</param>
        /// <param name="mode">The mode.</param>
        /// <returns><c>true</c> if command was successful, <c>false</c> otherwise</returns> 
        /// <remarks>http://ftdichip.com/Support/Documents/AppNotes/AN232B-01_Bit_Bang_Mode_Available_For_FT232R_and_Ft245R.pdf</remarks>
        private static bool CommPortIO(uint dwHandle, byte mask, byte mode)
        {
            //Sets the bit specified by mask
            var dwStatus = FT_SetBitMode(dwHandle, mask, mode);
            if (dwStatus != FT_OK)
            {
                Trace.WriteLine($"CommPortIO::FT_SetBitMode: Error : {dwStatus}");
                return false;
            }
            return true;
        }

        /// <summary>
        /// Finds the comm port number.
        /// </summary>
        /// <param name="description">The description.</param>
        private void FindCommPortNumber(string description)
        {
            // This uses the managed FTDI wrapper rather than the raw imports, because it gives the
            // port name as a string.
            var ftdi = new FTDI();
            FTDI.FT_STATUS ftdiStatus;

            ftdiStatus = ftdi.OpenByDescription(description);
            var comport = string.Empty;
            ftdiStatus = ftdi.GetCOMPort(out comport);

            if (ftdiStatus != FTDI.FT_STATUS.FT_OK)
            {
                Trace.WriteLine($"SetRenesasBootMode::No port found");
            }
            else
            {
                // Strips the three-letter prefix from the port name, for example "COM7" becomes
                // "7" and then 7. A name that does not parse leaves PortNumber unchanged.
                if (comport != null && comport.Length > 3 && int.TryParse(comport.Substring(3), out var parsedPort))
                {
                    PortNumber = parsedPort;
                    Trace.WriteLine($"{PortNumber}");
                }
                else
                {
                    Trace.WriteLine($"SetRenesasBootMode::Invalid port name : {comport}");
                }
            }
            // Closes the wrapper's handle so that the following FT_OpenEx can open the device.
            ftdiStatus = ftdi.Close();
        }

        /// <summary>
        /// Look for any comms device connected
        /// </summary>
        /// <returns>The description of the first comms device, or an empty string.</returns>
        private static string SearchForCommsDevice()
        {
            //Now try to find the device.
            uint lpdwNumberOffDevices = 0;
            // On failure this returns an empty string, which the callers treat the same as no
            // device found.
            var dwStatus = FT_GetNumDevices(ref lpdwNumberOffDevices, null, FT_LIST_BY_NUMBER_ONLY);
            if (dwStatus != FT_OK)
            {
                Trace.WriteLine($"SearchForCommsDevice::FT_GetNumDevices: Error : {dwStatus}");
                return string.Empty;
            }

            Trace.WriteLine($"SearchForCommsDevice::FT_GetNumDevices: Number of Devices : {lpdwNumberOffDevices}");
            for (uint deviceIndex = 0; deviceIndex < lpdwNumberOffDevices; ++deviceIndex)
            {
                // Room for 64 characters, the size of the description string that FT_ListDevices
                // writes back.
                var sbDescriptionBuffer = new StringBuilder(64);

                dwStatus = FT_ListDevices(deviceIndex, sbDescriptionBuffer, FT_LIST_BY_INDEX | FT_OPEN_BY_DESCRIPTION);

                if (dwStatus == FT_OK)
                {
                    var description = sbDescriptionBuffer.ToString();
                    Trace.WriteLine($"SearchForCommsDevice::FT_ListDevices: Index : {deviceIndex}  Description : {description}");
                    // The match is ordinal and case-sensitive, and the first matching index is
                    // returned.
                    if (description.StartsWith("comms", StringComparison.Ordinal))
                    {
                        return description;
                    }
                }
                else
                {
                    Trace.WriteLine($"SearchForCommsDevice::FT_ListDevices: Index : {deviceIndex}  Error : {dwStatus}");
                }
            }

            return string.Empty;
        }

        #region Native DLL Imports

        /// <summary>
        /// The FT_OpenEx function opens the device with the given description.
        /// </summary>
        /// <param name="pvArg1">Device description.</param>
        /// <param name="dwFlags">Flags.</param>
        /// <param name="dwHandle">Handle.</param>
        /// <returns></returns>
        [DllImport("FTD2XX.DLL", EntryPoint = "FT_OpenEx")]
        private static extern uint FT_OpenEx(
            string pvArg1,
            uint dwFlags,
            ref uint dwHandle);

        /// <summary>
        /// The FT_ Close function closes an open device.
        /// </summary>
        /// <param name="dwHandle">Handle of the device</param>
        /// <returns></returns>
        [DllImport("FTD2XX.DLL", EntryPoint = "FT_Close")]
        private static extern uint FT_Close(uint dwHandle);

        /// <summary>
        /// Returns a device description 
        /// when given an index for the device
        /// </summary>
        /// <param name="dwDeviceIndex"></param>
        /// <param name="description"></param>
        /// <param name="dwFlags"></param>
        /// <returns></returns>
        [DllImport("FTD2XX.DLL", EntryPoint = "FT_ListDevices")]
        private static extern uint FT_ListDevices(
            uint dwDeviceIndex,
            StringBuilder description,
            uint dwFlags);

        /// <summary>
        /// Returns the number of devices connected
        /// </summary>
        /// <param name="lpdwNumberOffDevices"></param>
        /// <param name="arg2"></param>
        /// <param name="dwFlags"></param>
        /// <returns></returns>
        [DllImport("FTD2XX.DLL", EntryPoint = "FT_ListDevices")]
        private static extern uint FT_GetNumDevices(
            ref uint lpdwNumberOffDevices,
            string arg2,
            uint dwFlags);

        /// <summary>
        /// The FT_SetBitMode function puts the FT2232 device into one of several
        /// special modes.  The mode is either reset, bit bang, MPSSE, SPI, serial hardware
        /// emulation, CPU style FIFO, or fast opto-isolated serial.
        /// </summary>
        /// <param name="dwHandle"></param>
        /// <param name="ucMask"></param>
        /// <param name="ucMode"></param>
        /// <returns></returns>
        [DllImport("FTD2XX.DLL", EntryPoint = "FT_SetBitMode")]
        private static extern uint FT_SetBitMode(
            uint dwHandle,
            byte ucMask,
            byte ucMode);


        /// <summary>
        /// Gets the COM port associated with the specified device handle
        /// </summary>
        /// <param name="dwHandle">The DW handle.</param>
        /// <param name="lComPortNumber">The l com port number.</param>
        /// <returns></returns>
        [DllImport("FTD2XX.DLL", EntryPoint = "FT_GetComPort")]
        private static extern uint FT_GetComPort(ref uint dwHandle, ref Int64 lComPortNumber);

        #endregion
    }
}
