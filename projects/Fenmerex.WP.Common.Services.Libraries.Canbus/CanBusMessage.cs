using Fenmerex.WP.Common.Services.Libraries.IFBoardComms;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Common.XCut.SyleliaExceptions;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using static Fenmerex.WP.Common.Services.Libraries.IFBoardComms.MessageTypes;

namespace Fenmerex.WP.Common.Services.Libraries.Canbus
{
    /// <summary>
    /// Builds, sends and receives CAN frames through an interface board, and queues complete
    /// multi-frame messages that arrive ahead of the one being waited for.
    /// </summary>
    public class CANBusMessage
    {
        #region properties

        /// <summary>
        /// The four identifier register bytes in the order the board expects them on the wire, high
        /// standard byte first.
        /// </summary>
        public struct CanbusTxIdentifierSetting
        {
            public byte txbnsidh;        // MSB of standard ID
            public byte txbnsidl;        // LSB of standard ID and other fields
            public byte txbneid8;        // UNUSED for standard ID, MSB of extended ID
            public byte txbneid0;        // UNUSED for standard ID, LSB of extended ID
        }

        public struct CanbusRxIdentifierSetting   //should not use this but keeping it also have the same structure
        {
            public byte rxbnsidh;        // MSB of standard ID
            public byte rxbnsidl;        // LSB of standard ID and other fields
            public byte rxbneid8;        // UNUSED for standard ID, MSB of extended ID
            public byte rxbneid0;        // UNUSED for standard ID, LSB of extended ID

        }


        /// <summary>
        /// One outgoing frame as the board takes it: four identifier bytes, a length code and eight
        /// data bytes, 13 bytes in all when serialised by SendTxData.
        /// </summary>
        public struct CanbusTxDataMessage
        {
            public CanbusTxIdentifierSetting identifier;
            public byte LengthCode;
            public byte messageData0;
            public byte messageData1;
            public byte messageData2;
            public byte messageData3;
            public byte messageData4;
            public byte messageData5;
            public byte messageData6;
            public byte messageData7;

        }

        /// <summary>
        /// One incoming frame in the same 13-byte layout that GetCanData reads.
        /// </summary>
        public struct CanbusRxDataMessage
        {
            public CanbusRxIdentifierSetting identifier;
            public byte LengthCode;
            public byte messageData0;
            public byte messageData1;
            public byte messageData2;
            public byte messageData3;
            public byte messageData4;
            public byte messageData5;
            public byte messageData6;
            public byte messageData7;
        }

        /// <summary>
        /// The high nibble of the first data byte; the low nibble carries a length, sequence number
        /// or flow state depending on the type.
        /// </summary>
        private enum FrameType
        {
            /// <summary>
            /// All data is included in one frame
            /// </summary>
            SingleFrame = 0,
            /// <summary>
            /// The first frame of a multi-frame message
            /// </summary>
            FirstFrame = 0x10,
            /// <summary>
            /// All subsequent frames of a multi-frame message
            /// </summary>
            ConsecutiveFrame = 0x20,
            /// <summary>
            /// Instructs the transmitter about next actions
            /// </summary>
            FlowControl = 0x30
        }

        /// <summary>
        /// The low nibble of a flow control frame's first byte.
        /// </summary>
        private enum FlowState
        {
            /// <summary>
            /// Send the next frame
            /// </summary>
            Continue = 0,
            /// <summary>
            /// Wait for the next flow control message before sending more data
            /// </summary>
            Wait = 1,
            /// <summary>
            /// Not required
            /// </summary>
            Overflow = 2
        }

        //Queue of received messages
        private Queue<byte[]> messageQueue = new Queue<byte[]>();
        #endregion

        #region private methods

        /// <summary>
        /// All eight data bytes are always sent; bytes after the timeout are padded with 0xFF.
        /// </summary>
        private CanbusTxDataMessage BuildFlowControlCanMessage(CanbusTxIdentifierSetting identifier, FlowState flowState,
                                                               byte blockSize, byte timeout)
        {
            CanbusTxDataMessage canMessage = new CanbusTxDataMessage();
            canMessage.identifier = identifier;
            canMessage.LengthCode = 8;
            // Example: FlowControl with Continue gives 0x30, and with Wait gives 0x31.
            canMessage.messageData0 = (byte)((byte)FrameType.FlowControl | (byte)flowState);
            canMessage.messageData1 = blockSize;
            canMessage.messageData2 = timeout;
            canMessage.messageData3 = 0xFF;
            canMessage.messageData4 = 0xFF;
            canMessage.messageData5 = 0xFF;
            canMessage.messageData6 = 0xFF;
            canMessage.messageData7 = 0xFF;
            return canMessage;
        }

        /// <summary>
        /// Builds a single frame; throws for more than 7 bytes because the first data byte is taken
        /// by the type and length.
        /// </summary>
        public CanbusTxDataMessage BuildShortCanMessage(uint identifier, byte[] data)
        {
            if(data.Length > 7)
            {
                throw new InvalidOperationException(string.Format("Payload length too large, maximum of 7 allowed, instead found {0}!", data.Length));
            }

            CanbusTxDataMessage canMessage = new CanbusTxDataMessage();
            canMessage.identifier = GetIdentifier(identifier);
            canMessage.LengthCode = 8;
            // Example: a 3-byte payload gives 0x03, then the three bytes, then four 0xFF pad
            // bytes. An empty payload gives 0x00 and seven pad bytes.
            canMessage.messageData0 = (byte)((byte)FrameType.SingleFrame | data.Length);
            canMessage.messageData1 = data.Length >= 1 ? data[0] : (byte)0xFF;
            canMessage.messageData2 = data.Length >= 2 ? data[1] : (byte)0xFF;
            canMessage.messageData3 = data.Length >= 3 ? data[2] : (byte)0xFF;
            canMessage.messageData4 = data.Length >= 4 ? data[3] : (byte)0xFF;
            canMessage.messageData5 = data.Length >= 5 ? data[4] : (byte)0xFF;
            canMessage.messageData6 = data.Length >= 6 ? data[5] : (byte)0xFF;
            canMessage.messageData7 = data.Length >= 7 ? data[6] : (byte)0xFF;
            return canMessage;
        }

        /// <summary>
        /// Splits a payload into one first frame and as many consecutive frames as needed. Example:
        /// 20 bytes gives a first frame of 0x10 0x14 plus 6 bytes, then 0x21 with 7 bytes, then
        /// 0x22 with 7 bytes.
        /// </summary>
        public CanbusTxDataMessage[] BuildCanMessages(uint identifier, byte[] data)
        {
            var canMessages = new List<CanbusTxDataMessage>();
            var txIdentifier = GetIdentifier(identifier);

            // The first frame reads six payload bytes unconditionally, so the payload must hold at
            // least 6 bytes; SendCanMessage only calls this for more than 7.
            bool firstMessage = true;
            byte frameCount = 0;
            int loopStart = 0;

            // fill this array with CAN messages to simulate, bearing in mind that this could be a long multi-part message
            while (loopStart < data.Length)
            {
                // Every frame reports length code 8; the last one is padded with 0xFF.
                CanbusTxDataMessage canMessage = new CanbusTxDataMessage();
                canMessage.identifier = txIdentifier;
                canMessage.LengthCode = 8;

                if (firstMessage)
                {
                    firstMessage = !firstMessage;

                    // first message contains total number of data bytes in the transaction
                    // HHHH : the highest nibble is 0 for single CAN message transactions, and non-zero for multi-message transactions
                    // represents packet number from 0x00 - 0xFF
                    canMessage.messageData0 = (byte)((byte)FrameType.FirstFrame | ((data.Length & 0xF00) >> 8));
                    // LLLLLLLL : the lower 8 bits of the number of data bytes contained in this transaction
                    canMessage.messageData1 = (byte)(data.Length & 0xFF);
                    // application defined
                    canMessage.messageData2 = data[loopStart];
                    canMessage.messageData3 = data[loopStart + 1];
                    canMessage.messageData4 = data[loopStart + 2];
                    canMessage.messageData5 = data[loopStart + 3];
                    canMessage.messageData6 = data[loopStart + 4];
                    canMessage.messageData7 = data[loopStart + 5];
                    // The first frame carries 6 data bytes because two bytes hold the type and the
                    // 12-bit length.
                    loopStart += 6;                             // for multi-message add 6 bytes each loop
                }
                else
                {
                    // HHHH : the highest nibble is 0 for single CAN message transactions, and non-zero for multi-message transactions
                    // represents packet number from 0x00 - 0xFF
                    canMessage.messageData0 = (byte)((byte)FrameType.ConsecutiveFrame | frameCount);
                    // Past the end of the payload each byte becomes 0xFF padding.
                    canMessage.messageData1 = (data.Length < (loopStart + 1)) ? (byte)0xFF : (data[loopStart]);
                    canMessage.messageData2 = (data.Length < (loopStart + 2)) ? (byte)0xFF : (data[loopStart + 1]);
                    canMessage.messageData3 = (data.Length < (loopStart + 3)) ? (byte)0xFF : (data[loopStart + 2]);
                    canMessage.messageData4 = (data.Length < (loopStart + 4)) ? (byte)0xFF : (data[loopStart + 3]);
                    canMessage.messageData5 = (data.Length < (loopStart + 5)) ? (byte)0xFF : (data[loopStart + 4]);
                    canMessage.messageData6 = (data.Length < (loopStart + 6)) ? (byte)0xFF : (data[loopStart + 5]);
                    canMessage.messageData7 = (data.Length < (loopStart + 7)) ? (byte)0xFF : (data[loopStart + 6]);
                    // A consecutive frame carries 7 data bytes after its type and sequence byte.
                    loopStart += 7;                             // for multi-message skip 7 bytes
                }
                // increment by 1, and rollover back to 0 at 15
                frameCount = (byte)((frameCount + 1) % 16);

                // The counter goes up after the first frame as well, so consecutive frames start
                // at sequence 1 and wrap from 0x2F to 0x20.
                canMessages.Add(canMessage);
            }
            return canMessages.ToArray();
        }

        /// <summary>
        /// Convert CAN ID to BnXXXX register setting
        /// </summary>
        /// <param name="identifier"></param>
        /// <returns></returns>
        internal static CanbusTxIdentifierSetting GetIdentifier(uint identifier)
        {
            /* The following are the bit settings that need to be applied in reverse
             * Buffer N Standard Identifier (BNSIDH:BNSIDL)
             *                               SID7:SID0      TXIDE   —       SID10:SID8
             *                               SID2       SID1        SID0      EXIDE    EID17:EID16
             *  
             * Buffer N Extended Identifier (BNEIDH:BNEIDL)
             *                       EID15:EID8         EID7:EID0
             */

            CanbusTxIdentifierSetting ri = new CanbusTxIdentifierSetting();

            //Extended
            if (identifier > 0x8FFF)
            {
                // Any identifier above 0x8FFF is taken as extended: bits 0 to 15 go to the two
                // extended bytes.
                ri.txbneid0 = (byte)(identifier & 0xFF);
                ri.txbneid8 = (byte)((identifier & 0xFF00) >> 8);
                // Bits 21 to 28 go to the high standard byte.
                ri.txbnsidh = (byte)((identifier & 0x1FE00000) >> 21);
                // Bits 18 to 20 move to bits 5 to 7, 0x08 marks the frame as extended, and bits 16
                // and 17 stay in bits 0 and 1.
                ri.txbnsidl = (byte)(
                    ((identifier & 0x001C0000) >> 13) +
                    0x08 + // set EXIDE
                     ((identifier & 0x00030000) >> 16)
                    );
            }
            //Standard
            else
            {
                // Standard identifiers put bits 3 to 10 in the high byte and bits 0 to 2 in the
                // top three bits of the low byte. Example: 0x7E0 gives 0xFC and 0x00.
                ri.txbnsidh = (byte)((identifier & 0x7F8) >> 3);
                ri.txbnsidl = (byte)((identifier & 0x7) << 5);
            }

            return ri;
        }

        /// <summary>
        /// Turns a received identifier into a transmit identifier. The two extended bytes are
        /// swapped only when either is non-zero; otherwise the frame is treated as standard and the
        /// extended bytes stay zero.
        /// </summary>
        private CanbusTxIdentifierSetting GetIdentifier(CanbusRxIdentifierSetting identifier)
        {
            // flip the source and destination bytes
            CanbusTxIdentifierSetting ri = new CanbusTxIdentifierSetting();
            if ((identifier.rxbneid8 != 0x00) || (identifier.rxbneid0 != 0x00))
            {
                // extended (30-bits of message identifier space)
                ri.txbneid0 = identifier.rxbneid8;
                ri.txbneid8 = identifier.rxbneid0;
                ri.txbnsidh = identifier.rxbnsidh;
                ri.txbnsidl = identifier.rxbnsidl;
            }
            else
            {
                ri.txbnsidh = identifier.rxbnsidh;
                ri.txbnsidl = identifier.rxbnsidl;
            }
            return ri;
        }

        /// <summary>
        /// Convert CAN ID to BnXXXX register setting
        /// </summary>
        /// <param name="identifier"></param>
        /// <returns></returns>
        internal static CanbusRxIdentifierSetting GetResponseIdentifier(uint identifier)
        {
            /* The following are the bit settings that need to be applied in reverse
            * Buffer N Standard Identifier (BNSIDH:BNSIDL)
            *                               SID7:SID0      TXIDE   —       SID10:SID8
            *                               SID2       SID1        SID0      EXIDE    EID17:EID16
            *  
            * Buffer N Extended Identifier (BNEIDH:BNEIDL)
            *                       EID15:EID8         EID7:EID0
            */
            CanbusRxIdentifierSetting ri = new CanbusRxIdentifierSetting();

            //Extended
            if (identifier > 0x8FFF)
            {
                ri.rxbneid0 = (byte)(identifier & 0xFF);
                ri.rxbneid8 = (byte)((identifier & 0xFF00) >> 8);
                ri.rxbnsidh = (byte)((identifier & 0x1FE00000) >> 21);
                ri.rxbnsidl = (byte)(
                    ((identifier & 0x001C0000) >> 13) +
                    0x08 + // set EXIDE
                     ((identifier & 0x00030000) >> 16)
                    );
            }
            //Standard
            else
            {
                ri.rxbnsidh = (byte)((identifier & 0x7F8) >> 3);
                ri.rxbnsidl = (byte)((identifier & 0x7) << 5);
            }

            return ri;
        }


        /// <summary>
        /// Mirror of the receive-to-transmit conversion above, with the extended bytes swapped only
        /// when either is non-zero.
        /// </summary>
        private CanbusRxIdentifierSetting GetResponseIdentifier(CanbusTxIdentifierSetting identifier)
        {
            // flip the source and destination bytes
            CanbusRxIdentifierSetting ri = new CanbusRxIdentifierSetting();
            if ((identifier.txbneid8 != 0x00) || (identifier.txbneid0 != 0x00))
            {
                // extended (30-bits of message identifier space)
                ri.rxbneid0 = identifier.txbneid8;
                ri.rxbneid8 = identifier.txbneid0;
                ri.rxbnsidh = identifier.txbnsidh;
                ri.rxbnsidl = identifier.txbnsidl;
            }
            else
            {
                ri.rxbnsidh = identifier.txbnsidh;
                ri.rxbnsidl = identifier.txbnsidl;
            }
            return ri;
        }

        /// <summary>
        /// Reads one frame starting at startCount; the array must hold 13 bytes from that offset.
        /// </summary>
        private CanbusRxDataMessage GetCanData(byte[] result, byte startCount)
        {

            CanbusRxDataMessage canMessage = new CanbusRxDataMessage();

            canMessage.identifier.rxbnsidh = result[startCount];
            canMessage.identifier.rxbnsidl = result[startCount + 1];
            canMessage.identifier.rxbneid8 = result[startCount + 2];
            canMessage.identifier.rxbneid0 = result[startCount + 3];
            canMessage.LengthCode = result[startCount + 4];
            canMessage.messageData0 = result[startCount + 5];
            canMessage.messageData1 = result[startCount + 1 + 5];
            canMessage.messageData2 = result[startCount + 2 + 5];
            canMessage.messageData3 = result[startCount + 3 + 5];
            canMessage.messageData4 = result[startCount + 4 + 5];
            canMessage.messageData5 = result[startCount + 5 + 5];
            canMessage.messageData6 = result[startCount + 6 + 5];
            canMessage.messageData7 = result[startCount + 7 + 5];
            return canMessage;
        }

        #endregion

        #region public methods
        /// <summary>
        /// RAW transmit data for the IFBoard, including the identifier
        /// </summary>
        public byte[] SendTxData(CanbusTxDataMessage canData)
        {
            // The layout is 4 identifier bytes, the length code at index 4 and the data from index
            // 5, which matches what SplitMessages and ParseFrame expect.
            byte[] result = new byte[13];
            result[0] = canData.identifier.txbnsidh;
            result[1] = canData.identifier.txbnsidl;
            result[2] = canData.identifier.txbneid8;
            result[3] = canData.identifier.txbneid0;
            result[4] = canData.LengthCode;
            result[5] = canData.messageData0;
            result[6] = canData.messageData1;
            result[7] = canData.messageData2;
            result[8] = canData.messageData3;
            result[9] = canData.messageData4;
            result[10] = canData.messageData5;
            result[11] = canData.messageData6;
            result[12] = canData.messageData7;
            return result;
        }

        /// <summary>
        /// RAW transmit data for the IFBoard, without the identifier
        /// </summary>
        public byte[] SendTxShortData(CanbusTxDataMessage canData)
        {
            // Same layout without the four identifier bytes; SendCanMessage uses this for every
            // frame after the first in a packet, so the identifier appears only once at the start
            // of a packet.
            byte[] result = new byte[9];
            result[0] = canData.LengthCode;
            result[1] = canData.messageData0;
            result[2] = canData.messageData1;
            result[3] = canData.messageData2;
            result[4] = canData.messageData3;
            result[5] = canData.messageData4;
            result[6] = canData.messageData5;
            result[7] = canData.messageData6;
            result[8] = canData.messageData7;
            return result;
        }

        private void SendCanFlowControlMessage(IInterfaceComms interfaceComms, uint identifier, FlowState flowState,
                                               byte blockSize, byte timeout)
        {
            SendCanFlowControlMessage(interfaceComms, GetIdentifier(identifier), flowState, blockSize, timeout);
        }

        /// <summary>
        /// The flow control frame is sent without waiting for any confirmation.
        /// </summary>
        private void SendCanFlowControlMessage(IInterfaceComms interfaceComms, CanbusTxIdentifierSetting identifier, FlowState flowState,
                                       byte blockSize, byte timeout)
        {
            var canBus = new CANBusMessage();
            var canBusSetup = new CANBusSetup();
            var setupMessage = BuildFlowControlCanMessage(identifier, flowState, blockSize, timeout);
            var canMessageData = canBus.SendTxData(setupMessage);

            interfaceComms.SendMessage(MessageTypes.TransmitDataMessage, canMessageData.Length, canMessageData);
        }

        /// <summary>
        /// Sends one frame and waits up to 500 ms for the board's confirmation. The result of the
        /// wait is not checked.
        /// </summary>
        private void SendShortCanMessage(IInterfaceComms interfaceComms, uint identifier, byte[] payload)
        {
            if(payload.Length > 7)
            {
                throw new InvalidOperationException(string.Format("Payload length too large, maximum of 7 allowed, instead found {0}!", payload.Length));
            }

            var canBus = new CANBusMessage();
            var canBusSetup = new CANBusSetup();
            var canMessageSetup = canBus.BuildShortCanMessage(identifier, payload);
            var canMessageData = canBus.SendTxData(canMessageSetup);

            interfaceComms.SendMessage(MessageTypes.TransmitDataMessage, canMessageData.Length, canMessageData);
            interfaceComms.WaitForResponse(MessageTypes.ParametersConfirmation, 500);
        }

        /// <summary>
        /// Payloads up to 7 bytes go out as one frame. Longer ones are split into frames and sent
        /// in batches, pausing for flow control from the receiver. A null payload ends up as an
        /// Err_CommsStop SyleliaException.
        /// </summary>
        public void SendCanMessage(IInterfaceComms interfaceComms, uint identifier, byte[] payload)
        {
            try
            {
                if(payload.Length > 7) 
                {
                    var canBus = new CANBusMessage();
                    var canBusSetup = new CANBusSetup();
                    var canMessages = canBus.BuildCanMessages(identifier, payload);

                    // At most 49 frames (0x31) are concatenated into one packet to the board.
                    byte flowControlFlagMessagesUntilNextWait = 0x31; //Block size, response to every 49 messages
                    FlowState flowState = FlowState.Continue; //Flow Control Flags
                    // Starting at 1 makes the first frame go out alone, so the receiver's flow
                    // control reply can be read before any consecutive frame is sent.
                    byte messagesBeforeNextWait = 0x01; //Block size, response to every message indicated on first request, will be read from the returned message after the first wait
                    byte messagesUntilFinished = flowControlFlagMessagesUntilNextWait; // counts down from the above byte on every message
                    byte timeout = 10;
                    ushort messageCount = 0;
                    var stopForwardSpeedControllerMessages = false;
                    var transmitDataPacket = new byte[0];

                    //Send all the messages 
                    foreach (var message in canMessages)
                    {
                        //Stop sending messages if there is a flow control message indicating to stop
                        if (!stopForwardSpeedControllerMessages && (messagesBeforeNextWait < 0x01))
                        {
                            // A true return from WaitForResponse is taken as a timeout. The loop
                            // keeps reading while the receiver answers Wait.
                            do
                            {
                                //Wait for the response
                                if(interfaceComms.WaitForResponse(MessageTypes.TransmitDataMessage, 1000))
                                {
                                    throw new SyleliaException("CAN comms have timed out!", EnumErrorCode.Err_CommsFailed);
                                }

                                //Parse the message
                                (flowState, messagesBeforeNextWait, timeout) = ParseFlowControlFrame(interfaceComms.ReceivedData);

                                // A block size of 0 means the rest of the message can be sent
                                // without further flow control.
                                if (messagesBeforeNextWait == 0x00)
                                {
                                    //No more flow control messages needed!
                                    stopForwardSpeedControllerMessages = true;
                                }
                            }
                            while (flowState == FlowState.Wait);
                        }

                        //Concatenate the data into a single packet for transmission
                        if (transmitDataPacket.Length != 0)
                        {
                            transmitDataPacket = transmitDataPacket.Concat(canBus.SendTxShortData(message)).ToArray();
                        }
                        else
                        {
                            transmitDataPacket = transmitDataPacket.Concat(canBus.SendTxData(message)).ToArray();
                        }

                        messageCount++;
                        messagesUntilFinished--;
                        // Once flow control has stopped this byte can wrap from 0 to 255; the stop
                        // flag keeps that from triggering a wait.
                        messagesBeforeNextWait--;


                        //Send the message only if the previous message is the last one, if last message indicated request wait before sending more, or if slave requested wait
                        if (messagesUntilFinished == 0x00 || messageCount >= canMessages.Length || (!stopForwardSpeedControllerMessages && messagesBeforeNextWait < 0x01))
                        {
                            //Reset messages until before wait (wait for the right response to parse timeout and block)
                            messagesUntilFinished = flowControlFlagMessagesUntilNextWait;
                            interfaceComms.SendMessage(MessageTypes.TransmitDataMessage, transmitDataPacket.Length, transmitDataPacket);
                            transmitDataPacket = new byte[0];
                        }


                    }
                    return;
                }
                else
                {
                    SendShortCanMessage(interfaceComms, identifier, payload);
                    return;
                }
            }
            catch (SyleliaException oException)
            {
                throw oException;
            }
            catch (Exception)
            {
                throw new SyleliaException("Unknown CAN comms error occured!", EnumErrorCode.Err_CommsStop);
            }
        }

        /// <summary>
        /// Returns the oldest queued message first without touching the bus. Otherwise reads frames
        /// until one whole message is complete. Every complete message in the same read is queued,
        /// and the oldest is returned.
        /// </summary>
        public byte[] WaitCanMessage(IInterfaceComms interfaceComms, CanbusTxIdentifierSetting identifier, ushort timeout = 500)
        {
            if (messageQueue.Count > 0)
            {
                var messageData = messageQueue.Dequeue();
                Trace.WriteLine("Got CAN message: " + BitConverter.ToString(messageData));
                return messageData;
            }

            try
            {
                var recievedMessage = new List<byte>();
                uint messageLength = 0;
                uint lengthFromFirstFrame = 0;
                // Set to 1 so no flow control frame goes out before the first read. The decrement
                // at the end of each pass makes every later pass send Continue first, unless the
                // last frame was a single frame.
                byte sendFlowControlNextMessage = 0x01;
                var responseType = MessageTypes.TransmitDataMessage;
                var prevData = interfaceComms.ReceivedData;

                do
                {
                    //check if previous frame is part of a multi-frame message that requires us to send a continue flag!
                    if (sendFlowControlNextMessage < 0x01 && DetermineFrame(prevData) != FrameType.SingleFrame)
                    {
                        // Asks the sender for blocks of 0x14 (20) frames, with 0x02 as the timeout
                        // byte.
                        SendCanFlowControlMessage(interfaceComms, identifier, FlowState.Continue, 0x14, 0x02);
                        sendFlowControlNextMessage = 0x01;
                    }

                    //Wait for a response
                    if (interfaceComms.WaitForResponse(responseType, timeout))
                    {
                        throw new SyleliaException("CAN comms have timed out!", EnumErrorCode.Err_CommsFailed);
                    }

                    int i = 0;

                    //Split received messages into single message packets
                    var receivedMessages = SplitMessages(interfaceComms.ReceivedData);

                    //Sort messages in correct order if they are out of order
                    receivedMessages.Sort((a, b) => a[5] - b[5]);

                    foreach (var singleFrameCanMessage in receivedMessages)
                    {
                        Trace.WriteLine("CAN frame: " + BitConverter.ToString(singleFrameCanMessage));

                        //Get messages
                        recievedMessage.AddRange(ParseFrame(singleFrameCanMessage, ref messageLength));

                        //Enqueue messages in the below condition
                        if (messageLength == 0)
                        {
                            Trace.WriteLine("Enqueued CAN message: " + BitConverter.ToString(recievedMessage.ToArray()));
                            messageQueue.Enqueue(recievedMessage.ToArray());
                            recievedMessage.Clear();
                        }

                        prevData = singleFrameCanMessage;
                    }

                    // Goes to 0 after each pass, so the flow control check at the top sends
                    // Continue before the next read.
                    sendFlowControlNextMessage--;
                }
                while (messageLength != 0);

                // At least one message has been queued when the loop ends, so this dequeue has
                // something to return.
                var newData = messageQueue.Dequeue();
                Trace.WriteLine("Got CAN message: " + BitConverter.ToString(newData));
                return newData;
            }
            catch (SyleliaException oException)
            {
                throw oException;
            }
            catch (Exception)
            {
                throw new SyleliaException("Unknown CAN comms error!", EnumErrorCode.Err_CommsStop);
            }
        }

        /// <summary>
        /// Converts the numeric identifier with the transmit register layout, then waits as above;
        /// the identifier is only used as the target of flow control frames.
        /// </summary>
        public byte[] WaitCanMessage(IInterfaceComms interfaceComms, uint identifier, ushort timeout)
        {
            var standardId = GetIdentifier(identifier);
            return WaitCanMessage(interfaceComms, standardId, timeout);
        }

        /// <summary>
        /// Cuts a buffer of back-to-back frames, each 5 header bytes plus the length at offset 4.
        /// Example: length 8 gives a 13-byte frame. A truncated last frame throws.
        /// </summary>
        public List<byte[]> SplitMessages(byte[] fullMessage)
        {
            var frames = new List<byte[]>();
            uint i = 0;
            while (i < fullMessage.Length)
            {
                uint length = fullMessage[i + 4];
                byte[] frame = new byte[length + 5];
                Array.Copy(fullMessage, i, frame, 0, length + 5);
                i += length + 5;
                frames.Add(frame);
            }

            return frames;
        }

        /// <summary>
        /// Reads the type from the high nibble of byte 5; any nibble other than 0, 1, 2 or 3 throws
        /// Err_CommsStop.
        /// </summary>
        private FrameType DetermineFrame(byte[] frame)
        {
            switch (frame[5] & 0xF0)
            {
                case (byte)FrameType.SingleFrame:
                case (byte)FrameType.FirstFrame:
                case (byte)FrameType.ConsecutiveFrame:
                case (byte)FrameType.FlowControl:
                    return ((FrameType)(frame[5] & 0xF0));

                default:
                    throw new SyleliaException(string.Format("Unknown CAN frame type encountered {0}", (frame[5] & 0xF0)), EnumErrorCode.Err_CommsStop);
            }
        }

        /// <summary>
        /// Drops the 5 header bytes and the type byte; the message must be at least 6 bytes long.
        /// </summary>
        public byte[] StripMessage(byte[] message)
        {
            return message.ToList().GetRange(6, (message.Length - 6)).ToArray();
        }

        /// <summary>
        /// Returns this frame's data bytes and updates length, the count of bytes still expected
        /// for the message.
        /// </summary>
        private byte[] ParseFrame(byte[] frame, ref uint length)
        {
            byte[] ret;

            //Calculate length from frame information
            switch (DetermineFrame(frame))
            {
                // Example: 0x03 gives 3 bytes from index 6 and leaves length at 0.
                case FrameType.SingleFrame:
                    //mask high bits to get size in bytes from lower bits
                    length = ((uint)(frame[5] & 0x0F));
                    ret = frame.ToList().GetRange(6, (int)Math.Min(length, (uint)(frame.Length - 6))).ToArray();
                    length = length - Math.Min(length, (uint)frame.Length - 6);
                    return ret;

                // Example: 0x10 0x14 gives a total of 20; a 13-byte frame yields 6 bytes from
                // index 7 and leaves length at 14.
                case FrameType.FirstFrame:
                    //laid out as 4 high bits, then 12 low bits giving length of message
                    length = ((uint)((frame[5] & 0x0F) << 0x08) + (uint)frame[6]);
                    ret = frame.ToList().GetRange(7, (int)Math.Min(length, (uint)(frame.Length - 7))).ToArray();
                    length = length - Math.Min(length, (uint)frame.Length - 7);
                    return ret;

                // Uses the remaining length from earlier frames; with 14 left, a 13-byte frame
                // yields 7 bytes and leaves 7. The sequence nibble is not checked.
                case FrameType.ConsecutiveFrame:
                    //strip off high bits (frame serial)
                    //ensure length is relative to current dataset, take in last received length
                    ret = frame.ToList().GetRange(6, (int)Math.Min(length, (uint)(frame.Length - 6))).ToArray();
                    length = length - Math.Min(length, (uint)frame.Length - 6);
                    return ret;

                // Flow control frames land here.
                default:
                    throw new ArgumentOutOfRangeException(string.Format("Unexpected CAN frame type - {0}", DetermineFrame(frame)));
            }
        }

        /// <summary>
        /// Byte 5's low nibble is the flow state, byte 6 the block size and byte 7 the timeout; any
        /// other frame type throws Err_CommsStop.
        /// </summary>
        private (FlowState flowState, byte messagesBeforeNextWait, byte timeout) ParseFlowControlFrame(byte[] frame)
        {
            FlowState flowState;
            byte messagesBeforeNextWait, timeout;
            if (DetermineFrame(frame) == FrameType.FlowControl)
            {
                flowState = (FlowState)(frame[5] & 0x0F);
                messagesBeforeNextWait = frame[6];
                timeout = frame[7];
            }
            else
            {
                throw new SyleliaException("Expected Flow Control Frame", EnumErrorCode.Err_CommsStop);
            }
            return (flowState, messagesBeforeNextWait, timeout);
        }
        #endregion
    }
}
