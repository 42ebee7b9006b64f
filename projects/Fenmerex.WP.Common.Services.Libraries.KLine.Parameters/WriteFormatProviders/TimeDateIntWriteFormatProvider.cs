/*
 * Packs an unsigned 32-bit value into four bytes whose order depends on the configured tachograph
 * model. KmUnits2 gets the least significant byte first, and every other model gets the most
 * significant byte first. The bytes are returned exactly as packed, with no DoPostFormatting step.
 */
using Fenmerex.WP.Common.Services.Contracts.KLine.Parameters.DataModels;
using Fenmerex.WP.Common.Services.Contracts.KLine.Parameters.WriteFormatProviders;
using Fenmerex.WP.Common.XCut.Enum;

namespace Fenmerex.WP.Common.Services.Libraries.KLine.Parameters.WriteFormatProviders
{
    public class TimeDateIntWriteFormatProvider
    : DataTypeWriteFormatProviderBase<uint>, ITimeDateIntWriteFormatProvider
    {
        public TimeDateIntWriteFormatProvider(IFormatConfig config)
        : base(config) {}

        public override byte[] Format(uint value)
        {
            byte[] formattedByteArrayData = new byte[4];

            if (EnumSupportedTachographModel.KmUnits2 == Config.TachoId)
            {
                // In KmUnits2 order, 0x12345678 is written as 78 56 34 12.
                formattedByteArrayData[3] = (byte)((value & 0xFF000000) >> 24);
                formattedByteArrayData[2] = (byte)((value & 0xFF0000) >> 16);
                formattedByteArrayData[1] = (byte)((value & 0xFF00) >> 8);
                formattedByteArrayData[0] = (byte)(value & 0xFF);
            }
            else
            {
                // For other models, 0x12345678 is written as 12 34 56 78.
                formattedByteArrayData[0] = (byte)((value & 0xFF000000) >> 24);
                formattedByteArrayData[1] = (byte)((value & 0xFF0000) >> 16);
                formattedByteArrayData[2] = (byte)((value & 0xFF00) >> 8);
                formattedByteArrayData[3] = (byte)(value & 0xFF);
            }

            return formattedByteArrayData;
        }
    }
}
