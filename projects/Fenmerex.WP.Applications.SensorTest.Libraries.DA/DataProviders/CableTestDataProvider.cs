/*
 * Runs a cable test on the interface board and reports pass or fail. The constructor requests a
 * port from the allocation manager and keeps that comms object for the provider's lifetime.
 * RunCableTest sends a one-byte RunCableTest request and waits for the matching reply. It turns a
 * timeout or missing data into communication exceptions before decoding the single result byte.
 */
using System;
using Fenmerex.WP.Common.Services.Libraries.IFBoardComms;
using Fenmerex.WP.Applications.SensorTest.DA.Interfaces.DataModels;
using Fenmerex.WP.Common.Services.Libraries.ResourceDisposal;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Common.XCut.SyleliaExceptions;

namespace Fenmerex.WP.Applications.SensorTest.Libraries.DA.DataProviders
{
    public class CableTestDataProvider : CommsDisposableObject, ICableTestDataProvider
    {
        private readonly IInterfaceComms _interfaceComms;

        public IInterfaceComms InterfaceComms
        {
            get { return _interfaceComms; }
        }
        private readonly Common.Services.Contracts.ComPort.IAllocationManager allocMan;

        public CableTestDataProvider(
          Common.Services.Contracts.ComPort.IAllocationManager commsManager
        )
        {
            allocMan = commsManager;
            // Requested once and never released by this class, so every RunCableTest call reuses
            // this comms object.
            _interfaceComms = allocMan.RequestComPort(this);
        }

        public bool RunCableTest()
        {
            return message_CableTest();
        }

        private bool message_CableTest()
        {
            _interfaceComms.ReceivedMessageType = MessageTypes.None;
            _interfaceComms.SendMessage(MessageTypes.RunCableTest, 1, new byte[] { 0x01 });
            _interfaceComms.WaitForResponse(MessageTypes.RunCableTest, 1000, null, false);

            // Timeout is checked before data, so a timed-out exchange reports
            // CommsInterfaceTimeout even when ReceivedData is not null.
            if (_interfaceComms.TimeoutState)
                throw new SyleliaCommunicationException("message_CableTest() timeout", EnumErrorCode.CommsInterfaceTimeout, new SyleliaAppExtendedExceptionInfo());

            if (_interfaceComms.ReceivedData == null)
                throw new SyleliaCommunicationException("message_CableTest() no data received", EnumErrorCode.CommsRxNoData, new SyleliaAppExtendedExceptionInfo());

            return getCableTestResult(_interfaceComms.ReceivedData);

        }

        private bool getCableTestResult(byte[] receivedData)
        {
            bool retVal;

            // Only a one-byte reply is accepted: 0x01 gives true and any other single value, such
            // as 0x00, gives false. Empty or longer replies throw; for example, bytes 01 02
            // produce "Unexpected cable test result : 01-02.".
            if (receivedData.Length == 1)
            {
                retVal = ((receivedData[0] == 0x01) ? true : false);
            }
            else
            {
                string message = string.Format("Unexpected cable test result : {0}.", BitConverter.ToString(receivedData));
                throw new SyleliaException(message, EnumErrorCode.InvalidDataReceived, new SyleliaAppExtendedExceptionInfo());
            }

            return retVal;
        }

        #region ResourceDisposal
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
        #endregion
    }
}
