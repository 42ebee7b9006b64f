/*
 * Extension readers that each perform one digital read by identifier through the display class's
 * inherited FormatDisplayDigital*Response methods and turn the reply into a number, text or
 * record. Byte-array replies are decoded with the static Word, Coordinate and TimeDateString
 * helpers of FormatDisplayDriverPreferenceParameters, aliased here as Readers, so the big-endian
 * layouts are decoded the same way in both places. Every reader returns its decoded value together
 * with the read's error code unchanged. The record readers check the reply length first, so a
 * short reply returns a record left at its defaults instead of indexing past the end.
 */
using System;
using System.Globalization;
using Fenmerex.WP.Common.Services.Libraries.IFBoardComms;
using Fenmerex.WP.Common.Services.Libraries.KLine.Parameters.Additional;
using Fenmerex.WP.Common.XCut.Enum;
using Kline.Parameters.Additional;
using Kline.Parameters.Additional.CompoundParameters;
using static Fenmerex.WP.Common.Services.Libraries.KLine.KlineMessage;
using Readers = Fenmerex.WP.Common.Services.Libraries.KLine.Parameters.Additional.FormatDisplayDriverPreferenceParameters;

namespace Fenmerex.WP.Applications.Programmer.Libraries.DA.DataProviders
{
    /// <summary>
    /// Readers that part 134's SE5000/Smart providers call on part 023's display classes and that part 023 lacks.
    /// Each is a digital read by identifier through the class's own FormatDisplayParameters base.
    /// </summary>
    internal static class FormatDisplayReaders
    {
        /// <summary>The activation code, a big-endian number.</summary>
        public static (int, EnumErrorCode) FormatRemoteDownloadActivationCode(this FormatDisplayRemoteDownloadParameters format, IInterfaceComms interfaceComms, KlineDigitalRDITypes rdi)
        {
            // The bytes are folded most significant first, and an empty reply gives 0.
            var (data, errorCode) = format.FormatDisplayDigitalByteArrayResponse(interfaceComms, rdi);
            var code = 0;
            foreach (var b in data)
            {
                // Each step shifts the total up one byte and ORs in the next one, so {0x01, 0x02,
                // 0x03} gives 0x010203, which is 66051.
                code = (code << 8) | b;
            }
            return (code, errorCode);
        }

        /// <summary>
        /// The reply bytes are returned undecoded, and the caller interprets them.
        /// </summary>
        public static (byte[], EnumErrorCode) FormatCanAnswerReqTimeouts(this FormatDisplayRemoteDownloadParameters format, IInterfaceComms interfaceComms)
            => format.FormatDisplayDigitalByteArrayResponse(interfaceComms, KlineDigitalRDITypes.CanAnswerReqTimeouts);

        /// <summary>The voltage drop in tenths of a volt (0-255 gives 0.0-25.5).</summary>
        public static (string, EnumErrorCode) FormatA2ReostatVoltageDrop(this FormatDisplayIlluminationParameters format, IInterfaceComms interfaceComms)
        {
            var (value, errorCode) = format.FormatDisplayDigitalSingleByteResponse(interfaceComms, KlineDigitalRDITypes.digital_RDI_A2_REO_VDROP);
            // A raw byte of 123 becomes "12.3" and 0 becomes "0.0"; the invariant culture keeps
            // the decimal point a dot whatever the machine's locale.
            return ((value / 10.0).ToString("F1", CultureInfo.InvariantCulture), errorCode);
        }

        public static (string, EnumErrorCode) FormatGNSSControl(this FormatDisplayGNSSParameters format, IInterfaceComms interfaceComms)
        {
            var (value, errorCode) = format.FormatDisplayDigitalUshortResponse(interfaceComms, KlineDigitalRDITypes.digital_RDI_GNSSCTRL);
            // The unsigned 16-bit value is rendered as decimal text in the invariant culture.
            return (value.ToString(CultureInfo.InvariantCulture), errorCode);
        }

        /// <summary>Time stamp, latitude and longitude (three signed bytes each), country left and entered.</summary>
        public static (BorderCrossingPosition latBCPos, EnumErrorCode errorCode) FormatBorderCrossingPosition(this FormatDisplayGNSSParameters format, IInterfaceComms interfaceComms)
        {
            var (data, errorCode) = format.FormatDisplayDigitalByteArrayResponse(interfaceComms, KlineDigitalRDITypes.LatestBorderCrossingPosition);
            // TimeStamp is allocated up front, so callers always get a four-byte array, all zeros
            // when the reply is too short.
            var position = new BorderCrossingPosition { TimeStamp = new byte[4] };
            // Twelve bytes are needed: a 4-byte time stamp, 3 bytes of latitude, 3 bytes of
            // longitude, then one country byte each for left and entered.
            if (data.Length >= 12)
            {
                Array.Copy(data, position.TimeStamp, 4);
                // Latitude starts at offset 4 and longitude at offset 7; each is three bytes that
                // Coordinate sign-extends to an int.
                position.Latitude = Readers.Coordinate(data, 4);
                position.Longitude = Readers.Coordinate(data, 7);
                position.CountryLeft = data[10];
                position.CountryEntered = data[11];
            }
            return (position, errorCode);
        }

        /// <summary>Four big-endian words: GNSS distance, odometer difference, time on ferry/train, adjusted distance.</summary>
        public static (GNSSDistanceCheck distCheck, EnumErrorCode errorCode) FormatDistanceCheck(this FormatDisplayGNSSParameters format, IInterfaceComms interfaceComms)
        {
            var (data, errorCode) = format.FormatDisplayDigitalByteArrayResponse(interfaceComms, KlineDigitalRDITypes.GNSSDistanceCheck);
            var check = new GNSSDistanceCheck();
            // Eight bytes hold four two-byte words at offsets 0, 2, 4 and 6; anything shorter
            // leaves all four fields at zero.
            if (data.Length >= 8)
            {
                check.GNSSDistance = Readers.Word(data, 0);
                check.OdometerDifference = Readers.Word(data, 2);
                check.TFerryTrain = Readers.Word(data, 4);
                check.AdjustedOdometerDistance = Readers.Word(data, 6);
            }
            return (check, errorCode);
        }

        /// <summary>A time stamp (seconds since 1970) as date and time text.</summary>
        public static string GetTimeDateASCIIStringFromSeconds(this Common.Services.Libraries.DateTimeConversion.DateTimeConversion conversion, int seconds)
            => Readers.TimeDateString(BitConverter.GetBytes(seconds).Reverse4(), 0);

        /// <summary>
        /// BitConverter.GetBytes gives the int in host byte order, least significant first on
        /// little-endian hosts, and reversing it gives the most-significant-first order that
        /// FromSeconds reads; for example, 1 becomes {0, 0, 0, 1}.
        /// </summary>
        private static byte[] Reverse4(this byte[] b) => new[] { b[3], b[2], b[1], b[0] };
    }
}
