/*
 * Queries the interface board for a status reading and returns it as a string. The constructor
 * obtains the comms channel once. RunIBStatus forwards to message_IBStatus, which sends a one-byte
 * request, waits for the reply and rejects a timeout or a missing payload. GetIBStatusResult then
 * formats the received bytes according to the requested status type.
 */
using System;
using System.Globalization;
using System.Text;
using Fenmerex.WP.Applications.Calibration.DA.Interfaces.DataProviders;
using Fenmerex.WP.Common.Services.Contracts.ResourceDisposal;
using Fenmerex.WP.Common.Services.Libraries.IFBoardComms;
using Fenmerex.WP.Common.Services.Libraries.ResourceDisposal;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Common.XCut.SyleliaExceptions;
using ComPort = Fenmerex.WP.Common.Services.Contracts.ComPort;
namespace Fenmerex.WP.Applications.Calibration.Libraries.DA.DataProviders
{
    public class FirmwareVerificationDataProvider : CommsDisposableObject, IFirmwareVerificationModelDataProvider
    {

        #region Member Variables
        private readonly IInterfaceComms _interfaceComms;
        private readonly ComPort.IAllocationManager allocMan;

        #endregion

        #region IFirmwareVerificationModelCode
        /// <summary>
        /// Initializes a new instance of the <see cref="FirmwareVerificationDataProvider"/> class.
        /// </summary>
        /// <param name="commsManager">The comms manager.</param>
        public FirmwareVerificationDataProvider(ComPort.IAllocationManager commsManager)
        {
            allocMan = commsManager;
            // Passes this instance as the requester; the returned comms object is used by every
            // later status exchange.
            _interfaceComms = allocMan.RequestComPort(this);
        }


        public string RunIBStatus(EnumIBStatusMessageType messageType)
        {
            return message_IBStatus(messageType);
        }

        private string message_IBStatus(EnumIBStatusMessageType statusMessageType)
        {
            // Resets the last received type to NoAck before sending, so the exchange does not
            // start from a type left over from an earlier message.
            _interfaceComms.ReceivedMessageType = MessageTypes.NoAck;

            // The request is a FirmwareVersion message whose single payload byte is the numeric
            // value of the requested status type.
            _interfaceComms.SendMessage(MessageTypes.FirmwareVersion, 1, new byte[1] { (byte)statusMessageType });
            _interfaceComms.WaitForResponse(MessageTypes.FirmwareVersion, 1000);
            // The timeout is checked before the null payload, and either one throws instead of
            // returning a partial result.
            if (_interfaceComms.TimeoutState)
                throw new SyleliaCommunicationException("message_IBStatus() timeout", EnumErrorCode.GenericCommunicationsNoResponse, new SyleliaAppExtendedExceptionInfo());
            if (_interfaceComms.ReceivedData == null)
                throw new SyleliaCommunicationException("message_IBStatus() no data received", EnumErrorCode.CommsUnexpectedData, new SyleliaAppExtendedExceptionInfo());
            return GetIBStatusResult(_interfaceComms.ReceivedData, statusMessageType);
        }

        private string GetIBStatusResult(byte[] receivedData, EnumIBStatusMessageType statusMessageType)
        {
            string retVal = "";
            // Text replies are decoded as UTF-8, and hex replies become hyphen-separated pairs
            // such as 01-A2-FF. Battery voltage uses only the first byte as an invariant-culture
            // number, so 0x0C gives "12" and an empty array throws IndexOutOfRangeException. Any
            // other type returns the initial empty string.
            switch (statusMessageType)
            {
                case EnumIBStatusMessageType.IBStatusTextMessageType:
                    retVal = Encoding.UTF8.GetString(receivedData);
                    break;
                case EnumIBStatusMessageType.IBStatusHexMessageType:
                    retVal = BitConverter.ToString(receivedData);

                    break;
                case EnumIBStatusMessageType.IBStatusBatVoltageType:
                    retVal = receivedData[0].ToString(CultureInfo.InvariantCulture);
                    break;
            }
            return retVal;
        }

        #endregion

        #region CommsDisposableObject Overrides and Related

        /// <summary>
        /// Disposes of all managed objects owned by this instance
        /// </summary>
        protected override void DisposeOfManagedObjects()
        {
            base.DisposeOfManagedObjects();
        }

        /// <summary>
        /// Disposes of all unmanaged objects owned by this instance
        /// </summary>
        protected override void DisposeOfUnmanagedObjects()
        {
            base.DisposeOfUnmanagedObjects();
        }

        #endregion 
    }
}
