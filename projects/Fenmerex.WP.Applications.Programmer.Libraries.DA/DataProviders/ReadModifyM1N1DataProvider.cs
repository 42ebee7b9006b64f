/*
 * Reads and writes the settings of an M1N1 unit over the K-line through the interface board.
 * GetAllReadModifyParameters sends a fixed read request and checks the reply in
 * validateResponseMessage. It then splits the reply into five parameters: a division ratio code
 * and four fixed-width ASCII fields. Every save entry point goes through
 * SaveAllReadModifyParameters, which builds one 23-byte write packet from the division ratio, the
 * workshop station number and a fixed serial string. Both messages start with 0x01 and two header
 * bytes and end with a checksum that makes every byte after the first sum to zero modulo 256.
 */
using System;
using System.Collections.Generic;
using Fenmerex.MkIII.Applications.Programmer.DA.Interfaces.DataProviders;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.DataModels;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataProviders;
using Fenmerex.WP.Common.Services.Libraries.IFBoardComms;
using Fenmerex.WP.Common.Services.Contracts.KLine;
using Fenmerex.WP.Common.Services.Libraries.KLine.Messaging;
using static Fenmerex.WP.Common.XCut.DTO.ReadModify;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Common.XCut.SyleliaExceptions;
using Fenmerex.WP.Resources.Properties;
using System.Globalization;

namespace Fenmerex.WP.Applications.Programmer.Libraries.DA.DataProviders
{
    public class ReadModifyM1N1DataProvider : ReadModifyBaseDataProvider
    {
        /// <summary>
        /// Supplies the station number written on save and the tacho id attached to division ratio
        /// errors.
        /// </summary>
        private readonly ISettingsDataProvider _settingsDataProvider;

        /// <summary>
        /// The value list offers only the self-test entry; any other value is typed text that
        /// calculateDivisionRatio must parse.
        /// </summary>
        private readonly List<ValueListItem> divisionRatioList = new List<ValueListItem>
        {
            new ValueListItem(WPResources.WPSelfTest, true, "")
        };

        /// <summary>
        /// Inclusive start and end indexes into the reply; the division ratio is the single byte at
        /// 4.
        /// </summary>
        private static readonly Tuple<int, int> BYTERANGE_DIVISIONRATIO = new Tuple<int, int>(4, 4);

        /// <summary>
        /// Each text field spans 16 bytes, so a reply must reach index 68 or Array.Copy in
        /// convertDataToAscii throws.
        /// </summary>
        private static readonly Tuple<int, int> BYTERANGE_PROGDEVICEID = new Tuple<int, int>(5, 20);

        private static readonly Tuple<int, int> BYTERANGE_PCBSERIALNO = new Tuple<int, int>(21, 36);

        private static readonly Tuple<int, int> BYTERANGE_M1N1SERIALNO = new Tuple<int, int>(37, 52);

        private static readonly Tuple<int, int> BYTERANGE_PROGRAMID = new Tuple<int, int>(53, 68);

        /// <summary>
        /// Written at packet indexes 16 to 21, just before the checksum.
        /// </summary>
        private const string SERIAL_NUMBER = "SNTEST";

        /// <summary>
        /// The reply must carry 0x55 and 0xF0 in the same positions, each the bitwise complement of
        /// these bytes.
        /// </summary>
        private const byte M1N1_TX_HEADER1 = 0xAA;
        private const byte M1N1_TX_HEADER2 = 0x0F;

        // m1n1_ratio_ranges is a list of numbers where each number represents the upper boundary
        // of the m1n1 pulse range
        // 0 = Self Test, 1 = up to 7999, 2 = up to 15999...
        private readonly List<int> m1n1_ratio_ranges = new List<int>
        {
            0000, 7999, 15999, 31999, 47999, 63999, 79999, 95999,
            111999, 127999, 143999, 159999, 175999, 191999, 207999, 223999
        };

        public ReadModifyM1N1DataProvider(IInterfaceComms interfaceComms, ISettingsDataProvider settingsDataProvider)
            : base(interfaceComms, settingsDataProvider.CurrentTacograph)
        {
            _settingsDataProvider = settingsDataProvider;
            CommsState = new ReadModifyComms();
        }

        public override List<Common.XCut.DTO.ReadModify> GetAllReadModifyParameters()
        {
            var readModifyParameters = new List<Common.XCut.DTO.ReadModify>();
            // Read request: 0x01, the two header bytes, command bytes 0x01 and 0x04, then the
            // checksum.
            byte[] rd_mod_req = new byte[6];
            rd_mod_req[0] = 0x01;
            rd_mod_req[1] = M1N1_TX_HEADER1;
            rd_mod_req[2] = M1N1_TX_HEADER2;
            rd_mod_req[3] = 0x01;
            rd_mod_req[4] = 0x04;
            int chksum = 0;

            for (int i = 1; i <= 4; i++)
                chksum += rd_mod_req[i];

            // Two's complement of the sum of bytes 1 to 4, so those bytes plus the checksum total
            // 0 mod 256. For example, 0xAA+0x0F+0x01+0x04 = 0xBE gives 0x42. Byte 0 is left out.
            chksum = ~chksum + 1;
            rd_mod_req[5] = (byte)chksum;

            // Transmit the command and wait
            InterfaceComms.ReceivedMessageType = MessageTypes.Empty;
            // The message type is cleared before sending and again before waiting, so the
            // NoConnection check below reflects this exchange rather than an earlier one.
            InterfaceComms.Wait(50);
            InterfaceComms.SendMessage(MessageTypes.Kline, rd_mod_req.Length, rd_mod_req);

            // Wait for a response
            InterfaceComms.ReceivedMessageType = MessageTypes.Empty;
            InterfaceComms.WaitForResponse(MessageTypes.Kline, 8000, null, false);

            // Process the response
            if (InterfaceComms.TimeoutState)
            {
                // A timeout and a lost connection raise different error codes so that callers can
                // tell them apart.
                throw new SyleliaCommunicationException("Communications error whilst attempting to read M1N1 data", EnumErrorCode.TEST_FAILURE,
                    new SyleliaAppExtendedExceptionInfo());
            }
            else if (InterfaceComms.ReceivedMessageType == MessageTypes.NoConnection)
            {
                throw new SyleliaCommunicationException("Communications error whilst attempting to read M1N1 data",
                    EnumErrorCode.PROGRAMMING_NOT_READY, new SyleliaAppExtendedExceptionInfo());
            }
            else
            {
                // The five parameters are added in a fixed order: division ratio, device id, PCB
                // serial, M1N1 serial, program id.
                byte[] receivedData = InterfaceComms.ReceivedData;

                // Throws on a short reply, a bad header or a negative response before any field is
                // parsed.
                this.validateResponseMessage(receivedData);

                // Parse the response
                Common.XCut.DTO.ReadModify divisionRatio = getDivisionRatio(receivedData);
                if (divisionRatio != null)
                    readModifyParameters.Add(divisionRatio);

                Common.XCut.DTO.ReadModify programmingDeviceIdentification =
                    getProgrammingDeviceIdentification(receivedData);
                if (programmingDeviceIdentification != null)
                    readModifyParameters.Add(programmingDeviceIdentification);

                Common.XCut.DTO.ReadModify pcbSerialNumber = getPCBSerialNumber(receivedData);
                if (pcbSerialNumber != null)
                    readModifyParameters.Add(pcbSerialNumber);

                Common.XCut.DTO.ReadModify m1n1UnitSerialNumber = getM1N1UnitSerialNumber(receivedData);
                if(m1n1UnitSerialNumber != null)
                    readModifyParameters.Add(m1n1UnitSerialNumber);

                Common.XCut.DTO.ReadModify programID = getProgramID(receivedData);
                if (programID != null)
                    readModifyParameters.Add(programID);

                return readModifyParameters;
            }
        }

        public override bool SaveAllReadModifyParameters(List<Common.XCut.DTO.ReadModify> readModifyParams)
        {
            var result = false;

            // Pre-filling with ASCII '0' makes any part of the station-number field that the
            // station number does not cover read as '0' characters.
            byte[] TestPacket = new byte[23];

            for (int i = 0; i < TestPacket.Length; i++)
            {
                TestPacket[i] = (byte)'0';
            }
            // Write packet layout: 0x01, the headers, command 0x12, modification request 0x01, the
            // ratio code at 5, the station number from 6, the serial from 16 and the checksum at
            // 22.
            TestPacket[0] = 0x01;
            TestPacket[1] = M1N1_TX_HEADER1;
            TestPacket[2] = M1N1_TX_HEADER2;
            TestPacket[3] = 0x12; // ID - M1/N1 Message Set, Write Command = 0x12
            TestPacket[4] = 0x01; // Modification Request = 0x01
            Common.XCut.DTO.ReadModify divRatio = Common.XCut.DTO.ReadModify.Utility.ExtractParameter(readModifyParams, ReadModifyParameterType.DivisionRatio);
            // The ratio is sent as a descriptor code, not a pulse count; "/8" becomes 5.
            TestPacket[5] = calculateDivisionRatio(divRatio.Value.ToString(CultureInfo.InvariantCulture));
            // Characters past the tenth run into the serial area, which is written afterwards and
            // overwrites indexes 16 to 21. Each char is cast to a byte, keeping its low 8 bits.
            string stationNo = _settingsDataProvider.WorkshopSettings.StationNumber;
            for (int i = 0; i < stationNo.Length; i++)
                TestPacket[i + 6] = (byte)stationNo[i];
            for (int i = 0; i < SERIAL_NUMBER.Length; i++)
                TestPacket[i + 16] = (byte)SERIAL_NUMBER[i];

            // CHECKSUM
            int chksum = 0;
            // Same two's-complement checksum as the read request, taken over bytes 1 to 21.
            for (int j = 1; j < 22; j++)
                chksum += TestPacket[j];

            chksum = ~chksum + 1;
            TestPacket[22] = (byte)(chksum);

            // Transmit the command and wait
            InterfaceComms.ReceivedMessageType = MessageTypes.Empty;
            InterfaceComms.Wait(50);
            InterfaceComms.SendMessage(MessageTypes.Kline, TestPacket.Length, TestPacket);

            // Wait for a response
            InterfaceComms.ReceivedMessageType = MessageTypes.Empty;
            InterfaceComms.WaitForResponse(MessageTypes.Kline, 10000, null, false);

            // Process the response

            if (InterfaceComms.TimeoutState)
            {
                // Unlike the read path, a timeout here reports READ_FAILURE.
                throw new SyleliaCommunicationException("Communications error whilst attempting to save M1N1 data", EnumErrorCode.READ_FAILURE,
                    new SyleliaAppExtendedExceptionInfo());
            }

            else if (InterfaceComms.ReceivedMessageType == MessageTypes.NoConnection)
            {
                throw new SyleliaCommunicationException("Communications error whilst attempting to save M1N1 data",
                    EnumErrorCode.PROGRAMMING_NOT_READY, new SyleliaAppExtendedExceptionInfo());
            }
            else
            {
                validateResponseMessage(InterfaceComms.ReceivedData);
                // The method either returns true or throws; it never returns false.
                result = true;
            }

            return result;

        }

        public override EnumReadModifyDataProviderSaveSingleParameterResult SaveSingleReadModifyParameter(List<Common.XCut.DTO.ReadModify> readModifyParams,
            ReadModifyParameterType type)
        {
            // The type does not narrow the write, so the full packet is always sent. Because the
            // save throws rather than returning false, failures reach callers as exceptions rather
            // than SaveFailed.
            return SaveAllReadModifyParameters(readModifyParams)
                ? EnumReadModifyDataProviderSaveSingleParameterResult.SaveSucceeded
                : EnumReadModifyDataProviderSaveSingleParameterResult.SaveFailed;
        }

        public override bool SaveReadModifyParams(List<Common.XCut.DTO.ReadModify> readModifyParams)
        {
            return SaveAllReadModifyParameters(readModifyParams);
        }

        private Common.XCut.DTO.ReadModify getDivisionRatio(byte[] receivedData)
        {
            string pulseRange;
            // Descriptor 0 means self test, and 1 and 2 show as "/1" and "/2". Higher codes show
            // as (d - 1) * 2, so 3 gives "/4" and 5 gives "/8".
            var divisionRatioDecriptor = receivedData[BYTERANGE_DIVISIONRATIO.Item1];
            if (divisionRatioDecriptor == 0)
            {
                pulseRange = WPResources.WPSelfTest;
            }
            else if (divisionRatioDecriptor > 0 && divisionRatioDecriptor <= 2)
            {
                pulseRange = string.Format("/{0}", divisionRatioDecriptor);
            }
            else
            {
                pulseRange = string.Format("/{0}", (divisionRatioDecriptor - 1) * 2);
            }

            var readModifyParameter = new Common.XCut.DTO.ReadModify(ReadModifyParameterType.DivisionRatio, WPResources.DivisionRatio, pulseRange, divisionRatioList, true);

            // Every value-list item is enabled so that self test can be picked again after a
            // divisor has been read.
            readModifyParameter.EnableValueListReselection = true;
            foreach (var item in readModifyParameter.ValueList)
                item.Enabled = true;

            return readModifyParameter;
        }

        private Common.XCut.DTO.ReadModify getProgrammingDeviceIdentification(byte[] receivedData)
        {
            var progDeviceID = convertDataToAscii(receivedData, BYTERANGE_PROGDEVICEID);
            return new Common.XCut.DTO.ReadModify(ReadModifyParameterType.ProgDeviceID, WPResources.ProgDeviceID, progDeviceID);
        }

        private Common.XCut.DTO.ReadModify getPCBSerialNumber(byte[] receivedData)
        {
            var serialNo = convertDataToAscii(receivedData, BYTERANGE_PCBSERIALNO);
            return new Common.XCut.DTO.ReadModify(ReadModifyParameterType.PCBSerialNo, WPResources.PCBSerialNo, serialNo);
        }

        private Common.XCut.DTO.ReadModify getM1N1UnitSerialNumber(byte[] receivedData)
        {
            var m1n1Sno = convertDataToAscii(receivedData, BYTERANGE_M1N1SERIALNO);
            return new Common.XCut.DTO.ReadModify(ReadModifyParameterType.M1N1Serial, WPResources.M1N1SerialNo, m1n1Sno);
        }

        private Common.XCut.DTO.ReadModify getProgramID(byte[] receivedData)
        {
            var programId = convertDataToAscii(receivedData, BYTERANGE_PROGRAMID);
            return new Common.XCut.DTO.ReadModify(ReadModifyParameterType.ProgramID, WPResources.ProgramIDNo, programId);
        }

        private string convertDataToAscii(byte[] sourceData, Tuple<int, int> ArrayIndexes)
        {
            // Calculate data array size
            var dataSize = ArrayIndexes.Item2 - ArrayIndexes.Item1 + 1;
            // The range is inclusive, so indexes 5 to 20 give 16 bytes.
            var readbuf = new byte[dataSize];
            // Extract data field from received data
            Array.Copy(sourceData, ArrayIndexes.Item1, readbuf, 0, dataSize);

            var outputBuffer = string.Empty;
            // Convert data to ASCII
            foreach (var testChar in readbuf)
            {

                // Convert.ToChar maps each byte to the char with the same code, so bytes above
                // 0x7F become Latin-1 characters instead of failing.
                outputBuffer += Convert.ToChar(testChar);
            }

            // Spaces are trimmed before NULs, so "AB \0\0" becomes "AB " with its space kept.
            return outputBuffer.TrimEnd(' ').TrimEnd('\0');
        }

        private byte calculateDivisionRatio(string wFactor)
        {
            byte result = 0;

            // Empty text and the self-test label both give code 0.
            if (!wFactor.Equals(String.Empty) && !wFactor.Equals(WPResources.WPSelfTest))
            {
                // For "/n", n/2+1 inverts the read formula: "/8" gives 5. An odd "/5" gives 3,
                // which reads back as "/4".
                int pulses;
                // Divisor text as shown after a read ("/n") maps back to its descriptor code.
                if (wFactor.StartsWith("/", StringComparison.Ordinal) && int.TryParse(wFactor.Substring(1), out pulses) && pulses > 0)
                    result = (byte)(pulses <= 2 ? pulses : pulses / 2 + 1);
                else if (int.TryParse(wFactor, out pulses))
                {
                    // A plain number is a pulse count matched to the first range boundary from
                    // index 1 that it does not exceed. So 0 to 7999 give 1, 8000 gives 2 and
                    // 223999 gives 15.
                    if (pulses >= 0)
                    {
                        for (byte i = 1; i < m1n1_ratio_ranges.Count; i++)
                        {
                            if (pulses <= m1n1_ratio_ranges[i])
                            {
                                result = i;
                                break;
                            }
                        }
                    }
                }

                // Anything still at 0 is rejected: a count above 223999, a negative count, "/0",
                // or text that does not parse.
                if (result == 0)
                {
                    throw new SyleliaException(
                        "Invalid division ratio", EnumErrorCode.ERROR_253, new SyleliaAppExtendedExceptionInfo
                        {
                            TachoType = _settingsDataProvider.CurrentTacographTachoId,
                            SupportingData = "wFactor = " + wFactor
                        });
                }
            }

            return result;
        }

        private void validateResponseMessage(byte[] receivedMessage)
        {
            var errorMessage = String.Empty;
            // A null reply or one shorter than six bytes fails before any byte is read.
            if (receivedMessage == null || receivedMessage.Length < 6)
                errorMessage = "Invalid response";

            if (errorMessage == String.Empty)
            {
                for (int i = 0; i < receivedMessage.Length; i++)
                {
                    // Only bytes 0, 1 and 3 are checked; byte 2 and the checksum are not.
                    if (errorMessage != String.Empty || i > 3)
                        break;
                    switch (i)
                    {
                        case 0:             // header 0
                        case 1:             // header 1
                            if (!receivedMessage[i].Equals(i == 0 ? (byte)0x55 : (byte)0xF0))
                                errorMessage = "Invalid header";
                            break;
                        case 3:             // Response == NACK?
                            // A 0x7F at byte 3 marks a negative response.
                            if (receivedMessage[i].Equals(0x7f))
                                errorMessage = "Negative response";
                            break;
                    }
                }
            }

            if (errorMessage != String.Empty)
            {
                // Every failure uses ERROR_253 and differs only in the message text.
                throw new SyleliaCommunicationException("Error message  = " + errorMessage, EnumErrorCode.ERROR_253, new SyleliaAppExtendedExceptionInfo());
            }
        }
    }
}
