/*
 * Packs an unsigned 16-bit value into two bytes, high byte first, after a scaling step that only
 * some configurations trigger. The base class then applies its post-formatting.
 */
using Fenmerex.WP.Common.Services.Contracts.KLine.Parameters.DataModels;
using Fenmerex.WP.Common.Services.Contracts.KLine.Parameters.WriteFormatProviders;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Common.XCut.SyleliaExceptions;

namespace Fenmerex.WP.Common.Services.Libraries.KLine.Parameters.WriteFormatProviders
{
    public class ShortIntWriteFormatProvider
    : DataTypeWriteFormatProviderBase<ushort>, IShortIntWriteFormatProvider
    {
        public ShortIntWriteFormatProvider(IFormatConfig config)
        : base(config) {}

        public override byte[] Format(ushort value)
        {
            byte[] formattedByteArrayData = new byte[2];

            // The value is divided by 8 only when Rdi is 28 and the tachograph model is KmUnits2.
            // The division truncates, so 800 becomes 100 (bytes 0x00 0x64) and 7 becomes 0.
            if ((28U == Config.Rdi) && (EnumSupportedTachographModel.KmUnits2 == Config.TachoId))
                value = (ushort)(value / 8);

            formattedByteArrayData[0] = (byte)((value & 0xFF00) >> 8);
            formattedByteArrayData[1] = (byte)(value & 0xFF);

            DoPostFormatting(ref formattedByteArrayData);

            return formattedByteArrayData;
        }
    }
}
