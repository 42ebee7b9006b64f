/*
 * Drives a card over a serial link. The constructor asks the allocation manager for a COM port,
 * passing itself as the requester, and each card operation hands that port to the shared card
 * message routines. ResetComms runs the base class's unmanaged cleanup and then requests a fresh
 * port. DecryptRtmData joins the RTM model's two hex strings, converts them to bytes, sends a
 * select message and, only on the expected reply, sends the bytes as one payload.
 */
using Fenmerex.WP.Applications.DSRC651.Libraries.DA.Interfaces;
using Fenmerex.WP.Common.Services.Contracts.ComPort;
using Fenmerex.WP.Common.Services.Contracts.ResourceDisposal;
using Fenmerex.WP.Common.Services.Libraries.IFBoardComms;
using Fenmerex.WP.Common.Services.Libraries.ResourceDisposal;
using Fenmerex.WP.Common.Services.Libraries.CardComms.Interfaces;
using System;
using static Fenmerex.WP.Common.Services.Libraries.CardComms.CardMessage;
using Fenmerex.WP.Common.XCut.SyleliaExceptions;
using Fenmerex.WP.Common.XCut.Enum;
using System.Diagnostics;

namespace Fenmerex.WP.Applications.DSRC651.Libraries.DA.DataProviders
{
    #region RSE651CardDataProvider
    public class RSE651CardDataProvider : CommsDisposableObject, IRSE651CardDataProvider
    {
        #region Data

        /// <summary>
        /// Not readonly because ResetComms replaces it with a newly requested port.
        /// </summary>
        private IInterfaceComms interfaceComms;
        private readonly IAllocationManager allocationManager;
        private readonly ICardMessageRoutines cardMessageRoutines;

        #endregion

        #region Construction
        public RSE651CardDataProvider(IAllocationManager allocationManager,
                                   ICardMessageRoutines cardMessageRoutines)
        {
            Trace.WriteLine("RSE651CardDataProvider - REQUEST COM PORT START");
            this.allocationManager = allocationManager;
            this.cardMessageRoutines = cardMessageRoutines;
            // A null result throws NullReferenceException at the SerialPortIsNull trace two lines
            // below.
            interfaceComms = allocationManager.RequestComPort(this);
            Trace.WriteLine("RSE651CardDataProvider - REQUEST COM PORT AFTER");
            Trace.WriteLine("Card Utilities - PORT IS NULL" + interfaceComms.SerialPortIsNull);
        }
        #endregion

        #region IRSE651CardDataProvider Methods
        public void ResetComms()
        {
            // The base class's unmanaged cleanup runs first, and only then does a freshly
            // requested port replace the field.
            DisposeOfUnmanagedObjects();
            interfaceComms = allocationManager.RequestComPort(this);
        }
        public void DeactivateCard()
        {
            try
            {
                // Failures are traced and swallowed, so callers cannot tell whether deactivation
                // succeeded.
                cardMessageRoutines.SendDeactivateCardMessage(interfaceComms);
            }
            catch (Exception exception)
            {
                Trace.WriteLine("Error occurrec when deactivating card: " + exception.Message);
            }
        }
        public bool IsCardInserted()
        {
            try
            {
                // This method never returns false. A successful initialisation message counts as a
                // card being present. A failure whose message contains 0x21 or 0x22 becomes
                // SyleliaNoCardException, and any other failure is rethrown.
                responseMessage msgPost1 = cardMessageRoutines.SendCardInitialisationMessage(interfaceComms);
                return true;
            }
            catch (Exception exception)
            {
                if (exception.Message.Contains("0x21") || exception.Message.Contains("0x22"))
                {
                    throw new SyleliaNoCardException("Workshop Card Not Detected",
                                                  EnumErrorCode.ERR_THREAD_NO_CARD,
                                                  new SyleliaAppExtendedExceptionInfo());
                }
                throw exception;
            }
        }
        public byte[] DecryptRtmData(IRtmModel rtmModel)
        {
            // Both strings are joined before conversion, so "0A" + "1F" gives bytes 0x0A, 0x1F. If
            // both are null or empty, the result is an empty array, which is still sent.
            byte[] hex = HexStringToByteArray(rtmModel.EncryptedTachographPayload + rtmModel.DsrcSecurityData);
            responseMessage msgPost1 = cardMessageRoutines.SendSelectCardG2ApplicationMessage(interfaceComms, 0x500);
            System.Threading.Thread.Sleep(50);
            // The payload is sent only if bytes 2 and 3 of the select reply are 0x90 and 0x00. A
            // reply shorter than four bytes throws IndexOutOfRangeException, which is not caught
            // here.
            if (msgPost1.receivedData[2] == 0x90 && msgPost1.receivedData[3] == 0x00)
            {
                msgPost1 = cardMessageRoutines.SendDsrcPayLoadMessage(interfaceComms, hex);
            }
            else
            {
                throw new SyleliaNoCardException("No tachograph G2 file",
                                                  EnumErrorCode.ERR_THREAD_NO_CARD_G2,
                                                  new SyleliaAppExtendedExceptionInfo());
            }
            // Returns receivedData from the payload message as received, without further checks.
            return msgPost1.receivedData;
        }
        private byte[] HexStringToByteArray(String hexString)
        {
            if (String.IsNullOrEmpty(hexString))
            {
                return new Byte[0];
            }
            int hexStringLength = hexString.Length;
            // Odd lengths are not padded. For "ABC" the array has one byte, and the loop throws at
            // i = 2 because Substring(2, 2) runs past the end. Non-hex characters make
            // Convert.ToByte throw FormatException.
            byte[] byteArray = new Byte[hexStringLength / 2];
            for (int i = 0; i < hexStringLength; i += 2)
            {
                byteArray[i / 2] = Convert.ToByte(hexString.Substring(i, 2), 16);
            }
            return byteArray;
        }
        #endregion

        #region Dispose

        /// <summary>
        /// Both dispose overrides only defer to the base class.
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
    #endregion
}
