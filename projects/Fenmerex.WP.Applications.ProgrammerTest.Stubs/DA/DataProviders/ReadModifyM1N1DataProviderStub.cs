/*
 * A test stub that reads and writes M1N1 device parameters over the K-line link held by the base
 * class. GetAllReadModifyParameters sends a 6-byte read request, checks the reply header and then
 * cuts fixed byte ranges of the reply into ReadModify items. SaveAllReadModifyParameters builds a
 * 23-byte write frame from the division ratio, the workshop station number and a fixed serial
 * string. The single-parameter and list save paths both call it, so every save writes the whole
 * frame. Timeouts, error replies and bad headers end in a SyleliaCommunicationException.
 */
using System;
using System.Collections.Generic;
using Fenmerex.WP.Common.Services.Libraries.IFBoardComms;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Common.XCut.SyleliaExceptions;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.DataModels;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataProviders;
using Fenmerex.WP.Common.XCut.DTO;
using Fenmerex.WP.Resources.Properties;
using Fenmerex.MkIII.Applications.Programmer.DA.Interfaces.DataProviders;


namespace Fenmerex.WP.Applications.ProgrammerTest.Stubs.DA.DataProviders
{
    public class ReadModifyM1N1DataProviderStub : ReadModifyBaseDataProviderStub
    {
        /// <summary>
        /// Inclusive start and end indexes into the reply. The division ratio is the single byte at
        /// index 4, and each text field below spans 16 bytes (for example 5..20).
        /// </summary>
        private static readonly Tuple<int, int> BYTERANGE_DIVISIONRATIO = new Tuple<int, int>(4, 4);
        private static readonly Tuple<int, int> BYTERANGE_PROGDEVICEID = new Tuple<int, int>(5, 20);
        private static readonly Tuple<int, int> BYTERANGE_PCBSERIALNO = new Tuple<int, int>(21, 36);
        private static readonly Tuple<int, int> BYTERANGE_M1N1SERIALNO = new Tuple<int, int>(37, 52);
        private static readonly Tuple<int, int> BYTERANGE_PROGRAMID = new Tuple<int, int>(53, 68);

        

        /// <summary>
        /// Written into bytes 16 to 21 of the save frame, after the station number.
        /// </summary>
        private const string SERIAL_NUMBER = "SNTEST";
        private const byte M1N1_TX_HEADER1 = 0xAA;
        private const byte M1N1_TX_HEADER2 = 0x0F;

        /// <summary>
        /// The only choice offered in the division ratio value list.
        /// </summary>
        private readonly List<ReadModify.ValueListItem> divisionRatioList = new List<ReadModify.ValueListItem>
            {
                new ReadModify.ValueListItem(Resources.Properties.WPResources.WPSelfTest, true, "") 
            };

        /// <summary>
        /// Upper bounds for a plain numeric ratio in calculateDivisionRatio. Entry 0 is never
        /// compared because the search starts at index 1, so 20000 passes 7999 and 15999 and stops
        /// at 31999, giving byte 3. Values above 223999 match nothing and raise an exception.
        /// </summary>
        private readonly List<int> m1n1_ratio_ranges = new List<int>()
        {
            0,7999,15999,31999,47999,63999,79999,95999,
            111999,127999,143999,159999,175999,191999,
            207999,223999
        };


        private readonly ISettingsDataProvider _settingsDataProvider;


        /// <summary>
        /// The settings provider supplies the tacograph to the base class now and the station
        /// number later, at save time.
        /// </summary>
        public ReadModifyM1N1DataProviderStub(IInterfaceComms interfaceComms, ISettingsDataProvider settingsDataProvider)
            : base(interfaceComms, settingsDataProvider.CurrentTacograph)
        {
            _settingsDataProvider = settingsDataProvider;
            CommsState = new ReadModifyComms();
        }

        public override List<ReadModify> GetAllReadModifyParameters()
        {

            List<ReadModify> parameters = new List<ReadModify>();

            // construct request
            byte[] txMessage = { 1, M1N1_TX_HEADER1, M1N1_TX_HEADER2, 1, 4,0 };

            // Bytes 1 to 4 are summed and the result negated, so bytes 1 to 5 add up to zero
            // modulo 256. Here 0xAA+0x0F+1+4 = 190, and the checksum byte becomes 66. Byte 0 is
            // left out.
            int checksum = 0;
            for (int index = 1; index <= 4; index++) checksum += txMessage[index];
            checksum = ~checksum + 1;
            txMessage[5] = (byte)checksum;


            // Send request
            InterfaceComms.ReceivedMessageType = MessageTypes.NONE;
            InterfaceComms.Wait(50);
            InterfaceComms.SendMessage(MessageTypes.KLINE_DATA, txMessage.Length, txMessage);
            // The type is cleared again after sending, so the check below reflects only what
            // arrives during the wait.
            InterfaceComms.ReceivedMessageType = MessageTypes.NONE;
            InterfaceComms.WaitForResponse(MessageTypes.KLINE_DATA, 8000);


            if (InterfaceComms.TimeoutState || InterfaceComms.ReceivedMessageType == MessageTypes.ERROR)
                throw new SyleliaCommunicationException("Communications error whilst attempting to read M1N1 data", EnumErrorCode.MESSAGE_STUB_TIMEOUT_1);
            

            // The field parsers read up to index 68, so the reply needs at least 69 bytes.
            // Validation only requires 6, and a shorter reply makes Array.Copy throw.
            byte[] receivedData = InterfaceComms.ReceivedData;

            // Check header as valid response.
            validateResponseMessage(receivedData);


            // division ratio
            ReadModify divisionRatio = getDivisionRatio(receivedData);
            // Each getter shown always builds a ReadModify, so these null checks always add the
            // item. The list order is ratio, device ID, PCB serial, unit serial, program ID.
            if (divisionRatio != null) parameters.Add(divisionRatio);

            // M1N1 programming device identification
            ReadModify programmingDeviceIdentification = getProgrammingDeviceIdentification(receivedData);
            if (programmingDeviceIdentification != null) parameters.Add(programmingDeviceIdentification);

            // M1N1 PCB serial number
            ReadModify pcbSerialNumber = getPCBSerialNumber(receivedData);
            if (pcbSerialNumber != null) parameters.Add(pcbSerialNumber);

            // M1N1 unit serial number
            ReadModify m1N1UnitSerialNumber = getM1N1UnitSerialNumber(receivedData);
            if (m1N1UnitSerialNumber != null) parameters.Add(m1N1UnitSerialNumber);

            // M1N1 ProgramID number
            ReadModify programIDNumber = getProgramID(receivedData);
            if (programIDNumber != null) parameters.Add(programIDNumber);

            return parameters;

        }

        public override bool SaveAllReadModifyParameters(List<ReadModify> readModifyParams)
        {
            bool retVal;

            // Every byte starts as 0x30, the ASCII character '0', so unused positions in the
            // station and serial fields are sent as '0'.
            byte[] txMessage = new byte[23];
            for (int index = 0; index < txMessage.Length; index++)
            {
                txMessage[index] = 0x30;
            }

            // Layout: service, two headers, service 0x12, sub-service 0x01, ratio at 5, station
            // number from 6, serial from 16, checksum at 22.
            txMessage[0] = 0x01;                // service
            txMessage[1] = M1N1_TX_HEADER1;     // TX header 1
            txMessage[2] = M1N1_TX_HEADER2;     // TX header 2
            txMessage[3] = 0x12;                // service
            txMessage[4] = 0x01;                // sub service


            ReadModify divisionratio = ReadModify.Utility.ExtractParameter(readModifyParams, ReadModifyParameterType.DIVISIONRATIO);
            txMessage[5] = calculateDivisionRatio(divisionratio.Value.ToString(System.Globalization.CultureInfo.InvariantCulture));

            //Programming device identification
            string stationNumber = _settingsDataProvider.WorkshopSettings.StationNumber;
            // Each char is cast to a byte, keeping only its low 8 bits. A station number longer
            // than 10 characters runs into the serial area, which the next loop then overwrites.
            // One of 18 or more characters goes past index 22 and throws.
            for (int index = 0; index < stationNumber.Length; index++) txMessage[index + 6] = (byte)stationNumber[index];
            
            //M1N1 unit serial number
            for (int index = 0; index < SERIAL_NUMBER.Length; index++) txMessage[index + 16] = (byte)SERIAL_NUMBER[index];

            //calculate checksum
            int checkSum = 0;
            // Covers bytes 1 to 21, leaving out byte 0 and the checksum slot itself, the same rule
            // as the read request.
            for (int index = 1; index < 22; index++) checkSum += txMessage[index];
            checkSum = ~checkSum + 1;
            txMessage[22] = (byte)checkSum; //checksum


            // Send request
            InterfaceComms.ReceivedMessageType = MessageTypes.NONE;
            InterfaceComms.Wait(50);
            InterfaceComms.SendMessage(MessageTypes.KLINE_DATA, txMessage.Length, txMessage);
            InterfaceComms.ReceivedMessageType = MessageTypes.NONE;
            // The write is given a longer wait than the read.
            InterfaceComms.WaitForResponse(MessageTypes.KLINE_DATA, 10000);


            if (InterfaceComms.TimeoutState || InterfaceComms.ReceivedMessageType == MessageTypes.ERROR)
                throw new SyleliaCommunicationException("Communications error whilst attempting to save M1N1 data", EnumErrorCode.MESSAGE_STUB_TIMEOUT_8);
           
            // Only the header and the negative-response marker are checked, and no payload is read
            // back.
            validateResponseMessage(InterfaceComms.ReceivedData);
            
            
            // Failure surfaces only as an exception, so this method returns true whenever it
            // returns.
            retVal = true;
            
            return retVal;
        }

        public override EnumReadModifyDataProviderSaveSingleParameterResult SaveSingleReadModifyParameter(List<ReadModify> readModifyParams, ReadModifyParameterType type)
        {
            // The type argument is ignored and every parameter is written. Since the save returns
            // true or throws, FAILURE_OPERATION is not reached here.
            return this.SaveAllReadModifyParameters(readModifyParams) ? EnumReadModifyDataProviderSaveSingleParameterResult.SUCCESS : EnumReadModifyDataProviderSaveSingleParameterResult.FAILURE_OPERATION; 
        }

        public override bool SaveReadModifyParams(List<ReadModify> readModifyParams)
        {
            return SaveAllReadModifyParameters(readModifyParams);
        }


        /// <summary>
        /// Turns the raw byte into display text. 0 becomes the self-test text, 1 and 2 become "/1"
        /// and "/2", and higher values become "/" plus (value-1)*2. For example, 5 gives "/8", and
        /// 255 gives "/508".
        /// </summary>
        private ReadModify getDivisionRatio(byte[] receivedData)
        {
            string divisionratio;
            short divisionRatioValue = receivedData[BYTERANGE_DIVISIONRATIO.Item1];
            if (divisionRatioValue == 0)
            {
                divisionratio = Resources.Properties.WPResources.WPSelfTest;
            }
            else if (divisionRatioValue > 0 && divisionRatioValue <= 2)
            {
                divisionratio = string.Format("/{0}", divisionRatioValue);
            }
            else
            {
                divisionratio = string.Format("/{0}", (divisionRatioValue - 1) * 2);
            }

            ReadModify retVal =
                new ReadModify(ReadModifyParameterType.DIVISIONRATIO, Resources.Properties.WPResources.DivisionRatio, divisionratio, divisionRatioList, true)
                    {
                        EnableValueListReselection = true
                    };

            // All value list entries are enabled so the user can pick the self-test choice again.
            foreach (var itm in retVal.ValueList) itm.Enabled = true;

            return retVal;
        }

        private ReadModify getProgrammingDeviceIdentification(byte[] receivedData)
        {
            string progDeviceID = convertDataToAscii(receivedData, BYTERANGE_PROGDEVICEID);
            return new ReadModify(ReadModifyParameterType.PROGDEVICEID, Resources.Properties.WPResources.ProgDeviceID, progDeviceID);
        }

        private ReadModify getPCBSerialNumber(byte[] receivedData)
        {
            string pcbSerialNumber = convertDataToAscii(receivedData, BYTERANGE_PCBSERIALNO);
            return new ReadModify(ReadModifyParameterType.PCBSERIALNO, Resources.Properties.WPResources.PCBSerialNo, pcbSerialNumber);
        }

        private ReadModify getM1N1UnitSerialNumber(byte[] receivedData)
        {
            string m1N1UnitSerialNumber = convertDataToAscii(receivedData, BYTERANGE_M1N1SERIALNO);
            return new ReadModify(ReadModifyParameterType.M1N1SERIALNO, Resources.Properties.WPResources.M1N1SerialNo, m1N1UnitSerialNumber);
        }

        private ReadModify getProgramID(byte[] receivedData)
        {
            string programIDNumber = convertDataToAscii(receivedData, BYTERANGE_PROGRAMID);
            return new ReadModify(ReadModifyParameterType.PROGRAMIDNO, Resources.Properties.WPResources.ProgramIDNo, programIDNumber);
        }

        /// <summary>
        /// Copies the inclusive range, maps each byte to the char with the same code, then trims
        /// trailing spaces and after that trailing NULs. Because of that order, "AB  \0\0" becomes
        /// "AB  ".
        /// </summary>
        private string convertDataToAscii(byte[] sourceData, Tuple<int, int> ArrayIndexes)
        {
            // convert property byte data into ascii string
            int ascArrayLength = ArrayIndexes.Item2 - ArrayIndexes.Item1 + 1;
            byte[] ascByteArray = new byte[ascArrayLength];
            System.Array.Copy(sourceData, ArrayIndexes.Item1, ascByteArray, 0, ascArrayLength);

            string retVal = string.Empty;
            foreach (byte b in ascByteArray)
            {
                short value = b;
                retVal += Convert.ToChar(value);
            }

            return retVal.TrimEnd(' ').TrimEnd('\0');
        }


        /// <summary>
        /// The inverse of getDivisionRatio. Empty text or the self-test text gives 0 without error.
        /// "/1" and "/2" give 1 and 2, and an even "/N" gives N/2+1, so "/8" gives 5, which
        /// displays as "/8" again. An odd N above 2, a bare number above 223999, or unparsable text
        /// leaves 0 and throws.
        /// </summary>
        private byte calculateDivisionRatio(string wFactor)
        {
            byte divisionratio = 0x00;
            if (!wFactor.Equals("") && !wFactor.Equals(Resources.Properties.WPResources.WPSelfTest))
            {
                int wValue;
                if (wFactor.StartsWith("/", StringComparison.Ordinal))
                {
                    // Displayed ratio "/N" maps back to the raw byte shown by getDivisionRatio.
                    int ratio;
                    if (int.TryParse(wFactor.Substring(1), out ratio) && ratio > 0)
                    {
                        if (ratio <= 2) divisionratio = (byte)ratio;
                        else if (ratio % 2 == 0 && ratio / 2 + 1 <= byte.MaxValue) divisionratio = (byte)(ratio / 2 + 1);
                    }
                }
                else if (int.TryParse(wFactor, out wValue))
                {
                    if (wValue >= 0)
                    {
                        // The loop counter is a byte. The list has 16 entries, so the counter
                        // cannot overflow.
                        for (byte index = 1; index < m1n1_ratio_ranges.Count; index++)
                        {
                            if (wValue <= m1n1_ratio_ranges[index])
                            {
                                divisionratio = index;
                                break;
                            }
                        }
                    }
                }

                if (divisionratio == 0) throw new SyleliaException("Invalid division ratio", EnumErrorCode.INTERFACE_PARAM_INVALID_DIVISION);
            }

            return divisionratio;            
        }

        private void validateResponseMessage(byte[] receivedMessage)
        {
            // An empty message string means the reply has passed so far.
            string ERR_MSG = "";

            // A null or shorter than 6-byte reply fails before any byte is read.
            if (receivedMessage == null || receivedMessage.Length < 6) ERR_MSG = "Invalid response";


            if (ERR_MSG == "")
            {
                for (int index = 0; index < receivedMessage.Length; index++)
                {
                    // The loop stops at the first error or after index 3, so only bytes 0, 1 and 3
                    // are examined. Byte 2 is never checked.
                    if (ERR_MSG != "" || index > 3) break;

                    switch (index)
                    {
                        case 0:
                        case 1:
                            // Byte 0 must be 0x55 and byte 1 must be 0xF0.
                            if (!receivedMessage[index].Equals(index == 0 ? (byte)0x55 : (byte)0xF0)) ERR_MSG = "Invalid header";
                            break;
                        case 3:
                            //NRC
                            if (receivedMessage[index].Equals((byte)0x7F)) ERR_MSG = "Negative response";
                            break;
                    }
                }
            }

            // Every failure here, including header errors on a save, is reported with the same
            // error code.
            if (ERR_MSG != "") throw new SyleliaCommunicationException(ERR_MSG, EnumErrorCode.INTERFACE_PARAM_INVALID_DIVISION);
        }

    }
}
