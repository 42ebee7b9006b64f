/*
 * Reads the driver-preference parameters from the tachograph, each by one digital read by
 * identifier through the inherited FormatDisplayParameters methods, and decodes the byte replies
 * into parameter records. The service-delay and ignition-activity reads are forwarded to a private
 * FormatDisplaySettingsAndServiceParameters instance rather than read here. Each record decoder
 * checks the reply length before indexing, so a short or empty reply still returns a
 * default-valued record along with the read's error code. The internal static helpers at the end
 * decode big-endian 16-bit words, signed 24-bit coordinates and 32-bit second counts since 1970,
 * and the extension readers in FormatDisplayReaders use them as well.
 */
using System;
using System.Globalization;
using System.Text;
using Fenmerex.WP.Common.Services.Libraries.IFBoardComms;
using Fenmerex.WP.Common.Services.Libraries.KLine.Parameters.Additional.CompoundParameters;
using Fenmerex.WP.Common.XCut.Enum;
using Kline.Parameters.Additional.CompoundParameters;
using static Fenmerex.WP.Common.Services.Libraries.KLine.KlineMessage;

namespace Fenmerex.WP.Common.Services.Libraries.KLine.Parameters.Additional
{
    /// <summary>
    /// Missing from the K-line parameter library (part 023): the reader of the driver-preference parameters that
    /// part 134's providers call. Each read is a digital read by identifier; the record layouts are those the
    /// matching writers of part 023 send (legislation code, working-time counters) or, where no writer exists,
    /// the Annex 1C records the parameter classes name (company lock, load/unload position).
    /// </summary>
    public class FormatDisplayDriverPreferenceParameters : FormatDisplayParameters
    {
        /// <summary>
        /// This instance is used only to forward FormatServiceDelay and
        /// FormatActivityAtIgnitionOnOff.
        /// </summary>
        private readonly FormatDisplaySettingsAndServiceParameters settings = new FormatDisplaySettingsAndServiceParameters();

        /// <summary>The inverse of FormatSendDriverPreferenceParameters.FormatLegislation's code table.</summary>
        public (LegislationParameter Value, EnumErrorCode ErrorCode) FormatLegislation(IInterfaceComms interfaceComms)
        {
            var (code, errorCode) = FormatDisplayDigitalSingleByteResponse(interfaceComms, KlineDigitalRDITypes.digital_RDI_LEGISLATION);
            // One code byte carries three flags. For example, 0x04 sets DDS, WTD and warnings;
            // 0x05 sets only warnings; 0x06 sets only WTD; and 0x00, or any code not listed,
            // clears all three.
            var dds = code >= 0x01 && code <= 0x04;
            var wtd = code == 0x03 || code == 0x04 || code == 0x06 || code == 0x07;
            var warnings = code == 0x02 || code == 0x04 || code == 0x05 || code == 0x07;
            return (new LegislationParameter { DDS = (byte)(dds ? 1 : 0), WTD = (byte)(wtd ? 1 : 0), DDSWarnings = (byte)(warnings ? 1 : 0) }, errorCode);
        }

        /// <summary>
        /// The delegate's Tuple is converted with ToValueTuple to match this class's value-tuple
        /// style.
        /// </summary>
        public (byte, EnumErrorCode) FormatServiceDelay(IInterfaceComms interfaceComms, string tacho)
            => settings.FormatServiceDelay(interfaceComms, tacho).ToValueTuple();

        /// <summary>
        /// Unlike FormatServiceDelay, this returns the delegate's reference Tuple unchanged.
        /// </summary>
        public Tuple<IgnitionActivityParameters, EnumErrorCode> FormatActivityAtIgnitionOnOff(IInterfaceComms interfaceComms, string tacho)
            => settings.FormatActivityAtIgnitionOnOff(interfaceComms, tacho);

        public (QUARIREXDutyParameters, EnumErrorCode) FormatDutyParameters(IInterfaceComms interfaceComms)
        {
            var (data, errorCode) = FormatDisplayDigitalByteArrayResponse(interfaceComms, KlineDigitalRDITypes.common_quarirex_duty);
            var duty = new QUARIREXDutyParameters();
            // The first byte is the weekly drive time and the second is the
            // availability-added-to-rest-time setting; a reply under two bytes leaves both at
            // their defaults.
            if (data.Length >= 2)
            {
                duty.WeeklyDriveTime = data[0];
                duty.AvailabilityAddedToRestTime = data[1];
            }
            return (duty, errorCode);
        }

        /// <summary>The four big-endian counters FormatSendWorkingTimeCounters writes.</summary>
        public (WorkingTimeCounters, EnumErrorCode) FormatWorkingWorkingTime(IInterfaceComms interfaceComms)
        {
            var (data, errorCode) = FormatDisplayDigitalByteArrayResponse(interfaceComms, KlineDigitalRDITypes.WTDCounters);
            var counters = new WorkingTimeCounters();
            // There are four big-endian words; for example, leading bytes {0x01, 0x2C} give a
            // DailyWorkingTime of 300.
            if (data.Length >= 8)
            {
                counters.DailyWorkingTime = Word(data, 0);
                counters.WeeklyWorkingTime = Word(data, 2);
                counters.ContinousWorkingTime = Word(data, 4);
                counters.MinimumWorkInterruption = Word(data, 6);
            }
            return (counters, errorCode);
        }

        /// <summary>
        /// The consent bytes are passed through undecoded.
        /// </summary>
        public (byte[], EnumErrorCode) FormatDriverConsent(IInterfaceComms interfaceComms, string tacho)
            => FormatDisplayDigitalByteArrayResponse(interfaceComms, KlineDigitalRDITypes.digital_RDI_DRCONSENT);

        /// <summary>Lock-in time (seconds since 1970), then the full card number and its generation.</summary>
        public (CompanyLockParameter, EnumErrorCode) FormatCompanyLock(IInterfaceComms interfaceComms)
        {
            var (data, errorCode) = FormatDisplayDigitalByteArrayResponse(interfaceComms, KlineDigitalRDITypes.digital_RDI_COMPLOCK);
            var companyLock = new CompanyLockParameter();
            // The 22 mandatory bytes are 4 bytes of lock-in seconds, card type, nation, a
            // 13-character ASCII owner identification at offset 6, and then three one-character
            // indices at offsets 19, 20 and 21.
            if (data.Length >= 22)
            {
                companyLock.LockInTime = FromSeconds(data, 0);
                companyLock.CardType = data[4];
                companyLock.NationNumeric = data[5];
                companyLock.OwnerIdentification = Encoding.ASCII.GetString(data, 6, 13);
                companyLock.CardConsecutiveIndex = Encoding.ASCII.GetString(data, 19, 1);
                companyLock.CardReplacementIndex = Encoding.ASCII.GetString(data, 20, 1);
                companyLock.CardRenewalIndex = Encoding.ASCII.GetString(data, 21, 1);
                // The generation byte is optional: it is read only when the reply runs past 22
                // bytes and is shown as decimal text (2 becomes "2"); otherwise it is an empty
                // string.
                companyLock.Generation = data.Length > 22 ? data[22].ToString(CultureInfo.InvariantCulture) : string.Empty;
            }
            return (companyLock, errorCode);
        }

        /// <summary>The time (seconds since 1970) of the last load/unload operation of driver slot 0 or 1.</summary>
        public (string timeString, EnumErrorCode errorCode) FormatDriverTimeLastLoadUnloadOperation(IInterfaceComms interfaceComms, int driver)
        {
            var (data, errorCode) = FormatDisplayDigitalByteArrayResponse(interfaceComms, KlineDigitalRDITypes.DriverTimeLastLoadUnloadOperation);
            // Each driver slot takes four bytes, so driver 1 reads bytes 4–7, and a reply without
            // those bytes yields an empty string rather than a time.
            var offset = driver * 4;
            return (data.Length >= offset + 4 ? TimeDateString(data, offset) : string.Empty, errorCode);
        }

        /// <summary>Time stamp, operation type, then latitude and longitude (three signed bytes each).</summary>
        public (LoadUnloadPosition latLoadUnloadPos, EnumErrorCode errorCode) FormatLastLoadUnloadPosition(IInterfaceComms interfaceComms)
        {
            var (data, errorCode) = FormatDisplayDigitalByteArrayResponse(interfaceComms, KlineDigitalRDITypes.LastLoadUnloadPosition);
            var position = new LoadUnloadPosition { TimeStamp = new byte[4] };
            // Eleven bytes are needed: a 4-byte time stamp, the operation type at offset 4, then
            // three bytes each of latitude at offset 5 and longitude at offset 8.
            if (data.Length >= 11)
            {
                Array.Copy(data, position.TimeStamp, 4);
                position.OperationType = data[4];
                position.Latitude = Coordinate(data, 5);
                position.Longitude = Coordinate(data, 8);
            }
            return (position, errorCode);
        }

        /// <summary>
        /// The high byte comes first, so {0x12, 0x34} gives 0x1234, which is 4660.
        /// </summary>
        internal static ushort Word(byte[] data, int offset) => (ushort)((data[offset] << 8) | data[offset + 1]);

        /// <summary>
        /// The three bytes go into the top 24 bits, and the arithmetic shift right by 8 brings them
        /// back down with the sign extended: {0xFF, 0xFF, 0xFE} gives -2 and {0x00, 0x01, 0x00}
        /// gives 256.
        /// </summary>
        internal static int Coordinate(byte[] data, int offset) => ((data[offset] << 24) | (data[offset + 1] << 16) | (data[offset + 2] << 8)) >> 8;

        /// <summary>
        /// The four bytes are read as an unsigned count of seconds since 1970 UTC, so values with
        /// the top bit set still move forward in time; {0, 0, 0, 60} gives 00:01:00 on 1 January
        /// 1970.
        /// </summary>
        internal static DateTime FromSeconds(byte[] data, int offset)
            => new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddSeconds((uint)((data[offset] << 24) | (data[offset + 1] << 16) | (data[offset + 2] << 8) | data[offset + 3]));

        /// <summary>
        /// The fixed pattern and invariant culture make the text machine-independent; for example,
        /// 86400 seconds gives "02.01.1970 00:00:00".
        /// </summary>
        internal static string TimeDateString(byte[] data, int offset)
            => FromSeconds(data, offset).ToString("dd.MM.yyyy HH:mm:ss", CultureInfo.InvariantCulture);
    }
}
