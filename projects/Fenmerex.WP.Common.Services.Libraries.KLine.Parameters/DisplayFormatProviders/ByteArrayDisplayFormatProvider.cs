/*
 * Turns the raw byte buffer read for a tachograph parameter into display text. Format chooses a
 * routine by the RDI in the config. A few RDIs get dedicated layouts: single bytes, optionally
 * scaled; names from a value list; activity names followed by a date; or fifteen 16-bit values.
 * Every other RDI falls through to a plain list of byte values. The value-list mapper is rebuilt
 * from the tachograph model on each call and handed to the routines that need names.
 */
using System;
using System.Diagnostics;
using System.Linq;
using Fenmerex.WP.Common.Services.Libraries.KLine.Parameters.Additional.CompoundParameters;
using Fenmerex.WP.Common.Services.Libraries.DateTimeConversion;
using Fenmerex.WP.Common.Services.Libraries.KLine.Parameters.WriteFormatProviders;
using Fenmerex.WP.Common.Services.Contracts.KLine.Parameters.Enums;
using static Fenmerex.WP.Common.Services.Contracts.KLine.Parameters.Enums.FormatConfigEnums;
using Fenmerex.WP.Common.Services.Contracts.KLine.Parameters.DataModels;
using Kline.Parameters.Additional.ValueLists;
using Fenmerex.WP.Resources.Properties;

namespace Fenmerex.WP.Common.Services.Libraries.KLine.Parameters.DisplayFormatProviders
{
    public class ByteArrayDisplayFormatProvider
    {
        /// <summary>
        /// Overwritten on every Format call; only the two value-list routines use it, and they
        /// receive it as an argument.
        /// </summary>
        private ParameterMappings paramSetValueListMapper;

        /// <summary>
        /// Display format byte array buffer as string and apply short name if defined
        /// </summary>
        /// <param name="readResult">Received value</param>
        /// <param name="config">Config Data required for each parameter according to SWS4027. SWS4087 and SWS4075 </param>
        /// <returns>Displayable string</returns>
        public string Format(byte[] readResult, IFormatConfig config)
        {
            Trace.WriteLine("[ENTERING ByteArrayDisplayFormatProvider.Format()] RDI=" + config.Rdi);

            // Built before the switch, so a mapper is created for every RDI, including those whose
            // routine never looks up a name.
            paramSetValueListMapper = new Kline.Parameters.Additional.ValueLists.ParameterMappings(config.TachoId, "0", 0); 

            System.Diagnostics.Debug.WriteLine(string.Format("RDI is: {0}", config.Rdi));

            // Only the fallback CSV routine honours FormatVariation; the dedicated branches ignore
            // it and read fixed byte positions, so their buffers must be long enough for the
            // highest index they read.
            switch (config.Rdi)
            {
                case 165:
                    return DisplayFormatRevBandLimit(readResult, config);
                case 65047:
                    return DisplayFormatActivityAtIgnitionOnOff(readResult, paramSetValueListMapper);
                case 64782:
                    return DisplayFormat1381DimParameters(readResult, config);
                case 64818:
                    return DisplayFormatVURangesEngineSpeedData(readResult);
                case 64817:
                    return DisplayFormatWarningExpiryDate(readResult, config);
                case 65045:
                    return DisplayFormat1381DimmMode(readResult, config, paramSetValueListMapper);
                case 64907:
                    return DisplayFormatGeolationModeParameter(readResult);
                default:
                    return DisplayFormatByteArrayToCsv(readResult, config);
            }
        }

        /// <summary>
        /// Only byte 7 decides the mode, so the buffer needs at least 8 bytes; any value other than
        /// the three recognised codes yields an empty string instead of an error.
        /// </summary>
        private string DisplayFormatGeolationModeParameter(byte[] readResult)
        {
            string geolocation = string.Empty;

            switch (readResult[7])
            {
                case 0x58:
                    geolocation = Fenmerex.WP.Resources.Properties.WPResources.GeolocCanModeBasic;
                    break;

                case 0x2C:
                    geolocation = Fenmerex.WP.Resources.Properties.WPResources.GeolocCanModeGeneric;
                    break;

                case 0x3C:
                    geolocation = Fenmerex.WP.Resources.Properties.WPResources.GeolocCanModeIntense;
                    break;

                default:
                    geolocation = "";
                    break;
            }

            return geolocation;
        }

        /// <summary>
        /// One value list (RDI 65045) names two parameters held in the same buffer: parameter 0x5F
        /// reads byte 0 and 0x62 reads byte 1. Any other ParameterId returns an empty string.
        /// </summary>
        private string DisplayFormat1381DimmMode(byte[] readResult, IFormatConfig config, ParameterMappings paramSetValueListMapper)
        {
            string result = string.Empty;
            ParameterValueListMap dimModeValueList = paramSetValueListMapper.GetParamValueListMap(65045);

            switch (config.ParameterId)
            {
                case 0x5F:
                    result = dimModeValueList.GetValueName(Convert.ToUInt16(readResult[0]));
                    return result;

                case 0x62:
                    result = dimModeValueList.GetValueName(Convert.ToUInt16(readResult[1]));
                    return result;

                default:
                    return result;
            }
        }

        /// <summary>
        /// Text is produced only for the four listed software versions; any other version,
        /// including null, returns empty. Bytes 2 and 3 are shown unscaled, so bytes 30 and 45 give
        /// the off label " = 30, " followed by the on label " = 45".
        /// </summary>
        private string DisplayFormat1381DimParameters(byte[] readResult, IFormatConfig config)
        {
            string result = string.Empty;
            string lightOffThreshold = WPResources.DimParamLightOff;
            string lightOnThreshold = WPResources.DimParamLightOn;

            switch (config.NormalisedSwVersion)
            {
                case "1.0":
                case "1.2":
                case "1.3":
                case "1.4":
                    result = lightOffThreshold + " = " + readResult[2] + ", " + lightOnThreshold + " = " + readResult[3];
                    break;

                default:

                    break;
            }

            return result;
        }

        /// <summary>
        /// Bytes 0 to 3 are four activity codes named through value list 65047, and bytes 4 to 7
        /// are a seconds count shown as a date, so the buffer needs at least 8 bytes.
        /// </summary>
        private string DisplayFormatActivityAtIgnitionOnOff(byte[] readResult, ParameterMappings paramSetValueListMapper)
        {
            Trace.WriteLine("[ENTERING DisplayFormatActivityAtIgnitionOnOff()]");

            string value = string.Empty;
            string date = string.Empty;
            DateTimeConversion.DateTimeConversion dtc = new DateTimeConversion.DateTimeConversion();
            DateTimeConversion.DateTimeConversion.TimeStruct dt = new DateTimeConversion.DateTimeConversion.TimeStruct();
            byte[] myBytes = new byte[4];

            Array.Copy(readResult, 4, myBytes, 0, 4);

            // Assembled most significant byte first: bytes 00 00 01 00 give 256.
            UInt32 dayInSeconds = ((UInt32)myBytes[0]) << 24;
            dayInSeconds += ((UInt32)myBytes[1]) << 16;
            dayInSeconds += ((UInt32)myBytes[2]) << 8;
            dayInSeconds += myBytes[3];

            // Only day, month and year are taken from the result, so any time of day in the count
            // is dropped.
            dt = dtc.DateFromSeconds(dayInSeconds);

            // Day and month are zero-padded but the year is not, giving text such as "( 05.03.2021
            // )".
            date = "( " +
                Convert.ToString(dt.days).PadLeft(2, '0') + '.' +
                Convert.ToString(dt.months).PadLeft(2, '0') + '.' +
                Convert.ToString(dt.years) +
                " )";

            ParameterValueListMap activityAtIgnitionOnOff = paramSetValueListMapper.GetParamValueListMap(65047);

            // the labels are exactly in same order as the parameter content
            string[] label = new string[] {
                                 WPResources.S1On,
                                 WPResources.S2On,
                                 WPResources.S1Off,
                                 WPResources.S2Off};

            // The separator is added only after the first three pairs, so the list has no trailing
            // comma before the date.
            for (int x = 0; x < 4; x++)
            {
                value += label[x] + "=" + activityAtIgnitionOnOff.GetValueName(Convert.ToUInt16(readResult[x]));
                if (x < 3) value += ", ";
            }

            value += " " + date;

            Trace.WriteLine("Formatted multi value list=" + value);

            return value;
        }

        /// <summary>
        /// Reads fifteen big-endian 16-bit values from the first 30 bytes; for example 0x0B 0xB8
        /// becomes 3000.
        /// </summary>
        private string DisplayFormatVURangesEngineSpeedData(byte[] readResult)
        {
            VURangesEngineSpeedData dataArray = new VURangesEngineSpeedData();
            byte i = 0;

            for (i = 0; i < 15; i++)
            {
                dataArray.VRESD[i] = (UInt16)(readResult[i * 2] << 8);
                dataArray.VRESD[i] += (UInt16)(readResult[i * 2 + 1] & 0xff);
            }

            string parameterValue = string.Empty;

            // Prints every element of VRESD, not just the fifteen filled above.
            foreach (ushort v in dataArray.VRESD)
            {
                parameterValue = parameterValue + Convert.ToString(v) + ", ";
            }

            // Drops the final ", "; this needs VRESD to be non-empty, because otherwise the length
            // passed to Substring would be negative.
            parameterValue = parameterValue.Substring(0, parameterValue.Length - 2);

            return parameterValue;
        }

        /// <summary>
        /// Three limits are stored in bytes 0 to 2 in steps of 25, so byte 80 is shown as 2000.
        /// Parameter IDs 0xCC to 0xCE and 0x11F to 0x121 map onto the same three bytes in order;
        /// any other ID returns empty.
        /// </summary>
        private string DisplayFormatRevBandLimit(byte[] readResult, IFormatConfig config)
        {
            string result = string.Empty;

            switch (config.ParameterId)
            {
                case 0xCC:
                    result = Convert.ToString(readResult[0] * 25);
                    return result;

                case 0xCD:
                    result = Convert.ToString(readResult[1] * 25);
                    return result;

                case 0xCE:
                    result = Convert.ToString(readResult[2] * 25);
                    return result;

                case 0x11F:
                    result = Convert.ToString(readResult[0] * 25);
                    return result;

                case 0x120:
                    result = Convert.ToString(readResult[1] * 25);
                    return result;

                case 0x121:
                    result = Convert.ToString(readResult[2] * 25);
                    return result;

                default:
                    return result;
            }
        }

        /// <summary>
        /// Parameters 0x69 to 0x6D each show one byte, bytes 0 to 4 in that order, as an unscaled
        /// decimal; any other ID returns empty.
        /// </summary>
        private string DisplayFormatWarningExpiryDate(byte[] readResult, IFormatConfig config)
        {
            string result = string.Empty;

            switch (config.ParameterId)
            {
                case 0x69:
                    result = Convert.ToString(readResult[0]);
                    return result;

                case 0x6A:
                    result = Convert.ToString(readResult[1]);
                    return result;

                case 0x6B:
                    result = Convert.ToString(readResult[2]);
                    return result;

                case 0x6C:
                    result = Convert.ToString(readResult[3]);
                    return result;

                case 0x6D:
                    result = Convert.ToString(readResult[4]);
                    return result;

                default:
                    return result;
            }
        }

        /// <summary>
        /// By default every byte is written as a decimal with ", " between them, so {1, 2, 255}
        /// gives "1, 2, 255". With the HighLow variation each byte is split into two nibbles that
        /// are written with no separator, so 0x12 0x34 gives "1234".
        /// </summary>
        private string DisplayFormatByteArrayToCsv(byte[] readResult, IFormatConfig config)
        {
            byte[] bytesToFlip;
            string csvSeperator = ", ";

            if (config.FormatVariation == LookUpTachoParameterDataTypeFormatVariationId.HighLow)
            {
                bytesToFlip = new byte[readResult.Length * 2];

                for (int i = 0; i < readResult.Length; i++)
                {
                    // High nibble first, so each byte produces two digits, each from 0 to 15.
                    bytesToFlip[i * 2] = (byte)((readResult[i] & 0xF0) >> 4);
                    bytesToFlip[i * 2 + 1] = (byte)(readResult[i] & 0x0F);
                }

                // With an empty separator the trim below removes nothing.
                csvSeperator = string.Empty;
                readResult = bytesToFlip;
            }

            string result = readResult.Aggregate(string.Empty, (current, b) => current + (Convert.ToString(b) + csvSeperator));
            // Removes the trailing separator. For an empty buffer with the default separator the
            // length is negative and Substring throws.
            result = result.Substring(0, result.Length - csvSeperator.Length);

            return result;
        }
    }
}
