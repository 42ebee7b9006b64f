/*
 * Packs an unsigned 32-bit value into four bytes, least significant first, with no
 * post-formatting. When values are reversed from the database, they are passed back unchanged.
 */
using Fenmerex.WP.Common.Services.Contracts.KLine.Parameters.DataModels;
using Fenmerex.WP.Common.Services.Contracts.KLine.Parameters.WriteFormatProviders;

namespace Fenmerex.WP.Common.Services.Libraries.KLine.Parameters.WriteFormatProviders
{
    public class TimeOffsetIntWriteFormatProvider
    : DataTypeWriteFormatProviderBase<uint>, ITimeOffsetIntWriteFormatProvider
    {
        public TimeOffsetIntWriteFormatProvider(IFormatConfig config)
        : base(config) {}

        public override byte[] Format(uint value)
        {
            byte[] formattedByteArrayData = new byte[4];

            // The byte order is the reverse of IntWriteFormatProvider, so 0x00000E10 is written as
            // 10 0E 00 00.
            formattedByteArrayData[3] = (byte)((value & 0xFF000000) >> 24);
            formattedByteArrayData[2] = (byte)((value & 0xFF0000) >> 16);
            formattedByteArrayData[1] = (byte)((value & 0xFF00) >> 8);
            formattedByteArrayData[0] = (byte)(value & 0xFF);

            return formattedByteArrayData;
        }
        
        // No transforms here, use the raw value.
        public override object GetDbReverseFormattedValue(object value)
        {            
            // Whatever object arrives, including null, is returned as the same reference.
            return value;
        }
    }
}
