/*
 * Accepts a byte array whose length must equal the configured parameter size and returns it after
 * the base class's post-formatting. The bytes are not rearranged here. A mismatched length throws
 * a SyleliaException that reports both lengths.
 */
using Fenmerex.WP.Common.Services.Contracts.KLine.Parameters.DataModels;
using Fenmerex.WP.Common.Services.Contracts.KLine.Parameters.WriteFormatProviders;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Common.XCut.SyleliaExceptions;

namespace Fenmerex.WP.Common.Services.Libraries.KLine.Parameters.WriteFormatProviders
{
    public class TimeDateOffsetByteArray8WriteFormatProvider
    : DataTypeWriteFormatProviderBase<byte[]>, ITimeDateOffsetByteArray8WriteFormatProvider
    {
        public TimeDateOffsetByteArray8WriteFormatProvider(IFormatConfig config)
        : base(config) {}
        
        public override byte[] Format(byte[] value)
        {
            byte[] formattedByteArrayData = new byte[8];
            
            if (value.Length != Config.Size)
                throw new SyleliaException(
                    "[ERROR][KLine.Parameters.WriteFormatProviders.ByteArrayWriteFormatProvider] " +
                    "Message=Provided byte[] value length=" + value.Length + " " +
                    "does not match parameter size=" + Config.Size + "."
                    , EnumErrorCode.UnspecifiedError
                    , new SyleliaAppExtendedExceptionInfo());
            
            // From here the method works on the caller's array itself. The returned length is
            // therefore Config.Size, and the caller's array is what DoPostFormatting receives.
            formattedByteArrayData = value;

            DoPostFormatting(ref formattedByteArrayData);

            return formattedByteArrayData;
        }
    }
}
