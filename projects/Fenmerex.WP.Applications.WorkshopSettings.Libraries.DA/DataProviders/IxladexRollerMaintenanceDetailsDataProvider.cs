/*
 * Reads and writes two 32-bit roller maintenance counters on the device over a port obtained from
 * the IAllocationManager. Each exchange sends a frame, resets ReceivedMessageType and waits for
 * the matching reply. If no timeout occurred, it decodes a 13-byte reply whose first two bytes
 * must be 0xB3 and 0xC3, reading bytes 4 to 7 and 8 to 11 as big-endian counters. The
 * interfaceComms field is shared: the public read and the write helper assign it from
 * RequestComPort before sending and release the port in a finally block. A failed read gives
 * zeroed counters, while a failed write leaves the returned object at its defaults.
 */
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.Interfaces.DataProviders;
using Fenmerex.WP.Common.Services.Contracts.ComPort;
using Fenmerex.WP.Common.Services.Contracts.ResourceDisposal;
using Fenmerex.WP.Common.Services.Libraries.IFBoardComms;
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.DataModels;    
using System;
using System.Diagnostics;
using Caliburn.Micro;

namespace Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.DataProviders
{
    public class IxladexRollerMaintenanceDetailsDataProvider : IIxladexRollerMaintenanceDetailsDataProvider
    {
        #region private data items

        /// <summary>
        /// Assigned by RequestComPort at the start of each port-holding operation and used by
        /// GetMaintenanceDetails and MaintenanceComms; it keeps its last value after the port is
        /// released.
        /// </summary>
        private IInterfaceComms interfaceComms = null;

        #endregion private data items

        #region public methods

        /// <summary>
        /// This will fetch all of the device informaition
        /// </summary>
        /// <returns>The object populated with the Maintenance details</returns>
        public IIxladexRollerMaintenanceDetails ReturnIxladexRollerMaintenance()
        {
            // The allocation manager is resolved through the Caliburn.Micro IoC container on every
            // call rather than held in a field.
            var allocationManager = IoC.Get<IAllocationManager>();
            var ixladexMaintenanceDetails = new IxladexRollerMaintenanceDetails();

            try
            {
                // The port must be held before GetMaintenanceDetails runs, because that method
                // uses interfaceComms without requesting it; the finally block hands the port back
                // even if the read throws.
                interfaceComms = allocationManager.RequestComPort(this);

                // GetMaintenanceDetails never returns null, so both counters are copied directly;
                // after a timeout or a rejected reply they are 0.
                var model = GetMaintenanceDetails();
                ixladexMaintenanceDetails.TotalMaintenanceDistance = model.TotalMaintenanceDistance;
                ixladexMaintenanceDetails.CurrentMaintenance = model.CurrentMaintenance;
            }
            finally
            {
                allocationManager.ReleaseComPort(this);
            }
            return ixladexMaintenanceDetails;
        }


        /// <summary>
        /// Gets the current Maintenance details of the device
        /// </summary>
        /// <returns>The object populated with the Maintenance details</returns>
        private IIxladexRollerMaintenanceDetails GetMaintenanceDetails()
        {
            var ixladexMaintenanceDetails = new IxladexRollerMaintenanceDetails();

            // The request is a fixed six-byte frame; none of its bytes depend on input.
            var txBuffer = new byte[6];
            txBuffer[0] = 0x3B;
            txBuffer[1] = 0x3C;
            txBuffer[2] = 0x00; 
            txBuffer[3] = 0x01;
            txBuffer[4] = 0x00;
            txBuffer[5] = 0x76;

            try
            {
                interfaceComms.SendMessage(MessageTypes.GetMaintenanceDetails,
                    txBuffer.Length,
                    txBuffer);

                // ReceivedMessageType is set to EmptyMessage after the send and before the wait;
                // TimeoutState and ReceivedData are only read once the wait returns.
                interfaceComms.ReceivedMessageType = MessageTypes.EmptyMessage;

                interfaceComms.WaitForResponse(MessageTypes.GetMaintenanceDetails, 5000);

                if (!interfaceComms.TimeoutState)
                {
                    // Only a 13-byte reply starting with 0xB3, 0xC3 is decoded; any other length
                    // or header falls through to the zeroed result below.
                    if (interfaceComms.ReceivedData.Length == 13)
                    {
                        if (((interfaceComms.ReceivedData[0]) == 0xB3) && ((interfaceComms.ReceivedData[1]) == 0xC3))
                        {
                            uint TotalMaintenanceDistance;
                            uint CurrentMaintenance;

                            // Bytes 4 to 7 form TotalMaintenanceDistance with the most significant
                            // byte first; for example 0x00, 0x00, 0x01, 0x2C gives 256 + 44 = 300.
                            TotalMaintenanceDistance = (UInt32)interfaceComms.ReceivedData[4] << 24;
                            TotalMaintenanceDistance += (UInt32)interfaceComms.ReceivedData[5] << 16;
                            TotalMaintenanceDistance += (UInt32)interfaceComms.ReceivedData[6] << 8;
                            TotalMaintenanceDistance += (UInt32)interfaceComms.ReceivedData[7];
                            ixladexMaintenanceDetails.TotalMaintenanceDistance = TotalMaintenanceDistance;

                            // Bytes 8 to 11 form CurrentMaintenance the same way; bytes 2, 3 and
                            // 12 of the reply are not read.
                            CurrentMaintenance = (UInt32)interfaceComms.ReceivedData[8] << 24;
                            CurrentMaintenance += (UInt32)interfaceComms.ReceivedData[9] << 16;
                            CurrentMaintenance += (UInt32)interfaceComms.ReceivedData[10] << 8;
                            CurrentMaintenance += (UInt32)interfaceComms.ReceivedData[11];
                            ixladexMaintenanceDetails.CurrentMaintenance = CurrentMaintenance;

                            return ixladexMaintenanceDetails;
                        }
                    }
                }
            }
            catch (Exception err)
            {
                // The exception is only traced, and control falls through to the zeroed result
                // rather than propagating.
                Trace.WriteLine(string.Format("GetIxladexMaintenanceDetails():Exception Occurred = {0}", err.Message));
            }

            // Reached on timeout, wrong length, wrong header or exception, so zero counters here
            // stand for every failure case as well as for a device that holds zero.
            ixladexMaintenanceDetails.TotalMaintenanceDistance = 0;
            ixladexMaintenanceDetails.CurrentMaintenance = 0;
            return ixladexMaintenanceDetails;
        }


        /// <summary>
        /// Sets the Maintenance details of the device
        /// </summary>
        /// <returns>The object populated with the Maintenance details</returns>
        public IIxladexRollerMaintenanceDetails SetMaintenanceDetails(uint total, uint current)
        {

            // The 13-byte frame is a four-byte header, the two counters as big-endian bytes 4 to
            // 11, and a final byte at position 12.
            var txBuffer = new byte[13];

            txBuffer[0] = 0x3C;
            txBuffer[1] = 0x9A;
            txBuffer[2] = 0x00;
            txBuffer[3] = 0x08;

            // Byte 12 starts at 0xDE and each payload byte is added to it as a byte, wrapping
            // modulo 256; for total 1 and current 2 the payload is 00 00 00 01 00 00 00 02, so
            // byte 12 becomes 0xDE + 3 = 0xE1.
            txBuffer[12] = 0xDE;

            // Each counter is split by masking and shifting with the most significant byte first,
            // the same order that GetMaintenanceDetails decodes.
            txBuffer[4] = (byte)((total & 0xFF000000) >> 24);
            txBuffer[12] += txBuffer[4];
            txBuffer[5] = (byte)((total & 0xFF0000) >> 16);
            txBuffer[12] += txBuffer[5];
            txBuffer[6] = (byte)((total & 0xFF00) >> 8);
            txBuffer[12] += txBuffer[6];
            txBuffer[7] = (byte)((total & 0xFF));
            txBuffer[12] += txBuffer[7];

            txBuffer[8] = (byte)((current & 0xFF000000) >> 24);
            txBuffer[12] += txBuffer[8];
            txBuffer[9] = (byte)((current & 0xFF0000) >> 16);
            txBuffer[12] += txBuffer[9];
            txBuffer[10] = (byte)((current & 0xFF00) >> 8);
            txBuffer[12] += txBuffer[10];
            txBuffer[11] = (byte)((current & 0xFF));
            txBuffer[12] += txBuffer[11];

            Trace.WriteLine("Set Maintenance details");

            var ixladexMaintenanceDetails = new IxladexRollerMaintenanceDetails();

            // MaintenanceComms can return null; the counters are then left at their defaults.
            var model = MaintenanceComms(txBuffer);

            if (model != null)
            {
                ixladexMaintenanceDetails.TotalMaintenanceDistance = model.TotalMaintenanceDistance;
                ixladexMaintenanceDetails.CurrentMaintenance = model.CurrentMaintenance;
            }

            // The returned counters are the ones decoded from the device's reply, not the values
            // passed in, so a caller can compare the two.
            return ixladexMaintenanceDetails;
        }

        /// <summary>
        /// sends and receives requests for Maintenance table
        /// </summary>
        /// <returns>The object populated with the Maintenance details</returns>
        private IIxladexRollerMaintenanceDetails MaintenanceComms(byte[] txData)
        {
            // Unlike the read path, this method requests and releases the port itself, so
            // SetMaintenanceDetails needs no port held by its caller.
            var allocationManager = IoC.Get<IAllocationManager>();
            var ixladexMaintenanceDetails = new IxladexRollerMaintenanceDetails();

            try
            {
                interfaceComms = allocationManager.RequestComPort(this);

                Trace.WriteLine("send maintenance message");

                interfaceComms.SendMessage(MessageTypes.SetMaintenanceDetails,
                    txData.Length,
                    txData);

                interfaceComms.ReceivedMessageType = MessageTypes.EmptyMessage;

                // The wait uses a timeout argument of 8000, longer than the 5000 used by the read.
                interfaceComms.WaitForResponse(MessageTypes.SetMaintenanceDetails, 8000);

                if (!interfaceComms.TimeoutState)
                {
                    // A reply is decoded exactly as in GetMaintenanceDetails, but every failure
                    // path here returns null instead of zeroed counters.
                    if (interfaceComms.ReceivedData.Length == 13)
                    {
                        if (((interfaceComms.ReceivedData[0]) == 0xB3) && ((interfaceComms.ReceivedData[1]) == 0xC3))
                        {
                            uint TotalMaintenanceDistance;
                            uint CurrentMaintenance;

                            TotalMaintenanceDistance  = (UInt32)interfaceComms.ReceivedData[4] << 24;
                            TotalMaintenanceDistance += (UInt32)interfaceComms.ReceivedData[5] << 16;
                            TotalMaintenanceDistance += (UInt32)interfaceComms.ReceivedData[6] << 8;
                            TotalMaintenanceDistance += (UInt32)interfaceComms.ReceivedData[7];
                            ixladexMaintenanceDetails.TotalMaintenanceDistance = TotalMaintenanceDistance;

                            CurrentMaintenance  = (UInt32)interfaceComms.ReceivedData[8] << 24;
                            CurrentMaintenance += (UInt32)interfaceComms.ReceivedData[9] << 16;
                            CurrentMaintenance += (UInt32)interfaceComms.ReceivedData[10] << 8;
                            CurrentMaintenance += (UInt32)interfaceComms.ReceivedData[11];
                            ixladexMaintenanceDetails.CurrentMaintenance = CurrentMaintenance;

                            return ixladexMaintenanceDetails;
                        }

                        return null;
                    }

                    return null;
                }


            }
            catch (Exception err)
            {
                Trace.WriteLine(string.Format("GetmaintenanceDetails():Exception Occurred = {0}", err.Message));
              
                // Returning from the catch still runs the finally block, so the port is released
                // on every path out of this method.
                return null;
            }
            finally
            {
                allocationManager.ReleaseComPort(this);
            }
            // Reached only when the wait reported a timeout.
            return null;
        }

        #endregion public methods
        #region interface implementation

        //Dispose Object
        public void Dispose()
        { }

        #endregion interface Implementation
    }
}
