/*
 * Reports whether the roller distance counter held by the device has passed a threshold. A comm
 * port is requested once at construction and reused for each query. GetMaintenance sends a fixed
 * six-byte command, waits up to 5 s for a reply, and accepts only a 13-byte reply with the
 * expected two header bytes. It then decodes a 32-bit counter and scales it to metres. A timeout,
 * a wrong length, a wrong header or an exception all return false.
 */
using System;
using System.Diagnostics;
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models;
using Fenmerex.WP.Common.Services.Contracts.ResourceDisposal;
using Fenmerex.WP.Common.Services.Libraries.IFBoardComms;
using Fenmerex.WP.Common.Services.Libraries.ResourceDisposal;

namespace Fenmerex.WP.Applications.Programmer.Libraries.BL.Models
{
    public class CalibrationWarningModelCommsHelper : CommsDisposableObject, ICalibrationWarningModelCommsHelper
    {
        private IInterfaceComms comms;

        public CalibrationWarningModelCommsHelper()
        {
            // The port is requested with this helper passed in and is kept in the field for every
            // later query.
            comms = CommsAllocationManager.RequestComPort(this);
        }

        public Boolean GetIxladexDistanceSinceLastRollerCalibration()
        {
            return GetMaintenance();
        }

        /// <summary>
        /// Get the roller maintenance details and check the distance travelled since the last calibration
        /// </summary>
        private Boolean GetMaintenance()
        {
            bool result = false;
            //Ixladex maintenance details command
            byte[] data = new byte[] { 0x3B, 0x3C, 0x00, 0x01, 0x00, 0x76 };
            try
            {
                comms.SendMessage(MessageTypes.ProtocolMessage, data.Length, data);
                comms.ReceivedMessageType = MessageTypes.None;
                // Waits up to 5000 ms; a timeout shows up in TimeoutState, which is checked next,
                // rather than as an exception.
                comms.WaitForResponse(MessageTypes.ProtocolMessage, 5000, null, false);
                if (!comms.TimeoutState)
                {
                    //13 data bytes expected in response
                    if (comms.ReceivedData.Length == 13)
                    {
                        //Check that the response is for the correct command
                        if (comms.ReceivedData[0] == 0xB3 && comms.ReceivedData[1] == 0xC3)
                        {
                            uint totalDistance = 0;
                            // Bytes 8 to 11 form a big-endian counter: 00 00 4E 20 gives 20000.
                            totalDistance = (uint)((uint)comms.ReceivedData[8] << 24);
                            totalDistance += (uint)((uint)comms.ReceivedData[9] << 16);
                            totalDistance += (uint)((uint)comms.ReceivedData[10] << 8);
                            totalDistance += (comms.ReceivedData[11]);

                            //Calculate the distance in metres travelled
                            uint roundedWheelCircumference;
                            // Counts are multiplied by 5 and divided by 1000: 20000 counts gives
                            // 100 m, so the result is false. 100199 counts gives 500 (not above
                            // 500), and 100200 gives 501, so the result is true.
                            roundedWheelCircumference = (uint)(totalDistance * 5);

                            uint distanceTraveledSinceLastCalibration;
                            distanceTraveledSinceLastCalibration = (uint)(roundedWheelCircumference / 1000);
                            if(distanceTraveledSinceLastCalibration > 500)
                            {
                                result = true;
                            }
                            return result;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions are logged and swallowed, leaving the result false.
                Trace.WriteLine(String.Format("GetIxladexMaintenanceDetails():Exception Occurred = {0}", ex.Message));
            }
            // Reached after a timeout, a wrong reply length or a wrong header; the result is still
            // false here.
            return result;
        }

        protected override void DisposeOfManagedObjects()
        {
            base.DisposeOfManagedObjects();
        }

        protected override void DisposeOfUnmanagedObjects()
        {
            base.DisposeOfUnmanagedObjects();
        }
    }
}
