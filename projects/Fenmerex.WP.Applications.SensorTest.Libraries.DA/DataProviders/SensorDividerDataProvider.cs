/*
 * Reads and sets the sensor divider ratio by exchanging SetSensorDivider messages with the board
 * over a comms port lent by the allocation manager. Each call requests the port, sends a one-byte
 * payload, waits for the matching response with an 11000 timeout, inspects ReceivedData, and
 * releases the port in a finally block. Reading sends a zero payload, while setting sends the enum
 * value as a byte.
 */
using Fenmerex.WP.Applications.SensorTest.Libraries.DA.Interfaces.DataProviders;
using Fenmerex.WP.Applications.SensorTest.Libraries.DA.Interfaces.Enums;
using Fenmerex.WP.Common.Services.Contracts.ComPort;
using FBoardMessageTypes = Fenmerex.WP.Common.Services.Libraries.IFBoardComms.MessageTypes;
using Fenmerex.WP.Common.Services.Libraries.IFBoardComms;
using Fenmerex.WP.Common.Services.Libraries.ResourceDisposal;


namespace Fenmerex.WP.Applications.SensorTest.Libraries.DA.DataProviders
{
    public class SensorDividerDataProvider : CommsDisposableObject, ISensorDividerDataProvider
    {
        /// <summary>
        /// Shared by both methods and overwritten on each request, so it holds the port from the
        /// most recent call.
        /// </summary>
        private IInterfaceComms _interfaceComms;
        private readonly IAllocationManager allocMan = null;

        public SensorDividerDataProvider(IAllocationManager commsManager)
        {
            allocMan = commsManager;
        }

        /// <summary>
        /// Returns the first reply byte, so a reply of {3} yields 3; it returns null when no port
        /// is granted or the reply is null or empty.
        /// </summary>
        public int? GetDivider()
        {
            byte[] data;
            try
            {
                _interfaceComms = allocMan.RequestComPort(this);

                if (_interfaceComms != null)
                {
                    _interfaceComms.SendMessage(FBoardMessageTypes.SetSensorDivider, 1, new byte[1] { 0 });
                    _interfaceComms.WaitForResponse(FBoardMessageTypes.SetSensorDivider, 11000);

                    // A zero ratio asks for the current one, which the board answers in the first byte.
                    data = _interfaceComms.ReceivedData;
                    if (data != null && data.Length > 0)
                        return data[0];
                }
            }
            finally
            {
                // A null grant means nothing was acquired, so release is skipped.
                if (_interfaceComms != null)
                    allocMan.ReleaseComPort(this);
            }

            return null;
        }

        public bool SetDivider(EnumSensorDividerRatio divider)
        {
            try
            {
                _interfaceComms = allocMan.RequestComPort(this);

                if (_interfaceComms != null)
                {
                    _interfaceComms.SendMessage(FBoardMessageTypes.SetSensorDivider, 1, new byte[1] { (byte)divider });
                    _interfaceComms.WaitForResponse(FBoardMessageTypes.SetSensorDivider, 11000);

                    byte[] data = _interfaceComms.ReceivedData;
                    // Success requires exactly one zero byte: replies {0,0} and {1} both give
                    // false.
                    if (data != null && data.Length == 1 && data[0] == 0)
                        return true;
                    else
                        return false;
                }
            }
            finally
            {
                if (_interfaceComms != null)
                    allocMan.ReleaseComPort(this);
            }
            // Reached only when no port was granted.
            return false;
        }

        /// <summary>
        /// Both disposal overrides only defer to the base class.
        /// </summary>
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
