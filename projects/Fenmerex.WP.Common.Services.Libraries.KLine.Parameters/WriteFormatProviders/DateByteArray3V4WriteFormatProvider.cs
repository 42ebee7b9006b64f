/*
 * Checks that a caller-supplied byte array matches the configured parameter size, then returns it
 * after the base class's post-formatting. A length mismatch throws a SyleliaException that reports
 * both lengths, so no wrongly sized payload is produced.
 */
using Fenmerex.WP.Common.Services.Contracts.KLine.Parameters.DataModels;
using Fenmerex.WP.Common.Services.Contracts.KLine.Parameters.WriteFormatProviders;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Common.XCut.SyleliaExceptions;

namespace Fenmerex.WP.Common.Services.Libraries.KLine.Parameters.WriteFormatProviders
{
    public class DateByteArray3V4WriteFormatProvider
    : DataTypeWriteFormatProviderBase<byte[]>, IDateByteArray3V4WriteFormatProvider
    {
        public DateByteArray3V4WriteFormatProvider(IFormatConfig config)
        : base(config) {}
        
        public ushort Size { get; set; }
        
        public override byte[] Format(byte[] byteArray)
        {
            byte[] formattedByteArrayData = new byte[Config.Size];

            // A null array fails here with a NullReferenceException before the size check can run.
            // A 3-byte array checked against a Config.Size of 4 throws.
            if (byteArray.Length != Config.Size)
                throw new SyleliaException(
                    "[ERROR][KLine.Parameters.WriteFormatProviders.ByteArrayWriteFormatProvider] " +
                    "Message=Provided byte[] value length=" + byteArray.Length + " " +
                    "does not match parameter size=" + Config.Size + "."
                    , EnumErrorCode.UnspecifiedError
                    , new SyleliaAppExtendedExceptionInfo());
            
            // From here the method works on the caller's own array, not a copy, so that array is
            // what DoPostFormatting receives and what is returned.
            formattedByteArrayData = byteArray;

            DoPostFormatting(ref formattedByteArrayData);

            return formattedByteArrayData;
        }
    }
}
