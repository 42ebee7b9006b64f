/*
 * Builds fixed ten-byte command frames for a card reached through an IInterfaceComms link, plus
 * one variable-length DSRC payload frame, and sends each one through a single shared routine. Each
 * ten-byte frame starts with its command code in byte 0, and any 16-bit id goes big-endian into
 * bytes 1 and 2. SendCardMessage sends the frame, waits for the reply and decodes it with
 * CardMessage into a responseMessage. A missing reply or a decoded error code is raised as a
 * SyleliaException rather than returned. The comms object comes in with each call and the class
 * keeps no session state, so the order of commands is up to the caller.
 */
using System;
using System.Diagnostics;

using Fenmerex.WP.Common.XCut;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Common.XCut.SyleliaExceptions ;

using Fenmerex.WP.Common.Services.Libraries.CardComms.Interfaces;
using Fenmerex.WP.Common.Services.Libraries.IFBoardComms;
using Fenmerex.WP.Common.Services.Libraries.DateTimeConversion ;
namespace Fenmerex.WP.Common.Services.Libraries.CardComms
{
    public class CardMessageRoutines : ICardMessageRoutines
    {   
        #region Constants

        // Card Commands
        const byte CARD_INITIALISATION = 0;
        const byte SELECT_CARD_APPLICATION = 1;
        const byte SELECT_CARD_FILE = 2;
        const byte PERFORM_FILE_HASH = 3;
        const byte READ_CARD_FILE = 4;
        const byte READ_CARD_DIGITAL_SIGNATURE = 5;
        const byte DEACTIVATE_CARD = 6;
        const byte WRITE_DOWNLOAD_DATA = 7;
        const byte SELECT_CARD_G2_APPLICATION = 8;
        const byte READ_CARD_G2_DIGITAL_SIGNATURE = 9;
        const byte READ_CARD_FILE_LENGTH = 0x0a;

        #endregion
        #region Variables
        /// <summary>
        /// Shared by every send. CardMessage has no fields, so reusing one instance carries nothing
        /// from one response to the next.
        /// </summary>
        private CardMessage message = new CardMessage();
        #endregion
        #region Constructors

        public CardMessageRoutines()
        {
        }
        #endregion
        #region Methods
            #region Card Messaging

            /// <summary>
            /// Sends txData once, then waits and decodes. A later pass of the loop waits again
            /// without resending, and the loop repeats only while the decoded status is false and
            /// fewer than three replies have been decoded. interfaceBoardMsgType is used for both
            /// the send and the wait, and its byte value goes to the decoder as the expected
            /// response.
            /// </summary>
            private CardMessage.responseMessage SendCardMessage(IInterfaceComms comms, byte[] txData, MessageTypes interfaceBoardMsgType = MessageTypes.CARD)
            {
                System.Diagnostics.Trace.WriteLine("Enter - SendCardMessage");
                // Default struct value with null receivedData and status false. It is never
                // returned as is, because a non-null frame always passes through the loop, which
                // either assigns a decoded reply or throws.
                CardMessage.responseMessage rxMessage = new CardMessage.responseMessage();

                if (txData != null)
                {
                    comms.SendMessage(interfaceBoardMsgType, txData.Length, txData);

                    byte retryCount = 0;
                    bool exitWhile;
                    do
                    {
                        // Wait for a response from the card
                        if (comms.WaitForResponse(interfaceBoardMsgType, 30000) == false)
                        {
                            // The reply is read from comms.ResponseMessage on the branch where
                            // WaitForResponse returns false; 30000 is passed as its wait argument.
                            rxMessage = message.DecodeCardResponseMessage(comms.ResponseMessage.ReceivedData, (byte)interfaceBoardMsgType);
                            // Counted per decoded reply, not per send. After the third reply the
                            // loop stops and returns it even if its status is still false.
                            retryCount++;
                            if (rxMessage.errorCode != EnumErrorCode.NO_ERROR)
                            {
                                // Any error code other than NO_ERROR ends the exchange at once,
                                // with no further retries.
                                throw new SyleliaException("Error code generated from DecodeCardResponseMessage()", rxMessage.errorCode, new SyleliaAppExtendedExceptionInfo());
                            }
                        }
                        else
                        {   // No response from card
                            // A true return from WaitForResponse is raised as
                            // CARD_NO_RESPONSE_FAULT. This can also happen on a later pass, which
                            // discards any reply decoded earlier.
                            throw new SyleliaException(
                              "No response from card", (EnumErrorCode)EnumErrorCode.CARD_NO_RESPONSE_FAULT, new SyleliaAppExtendedExceptionInfo()) ;
                        }

                        // Loop until data is valid or retry count is exceeded
                        exitWhile = !rxMessage.status && (retryCount < 3);
                    }
                    while ( exitWhile ) ;

                }
                else
                {
                    // Raised only for a null frame, before anything is sent.
                    throw new ArgumentNullException("Card data to send is null");
                }

                return rxMessage;
            }
            #endregion
            #region Card Commands
            // Card Message SENT COMMANDS                
            // -----------------------
            public CardMessage.responseMessage SendCardInitialisationMessage(IInterfaceComms comms)
            {
                Trace.WriteLine("SendCardInitialisationMessage");
                // Only the command code carries meaning here; the nine operand bytes are zero, and
                // the frame keeps the fixed ten-byte length.
                byte[] txData = new byte[10] { CARD_INITIALISATION, 0, 0, 0, 0, 0, 0, 0, 0, 0 };

                return SendCardMessage(comms, txData);
            }

            public CardMessage.responseMessage SendSelectCardApplicationMessage(IInterfaceComms comms, UInt16 appId)
            {
                Trace.WriteLine("SendSelectCardApplicationMessage");
                // appId goes big-endian into bytes 1 and 2, so 0x1234 gives 0x12 then 0x34, and
                // bytes 3 to 9 are zero.
                byte[] txData = new byte[10] { SELECT_CARD_APPLICATION,
                                               (byte)((appId & 0xFF00) >> 8),
                                               (byte)(appId & 0xFF),
                                               0,0,0,0,0,0,0 };

                return SendCardMessage(comms, txData);
            }

            public CardMessage.responseMessage SendSelectCardG2ApplicationMessage(IInterfaceComms comms, UInt16 appId)
            {
                Trace.WriteLine("SendSelectCardG2ApplicationMessage");
                // Same layout as SendSelectCardApplicationMessage but with command code 8, so the
                // caller picks the application generation by choosing which method to call.
                byte[] txData = new byte[10] { SELECT_CARD_G2_APPLICATION,
                                               (byte)((appId & 0xFF00) >> 8),
                                               (byte)(appId & 0xFF),
                                               0,0,0,0,0,0,0 };

                return SendCardMessage(comms, txData);
            }

            public CardMessage.responseMessage SelectCardFile(IInterfaceComms comms, UInt16 fileId)
            {
                Trace.WriteLine("SelectCardFile");
                // fileId is packed high byte first, so 0x0102 becomes 0x01 then 0x02.
                byte[] txData = new byte[10] { SELECT_CARD_FILE,
                                               (byte)((fileId & 0xFF00) >> 8),
                                               (byte)(fileId & 0xFF),
                                               0,0,0,0,0,0,0 };

                return SendCardMessage(comms, txData);
            }

            public CardMessage.responseMessage SendPerformFileHashMessage(IInterfaceComms comms, UInt16 fileId)
            {
                Trace.WriteLine("SendPerformFileHashMessage");
                // The frame differs from SelectCardFile only in its command code, 3.
                byte[] txData = new byte[10] { PERFORM_FILE_HASH,
                                               (byte)((fileId & 0xFF00) >> 8),
                                               (byte)(fileId & 0xFF),
                                               0,0,0,0,0,0,0 };

                return SendCardMessage(comms, txData);
            }
            
            public CardMessage.responseMessage SendReadCardFileMessage(IInterfaceComms comms, UInt16 fileId, 
                                             UInt16 blockLength, byte blockCount)
            {
                Trace.WriteLine("SendReadCardFileMessage");
                // Filled field by field: bytes 0 to 2 hold the command and file id, byte 3 the
                // block size, byte 4 the block count, byte 5 the read mode, and bytes 6 to 9 are
                // zero.
                byte[] txData = new byte[10];
                byte readMode = 0;      // 0 - Data in Command response, 1 - Data in Dataready message

                txData[0] = READ_CARD_FILE;
                txData[1] = (byte)((fileId & 0xFF00) >> 8);
                txData[2] = (byte)(fileId & 0xFF);
                // Only the low byte of blockLength fits, so a block length of 300 (0x012C) goes
                // out as 0x2C.
                txData[3] = (byte)(blockLength);    // Size of each block of data in File
                txData[4] = blockCount;
                txData[5] = readMode;
                txData[6] = 0;
                txData[7] = 0;
                txData[8] = 0;
                txData[9] = 0;

                return SendCardMessage(comms, txData);
            }

            public CardMessage.responseMessage SendReadFileDigitalSignature(IInterfaceComms comms, bool gen2)
            {
                Trace.WriteLine("SendReadFileDigitalSignature"); 
                byte[] txData = new byte[10];

                // gen2 picks command code 9 instead of 5. Every other byte is zero either way.
                if(gen2)
                {
                    txData[0] = READ_CARD_G2_DIGITAL_SIGNATURE;
                }
                else
                {
                    txData[0] = READ_CARD_DIGITAL_SIGNATURE;
                }

                txData[1] = 0;
                txData[2] = 0;
                txData[3] = 0;
                txData[4] = 0;
                txData[5] = 0;
                txData[6] = 0;
                txData[7] = 0;
                txData[8] = 0;
                txData[9] = 0;

                return SendCardMessage(comms, txData);
            }

            public CardMessage.responseMessage SendReadFileLengthMessage(IInterfaceComms comms)
            {
                Trace.WriteLine("SendReadFileDigitalSignature");
                byte[] txData = new byte[10];

                // The frame carries no file id, only the command code 0x0a.
                txData[0] = READ_CARD_FILE_LENGTH;
                txData[1] = 0;
                txData[2] = 0;
                txData[3] = 0;
                txData[4] = 0;
                txData[5] = 0;
                txData[6] = 0;
                txData[7] = 0;
                txData[8] = 0;
                txData[9] = 0;

                return SendCardMessage(comms, txData);
            }

            public CardMessage.responseMessage SendDeactivateCardMessage(IInterfaceComms comms)
            {
                Trace.WriteLine("SendDeactivateCardMessage");
                byte[] txData = new byte[10] { DEACTIVATE_CARD, 0, 0, 0, 0, 0, 0, 0, 0, 0 };

                return SendCardMessage(comms, txData);
            }

            public CardMessage.responseMessage SendWriteCardMessage(IInterfaceComms comms, UInt16 fileId, byte cardType)
            {
                Trace.WriteLine("SendWriteCardFileMessage"); 
                // Read once before the frame is built, so all four time bytes come from the same
                // moment.
                UInt32 downloadTime = GetDownloadDateAsTimeReal();
                // Bytes 1 and 2 hold fileId big-endian, bytes 3 and 4 are zero, byte 5 is
                // cardType, and bytes 6 to 9 hold downloadTime high byte first, so 0x01020304
                // becomes 0x01, 0x02, 0x03, 0x04.
                byte[] txData = new byte[10] { WRITE_DOWNLOAD_DATA,
                                               (byte)((fileId & 0xFF00) >> 8),
                                               (byte)(fileId & 0xFF),
                                               0,0, cardType,
                                               (byte)((downloadTime & 0xFF000000) >> 24),
                                               (byte)((downloadTime & 0x00FF0000) >> 16),
                                               (byte)((downloadTime & 0x0000FF00) >> 8),
                                               (byte)(downloadTime & 0x000000FF) };

                return SendCardMessage(comms, txData);
            }

            #endregion

            // Card DSRC MESSAGES

            public CardMessage.responseMessage SendDsrcPayLoadMessage(IInterfaceComms comms, byte[] payLoad)
            {
                Trace.WriteLine("SendDsrcPayLoadMessage");

                // The frame is a length byte, then the payload, then one trailing byte left at
                // zero: a 4-byte payload gives [4, p0, p1, p2, p3, 0]. A null payLoad fails here
                // with a NullReferenceException before SendCardMessage's null check is reached.
                byte[] txData = new byte[payLoad.Length + 2];

                txData[0] = (byte)payLoad.Length;

                for (int index = 0; index < payLoad.Length; index++)
                {
                    txData[index + 1] = payLoad[index];
                }
                
                // Sent and awaited as CARD_DSRC_PAYLOAD instead of CARD, so that type is also the
                // byte the decoder is given as the expected response.
                return SendCardMessage(comms, txData, MessageTypes.CARD_DSRC_PAYLOAD);
            }

        #region Card Files
            /// <summary>
            /// Turns the current UTC time into the value returned by
            /// DateTimeConversion.SecondsFromDate, as a 32-bit number for the write command's four
            /// time bytes.
            /// </summary>
            private UInt32 GetDownloadDateAsTimeReal()
	        {
                UInt32 timeReal = 0;

                DateTimeConversion.DateTimeConversion dateConversion = new DateTimeConversion.DateTimeConversion();

                // Get coordinated universal date & time
                DateTime dateTime = System.DateTime.Now.ToUniversalTime();

                // Fields are copied one by one from the UTC DateTime. Milliseconds are dropped, so
                // the result has whole-second resolution.
                DateTimeConversion.DateTimeConversion.TimeStruct carDateTime = new DateTimeConversion.DateTimeConversion.TimeStruct();
                carDateTime.years = (UInt16)dateTime.Year;
                carDateTime.months = (byte)dateTime.Month;
                carDateTime.days = (byte)dateTime.Day;
                carDateTime.hours = (byte)dateTime.Hour;
                carDateTime.minutes = (byte)dateTime.Minute;
                carDateTime.seconds = (byte)dateTime.Second;

                timeReal = (UInt32)dateConversion.SecondsFromDate(carDateTime);

                return timeReal;
            }

        #endregion

    #endregion
    }
}
