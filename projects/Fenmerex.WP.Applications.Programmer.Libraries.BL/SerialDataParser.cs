/*
 * Copies the fields of one received tachograph packet into a TachoAgnosticSerialData, choosing
 * byte offsets and scaling by the packet's data type. Parse records the type, stops on unknown
 * data, checks for cancellation once, then runs independent if-blocks. A
 * Gmt180TimeDateSpeedOdoData packet matches two of these blocks: the shared NDS/GMT180 block and
 * the GMT180 odometer block. Only the first element of ReceivedData is read.
 */
using System;
using System.Linq;
using System.Threading;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.DataModels;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Common.XCut.SyleliaExceptions;

namespace Fenmerex.WP.Applications.Programmer.Libraries.BL.Models
{
    /// <summary>
    /// This class will parse the received serial data - i.e. the NDS or GMT180 BufferedSerialData
    /// objects - into a TachoAgnosticSerialData object the Archimedes application can use to display data
    /// obtained from either tachograph.
    /// </summary>
    public class SerialDataParser
    {
        /// <summary>
        /// This method will parse the specified received serial data.
        /// </summary>
        /// <param name="recData">The recevied serial data</param>
        /// <param name="tachoSerialData">The ref TachoAgnosticSerialData to be populated</param>
        /// <param name="cancellationToken"></param>
        public static void Parse(ITachoSerialData recData, ref TachoAgnosticSerialData tachoSerialData, CancellationTokenSource cancellationToken)
        {
            // The type is stored even for UnknownData, so the caller can see that the packet was
            // skipped while every other field keeps its previous value.
            tachoSerialData.SerialDataType = recData.DataType;
            if (recData.DataType != EnumSerialDataType.UnknownData)
            {
                // Cancellation is checked only here. Once the byte reads begin, the parse runs to
                // the end regardless of the token.
                if (cancellationToken.IsCancellationRequested) return;
                // Only rawData[0] is indexed below. Each layout expects that packet to be long
                // enough for its highest offset, byte 26 for TimeDateSpeedOdoData.
                var rawData = recData.ReceivedData.ToArray();

                // there are more than one pieces of datatypes to parse from the datapacket
                long completedParsedData;
                if (recData.DataType == EnumSerialDataType.TimeDateSpeedOdoData)
                {
                    // Bytes 2 to 5 are assembled big-endian, most significant byte first. For
                    // example, 00 00 01 00 gives 256.
                    completedParsedData = rawData[0][5] | (rawData[0][4] << 8) | (rawData[0][3] << 16) | (rawData[0][2] << 24);
                    tachoSerialData.SetDateTime(completedParsedData);
                    tachoSerialData.SetWorkingStates(rawData[0][6]);
                    tachoSerialData.SetDriver1State(rawData[0][7]);
                    tachoSerialData.SetDriver2State(rawData[0][8]);
                    tachoSerialData.SetTachoState(rawData[0][9]);
                    completedParsedData = rawData[0][11] | (rawData[0][10] << 8);
                    // Speed is sent in 1/256 units. For example, bytes 0x1A 0x80 give 6784, which
                    // becomes 26.5.
                    tachoSerialData.SetSpeed((double)completedParsedData / 256);
                    completedParsedData = rawData[0][15] | (rawData[0][14] << 8) | (rawData[0][13] << 16) | (rawData[0][12] << 24);
                    // Odometer and trip are both divided by 200. For example, a raw 200000 becomes
                    // 1000.
                    tachoSerialData.SetOdometer((double)completedParsedData / 200);
                    completedParsedData = rawData[0][19] | (rawData[0][18] << 8) | (rawData[0][17] << 16) | (rawData[0][16] << 24);
                    tachoSerialData.SetTrip((double)completedParsedData / 200);
                    completedParsedData = rawData[0][21] | (rawData[0][20] << 8);
                    tachoSerialData.SetKfactor(completedParsedData);
                    completedParsedData = rawData[0][23] | (rawData[0][22] << 8);
                    // Engine speed is in eighths. For example, 0x2E 0xE0 is 12000, which becomes
                    // 1500.
                    tachoSerialData.SetEngineSpeed((double)completedParsedData / 8);
                    completedParsedData = rawData[0][25] | (rawData[0][24] << 8);
                    tachoSerialData.SetSpeedAuthorised((double)completedParsedData / 256);
                    tachoSerialData.SetAdditionalInformation(rawData[0][26]);

                    // byte [1] is the data identifier - used to indicate how to use the remaining bytes that wont contain an updated datetime,odo,speedauth
                    switch (rawData[0][1])
                    {
                        // Byte 1 selects which setter receives the whole packet. Each recognised
                        // identifier is a single bit: 1, 2, 4 or 8.
                        case 1: // VIN
                            tachoSerialData.SetVin(rawData[0]);
                            break;
                        case 2: // DIN
                            tachoSerialData.SetDin1(rawData[0]);
                            break;
                        case 4: // DIN2
                            tachoSerialData.SetDin2(rawData[0]);
                            break;
                        case 8:
                            tachoSerialData.SetVrn(rawData[0]);
                            break;
                        // Any other identifier throws after the fields above have already been
                        // written to tachoSerialData. The offending identifier goes into
                        // SupportingData.
                        default:
                            // unrecognised
                            throw new SyleliaCommunicationException("Serial data not recognised", EnumErrorCode.EcUnknownSerialData, new SyleliaAppExtendedExceptionInfo() { SupportingData = "Data identifier = " + rawData[0][1] });
                    }
                }

                // NDS has its additional data for Time Date Speed and Odo Data
                if (recData.DataType == EnumSerialDataType.NdsTimeDateSpeedData || recData.DataType == EnumSerialDataType.Gmt180TimeDateSpeedOdoData)
                {
                    // In this layout, speed is one unscaled byte, so 60 stays 60.
                    completedParsedData = Convert.ToUInt16(rawData[0][1]);
                    tachoSerialData.SetSpeed(Convert.ToDouble(completedParsedData));
                    tachoSerialData.SetRevs(rawData[0][2]);
                    tachoSerialData.SetDuty(rawData[0][3]);
                    tachoSerialData.SetFlags(rawData[0][4]);
                    // This value is little-endian, unlike the fields above. Byte 5 is low and byte
                    // 6 is high, so 0x34 then 0x12 gives 0x1234.
                    completedParsedData = rawData[0][5] | (rawData[0][6] << 8);
                    tachoSerialData.SetSpeedDilSetting(completedParsedData);
                    tachoSerialData.SetPulsesPerEngineRev(rawData[0][7]);
                    tachoSerialData.SetRevsCalibration(rawData[0][8]);
                    tachoSerialData.SetRevsEvents(rawData[0][9]);
                    tachoSerialData.SetRslDilSwitch(rawData[0][10]);
                    // Only the low three bits of byte 12 are kept, which gives an 11-bit value.
                    // For example, 0xFF and 0xFF give 0x7FF, which is 2047.
                    completedParsedData = rawData[0][11] | ((rawData[0][12] << 8) & 0x700);
                    tachoSerialData.SetRslSpeed(completedParsedData);
                    // The distance counter is one byte in hundredths. For example, 150 becomes
                    // 1.5.
                    tachoSerialData.SetDistanceCounter((double)rawData[0][13] / 100);
                    tachoSerialData.SetScaleType(rawData[0][14]);
                }

                // GMT180 has its additional data for Stopped or Moving Data Rate Serial Message
                if (recData.DataType == EnumSerialDataType.Gmt180DataRateData)
                {
                    // This layout matches the NDS one for bytes 1 to 6 but has no
                    // pulses-per-engine-rev byte. Every later field therefore sits one byte lower.
                    completedParsedData = Convert.ToUInt16(rawData[0][1]);
                    tachoSerialData.SetSpeed(Convert.ToDouble(completedParsedData));
                    tachoSerialData.SetRevs(rawData[0][2]);
                    tachoSerialData.SetDuty(rawData[0][3]);
                    tachoSerialData.SetFlags(rawData[0][4]);
                    completedParsedData = rawData[0][5] | (rawData[0][6] << 8);
                    tachoSerialData.SetSpeedDilSetting(completedParsedData);
                    tachoSerialData.SetRevsCalibration(rawData[0][7]);
                    tachoSerialData.SetRevsEvents(rawData[0][8]);
                    tachoSerialData.SetRslDilSwitch(rawData[0][9]);
                    // The same 11-bit masking applies as in the NDS layout, but here the bytes are
                    // 10 and 11.
                    completedParsedData = rawData[0][10] | ((rawData[0][11] << 8) & 0x700);
                    tachoSerialData.SetRslSpeed(completedParsedData);
                }

                // GMT180 has its additional data for Time Date Speed and Odo Data
                if (recData.DataType == EnumSerialDataType.Gmt180TimeDateSpeedOdoData)
                {
                    // This block runs after the shared NDS/GMT180 block for the same packet. Bytes
                    // 15 to 18 are combined big-endian, and the packed value is handed to
                    // SetBcdOdometer to interpret.
                    completedParsedData = rawData[0][15] << 24;
                    completedParsedData += rawData[0][16] << 16;
                    completedParsedData += rawData[0][17] << 8;
                    completedParsedData += rawData[0][18];
                    tachoSerialData.SetBcdOdometer(completedParsedData);
                    // ToArray passes a new copy of the whole packet, so the setter cannot alter
                    // rawData.
                    tachoSerialData.SetBcdDateTime(rawData[0].ToArray());
                }
            }
        }
    }
}
