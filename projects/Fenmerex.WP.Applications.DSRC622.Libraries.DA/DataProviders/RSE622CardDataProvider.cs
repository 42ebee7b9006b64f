/*
 * Drives a workshop card over a COM port obtained from an allocation manager, using card message
 * routines to detect the card, deactivate it and decrypt RTM data. The constructor requests the
 * port, and ResetComms releases it and requests it again, which replaces interfaceComms.
 * DecryptRtmData selects the card's G2 application before it sends the hex-decoded payload, then
 * returns the card's raw reply bytes.
 */
using System;
using System.Diagnostics;
using Fenmerex.WP.Common.Services.Contracts.ComPort;
using static Fenmerex.WP.Common.Services.Libraries.CardComms.CardMessage;
using Fenmerex.WP.Common.Services.Libraries.CardComms.Interfaces;
using Fenmerex.WP.Common.Services.Libraries.IFBoardComms;
using Fenmerex.WP.Common.Services.Libraries.ResourceDisposal;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Common.XCut.SyleliaExceptions;
using System.Threading;

namespace Fenmerex.WP.Applications.DSRC622.Libraries.DA.DataProviders
{
    public class RSE622CardDataProvider : CommsDisposableObject, Interfaces.IRSE622CardDataProvider
    {
        private IInterfaceComms interfaceComms;
        private readonly IAllocationManager allocationManager;
        private readonly ICardMessageRoutines cardMessageRoutines;

        public RSE622CardDataProvider(IAllocationManager allocationManager, ICardMessageRoutines cardMessageRoutines)
        {
            Trace.WriteLine("RSE622CardDataProvider - REQUEST COM PORT START");

            this.allocationManager = allocationManager;
            this.cardMessageRoutines = cardMessageRoutines;

            // Passes itself as the owner; ResetComms later releases the port under the same
            // identity.
            this.interfaceComms = allocationManager.RequestComPort(this);

            Trace.WriteLine("RSE622CardDataProvider - REQUEST COM PORT AFTER");
            Trace.WriteLine("Card Utilities - PORT IS NULL" + interfaceComms.SerialPortIsNull);
        }

        public void ResetComms()
        {
            // Releasing first returns the port to the manager before a new interfaceComms replaces
            // the old one.
            allocationManager.ReleaseComPort(this);

            DisposeOfUnmanagedObjects();

            interfaceComms = allocationManager.RequestComPort(this);
        }

        public void DeactivateCard()
        {
            try
            {
                cardMessageRoutines.SendDeactivateCardMessage(interfaceComms);
            }
            catch (Exception e)
            {
                // Failures are only traced, so callers never learn that deactivation failed.
                Trace.WriteLine("Error occurred when deactivating card: " + e.Message);
            }
        }

        public bool IsCardInserted()
        {
            try
            {
                responseMessage cardResponse = cardMessageRoutines.SendCardInitialisationMessage(interfaceComms);

                // Any reply that raises no exception counts as a card being present; the response
                // content is not examined.
                return true;
            }
            catch (Exception ex)
            {
                // Matches on the exception text: 0x21 or 0x22 anywhere in the message maps to a
                // no-card error, and anything else is rethrown.
                if (ex.Message.Contains("0x21") || ex.Message.Contains("0x22"))
                {
                    throw new SyleliaNoCardException("Workshop Card Not Detected", EnumErrorCode.NO_CARD_EXCEPTION,
                        new SyleliaAppExtendedExceptionInfo());
                    
                }
                else
                {
                    throw ex;
                }
            }
        }

        public byte[] DecryptRtmData(Interfaces.IRtmModel rtmModel)
        {
            // The payload comes first, then the security data; "0A" + "FF" decodes to the bytes
            // 0x0A, 0xFF.
            byte[] data = HexStringToByteArray(rtmModel.EncryptedTachographPayload + rtmModel.DsrcSecurityData);

            responseMessage response = cardMessageRoutines.SendSelectCardG2ApplicationMessage(interfaceComms, 0x500);

            Thread.Sleep(50);

            // Reply bytes 2 and 3 must be 0x90 and 0x00; any other pair means the payload is not
            // sent and a no-G2-file error is thrown.
            if ((response.receivedData[2] == 0x90) && (response.receivedData[3] == 0x00))
            {
                response = cardMessageRoutines.SendDsrcPayLoadMessage(interfaceComms, data);
            }
            else
            {
                throw new SyleliaNoCardException("No tachograph G2 file", EnumErrorCode.NO_G2_FILE_EXCEPTION,
                    new SyleliaAppExtendedExceptionInfo());
            }

            return response.receivedData;
        }

        private byte[] HexStringToByteArray(string hexString)
        {
            if (string.IsNullOrEmpty(hexString))
            {
                return new byte[] { };
            }

            int NumberChars = hexString.Length;
            byte[] bytes = new byte[NumberChars / 2];

            // Reads two characters per byte, so "1F" becomes 31; non-hex characters or an odd
            // length throw.
            for (int i = 0; i < NumberChars; i += 2)
            {
                bytes[i / 2] = Convert.ToByte(hexString.Substring(i, 2), 16);
            }

            return bytes;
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
