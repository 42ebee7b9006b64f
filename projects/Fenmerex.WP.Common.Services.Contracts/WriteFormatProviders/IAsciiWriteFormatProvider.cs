/*
 * Fixes the written type to string and adds a 1324 hardware number update.
 */
namespace Fenmerex.WP.Common.Services.Contracts.KLine.Parameters.WriteFormatProviders
{
    public interface IAsciiWriteFormatProvider : IWriteDataTypeFormatProviderBase<string>
    {
        string Update1324EcuHardwareNumberWithCanbusType(string value, string canbusTypeValue);
    }
}
