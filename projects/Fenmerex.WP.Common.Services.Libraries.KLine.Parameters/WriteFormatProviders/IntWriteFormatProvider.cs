/*
 * Packs an unsigned 32-bit value into four bytes, most significant first, then lets the base class
 * post-process the result.
 */
using Fenmerex.WP.Common.Services.Contracts.KLine.Parameters.DataModels;
using Fenmerex.WP.Common.Services.Contracts.KLine.Parameters.WriteFormatProviders;

namespace Fenmerex.WP.Common.Services.Libraries.KLine.Parameters.WriteFormatProviders
{
    public class IntWriteFormatProvider
    : DataTypeWriteFormatProviderBase<uint>, IIntWriteFormatProvider
    {
        public IntWriteFormatProvider(IFormatConfig config)
        : base(config) {}

        public override byte[] Format(uint value)
        {
            byte[] formattedByteArrayData = new byte[4];

            // Each line masks one byte and shifts it down, so 0x12345678 is written as 12 34 56
            // 78.
            formattedByteArrayData[0] = (byte)((value & 0xFF000000) >> 24);
            formattedByteArrayData[1] = (byte)((value & 0xFF0000) >> 16);
            formattedByteArrayData[2] = (byte)((value & 0xFF00) >> 8);
            formattedByteArrayData[3] = (byte)(value & 0xFF);
            
            DoPostFormatting(ref formattedByteArrayData);
            
            return formattedByteArrayData;
        }
    }
}
