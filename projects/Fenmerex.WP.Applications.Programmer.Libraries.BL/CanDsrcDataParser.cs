/*
 * Decodes CAN DSRC replies into a TachoAgnosticCanDsrcData. Parse cuts the first received buffer
 * into 13-byte messages, builds a 32-bit identifier from the start of each one and switches on it.
 * Multi-frame replies span calls: a first frame stores the length and record identifier in the
 * static properties, and a later data frame fills MultiData and passes it to the setter that RDI
 * selects. A first frame must therefore be parsed before its data frame, and the static state is
 * shared by every caller in the process. The other identifiers set the DC CAN flag and the serial
 * number, together with the manufacturing date and supplier taken from it.
 */
namespace Fenmerex.WP.Applications.Programmer.Libraries.BL.Models
{
    using System.Threading;
    using Fenmerex.WP.Applications.Programmer.Libraries.DA.DataModels;
    using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataModels;
    using Fenmerex.WP.Common.XCut.Enum;

    public class CanDsrcDataParser
    {
        /// <summary>
        /// The static fields carry multi-frame state from a first frame to its following data frame
        /// across calls, so all instances share one transfer in progress.
        /// </summary>
        public static byte DataLength { set; get; }
        public static byte[] MultiData { set; get; }
        /// <summary>
        /// Both first frames and single frames write RDI, so whichever frame was parsed last
        /// decides where the next data frame's payload goes.
        /// </summary>
        public static ushort RDI { set; get; }

        public static void Parse(ITachoCanBusData recData, ref TachoAgnosticCanDsrcData tachoCanBusData,
            CancellationTokenSource cancellationToken)
        {
            // Cancellation is checked only once, on entry; a cancel requested while the loop runs
            // does not stop parsing.
            if (

                cancellationToken.IsCancellationRequested)
                return;

            var canBusSpeed = recData.CanBusSpeed;
            var canBusMessageType = recData.CanBusMessageType;

            var receivedData = recData.ReceivedData.ToArray();


            #region FOR THE NUMBER OF CAN BUS MESSAGES

            // ReceivedData must hold at least one buffer, because receivedData[0] is indexed
            // without a check; a buffer shorter than 13 bytes gives zero messages and nothing is
            // set.
            var numberOfMessages = (byte) (receivedData[0].Length/13);

            for (byte mesgLoop = 0; mesgLoop < numberOfMessages; mesgLoop++)
            {
                // Message n starts at n × 13, so the third message (n = 2) starts at offset 26.
                var mesgPtr = (byte) (mesgLoop*13);


                #region EVALUATE THE TRANSFER IDENTIFICATOR

                uint canBusId;
                // Big-endian from bytes 0 to 3, so bytes C6 CA F0 5D give 0xC6CAF05D.
                if (!canBusSpeed)
                {
                    //250KB
                    //Extract the CAN BUS ID from the data
                    canBusId = receivedData[0][3 + mesgPtr];
                    canBusId += (uint) receivedData[0][2 + mesgPtr] << 8;
                    canBusId += (uint) receivedData[0][1 + mesgPtr] << 16;
                    canBusId += (uint) receivedData[0][0 + mesgPtr] << 24;
                }
                else
                {
                    //500KB
                    if (canBusMessageType == EnumCanBusMessageType.None)
                    {
                        //None
                        //The received msg did not contain any data - see if the TF_LOW register holds any 
                        //pertinent data
                        canBusId = 0;
                        // The low 16 bits stay zero, and none of the identifiers in the switch
                        // below has zero low bits, so such a message matches no case and is
                        // skipped.
                        canBusId += (uint) receivedData[0][1 + mesgPtr] << 16;
                        canBusId += (uint) receivedData[0][0 + mesgPtr] << 24;                        
                    }
                    else
                    {
                        //Extract the CAN BUS ID from the data
                        canBusId = receivedData[0][3 + mesgPtr];
                        canBusId += (uint) receivedData[0][2 + mesgPtr] << 8;
                        canBusId += (uint) receivedData[0][1 + mesgPtr] << 16;
                        canBusId += (uint) receivedData[0][0 + mesgPtr] << 24;
                    }
                }

                #endregion


                switch (canBusId)
                {


                        #region MULTI FRAMES

                    case 0xC6CAF05D:
                    case 0xC6CAF07E:
                    case 0xE6CAF07E:

                        // Used only by the single-frame branches; the serial number case replaces
                        // it with its own 8-byte array.
                        var buf = new byte[4];
                        // The high nibble of byte 5 picks the frame kind: 0x10 is a first frame,
                        // 0x20 a data frame, and anything else a single frame.
                        var frameType = (byte) (receivedData[0][5 + mesgPtr] & 0xF0);

                        if (frameType == 0x10)
                        {
                            //data length
                            DataLength = receivedData[0][6 + mesgPtr];
                            // Big-endian from bytes 8 and 9, so F1 87 gives 0xF187; byte 7 is not
                            // read.
                            int rdiHighByte = receivedData[0][8 + mesgPtr] << 8;
                            RDI = (ushort) (rdiHighByte + receivedData[0][9 + mesgPtr]);

                            // The payload holds DataLength minus 3 bytes; a length under 3 clears
                            // the buffer so no later data frame is stored.
                            if (DataLength < 3)
                            {
                                MultiData = null;
                                break;
                            }

                            // For example, a DataLength of 20 gives a 17-byte payload buffer.
                            MultiData = new byte[DataLength - 3];

                            if ((RDI == 0xF187) ||
                                (RDI == 0xF191) ||
                                (RDI == 0xF192) ||
                                (RDI == 0xF193) ||
                                (RDI == 0xF196))
                            {
                                // Only the listed identifiers keep their first three payload
                                // bytes; for others the buffer stays zero and is never passed on.
                                for (byte byteCntr = 0; byteCntr < 3 && byteCntr < MultiData.Length; byteCntr++)
                                {
                                    // Payload bytes 0 to 2 come from offsets 10 to 12 of the first
                                    // frame; the data-frame loops fill from index 3 onward.
                                    MultiData[byteCntr] = receivedData[0][10 + mesgPtr + byteCntr];
                                }
                            }
                        }
                        else if (frameType == 0x20)
                        {
                            //data
                            var lastIndex = DataLength > 13 ? mesgPtr + DataLength + 5 + 6 * ((DataLength - 14) / 7) : mesgPtr + DataLength - 1;
                            // Nothing is copied unless a first frame has set up a buffer for the
                            // current DataLength and the whole reply lies within this buffer. With
                            // DataLength 20 at offset 0, lastIndex is 0 + 20 + 5 + 6 × ((20 − 14)
                            // / 7) = 25, which is the last offset the loops read.
                            if (MultiData == null || MultiData.Length != DataLength - 3 ||
                                lastIndex >= receivedData[0].Length)
                            {
                                break;
                            }

                            // A payload longer than one message runs on into the following 13-byte
                            // messages. From payload index 10 onward, each group of seven bytes
                            // skips the six header bytes of the next message: index 10 reads
                            // offset 3 + 10 + 6 × 1 = 19, which is byte 6 of the second message.
                            if (DataLength > 13)
                            {
                                //mcok
                                for (byte byteCntr = 3; byteCntr < 10; byteCntr++)
                                {
                                    // Index 3 reads offset 6 and index 9 reads offset 12, the rest
                                    // of the first message.
                                    MultiData[byteCntr] = receivedData[0][3 + mesgPtr + byteCntr];
                                }
                                for (byte byteCntr = 10; byteCntr < (DataLength - 3); byteCntr++)
                                {
                                    MultiData[byteCntr] = receivedData[0][3 + mesgPtr + byteCntr + 6 * ((byteCntr - 3) / 7)];
                                }
                            }
                            else
                            {
                                //vech
                                for (byte byteCntr = 3; byteCntr < DataLength - 3; byteCntr++)
                                {
                                    // With DataLength 13 this fills indexes 3 to 9 from offsets 6
                                    // to 12.
                                    MultiData[byteCntr] = receivedData[0][3 + mesgPtr + byteCntr];
                                }
                            }

                            // An RDI that matches none of these branches reaches no setter, so its
                            // assembled payload is dropped.
                            if (RDI == 0xF192)
                            {
                                tachoCanBusData.SetHardwareNumber(MultiData);
                            }
                            else if (RDI == 0xF187)
                            {
                                tachoCanBusData.SetVMSparePartNum(MultiData);
                            }
                            else if (RDI == 0xF191)
                            {
                                tachoCanBusData.SetVMHardwareNumber(MultiData);
                            }
                            else if (RDI == 0xF193)
                            {
                                tachoCanBusData.SetHardwareVersion(MultiData);
                            }
                            else if (RDI == 0xF196)
                            {
                                tachoCanBusData.SetDsrcTypeApprovalNumber(MultiData);
                            }
                        }
                        else
                        {
                            // In a single frame the identifier sits in bytes 7 and 8, one byte
                            // earlier than in a first frame.
                            int rdiHighByte = receivedData[0][7 + mesgPtr] << 8;
                            // Overwriting RDI here means a single frame that arrives between a
                            // first frame and its data frame redirects that data frame's payload
                            // to whatever the new RDI selects, or to no setter at all.
                            RDI = (ushort) (rdiHighByte + receivedData[0][8 + mesgPtr]);

                            // The install date takes the four bytes at offsets 9 to 12; single
                            // frames with any other identifier are ignored.
                            if (RDI == 0xF19D)
                            {
                                buf[0] = receivedData[0][9 + mesgPtr];
                                buf[1] = receivedData[0][10 + mesgPtr];
                                buf[2] = receivedData[0][11 + mesgPtr];
                                buf[3] = receivedData[0][12 + mesgPtr];

                                tachoCanBusData.SetInstallDate(buf);
                            }
                            else if (RDI == 0xF1F0)
                            {
                                var sourceAdd = receivedData[0][9 + mesgPtr];
                                tachoCanBusData.SetDSRCCANSourceAddress(sourceAdd);
                            }
                            else if (RDI == 0xF1F1)
                            {
                                buf[0] = receivedData[0][9 + mesgPtr];
                                buf[1] = receivedData[0][10 + mesgPtr];
                                buf[2] = receivedData[0][11 + mesgPtr];
                                // Only three bytes are supplied; the fourth is set to zero.
                                buf[3] = 0;

                                tachoCanBusData.SetDSRCParameterGroupNumberAddress(buf);
                            }
                            else if (RDI == 0xF1F2)
                            {
                                var canSel = receivedData[0][9 + mesgPtr];
                                tachoCanBusData.SetDSRCCANSelection(canSel);
                            }
                        }

                        break;

                        #endregion


                        #region DC CAN MESSAGES

                    // These identifiers carry no payload that is read; only which of the two
                    // arrived matters.
                    case 0xC7EACA7E:
                    case 0xC7EB015D:
                        // Records which of the two identifiers answered; GenerateContext later
                        // passes this flag back when sending diagnostic requests.
                        if (canBusId == 0xC7EB015D)
                        {
                            tachoCanBusData.DcCanMessages = true;
                        }
                        else
                        {
                            tachoCanBusData.DcCanMessages = false;
                        }
                        break;

                        #endregion


                        #region DSRC SERIAL NUMBER

                    // The eight serial number bytes are offsets 5 to 12 of the message, copied in
                    // order.
                    case 0xC7EB105D:
                    case 0xC7EB107E:
                        buf = new byte[8];
                        buf[0] = receivedData[0][5 + mesgPtr];
                        buf[1] = receivedData[0][6 + mesgPtr];
                        buf[2] = receivedData[0][7 + mesgPtr];
                        buf[3] = receivedData[0][8 + mesgPtr];
                        buf[4] = receivedData[0][9 + mesgPtr];
                        buf[5] = receivedData[0][10 + mesgPtr];
                        buf[6] = receivedData[0][11 + mesgPtr];
                        buf[7] = receivedData[0][12 + mesgPtr];

                        tachoCanBusData.SetDsrcSerialNumber(buf);

                        //Decode mfg date and sys supplier of DSRC
                        var binData = new byte[2];
                        // Bytes 4 and 5 of the serial number are reused as the manufacturing date,
                        // and byte 7 as the system supplier.
                        binData[0] = buf[4];
                        binData[1] = buf[5];

                        tachoCanBusData.SetManufacturingDate(binData);
                        tachoCanBusData.SetSystemSupplier(buf[7]);

                        break;

                        #endregion
                }
            }

            #endregion
        }
    }
}
