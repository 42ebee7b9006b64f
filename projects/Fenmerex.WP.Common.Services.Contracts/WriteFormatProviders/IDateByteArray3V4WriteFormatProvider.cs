/*
 * Fixes the written type to a byte array and adds a settable ushort Size, matching the read
 * interface.
 */
using Fenmerex.WP.Common.Services.Contracts.KLine.Parameters.WriteFormatProviders;

namespace Fenmerex.WP.Common.Services.Contracts.KLine.Parameters.WriteFormatProviders
{
    public interface IDateByteArray3V4WriteFormatProvider : IWriteDataTypeFormatProviderBase<byte[]>
    {
        ushort Size { get; set; }
    }
}
