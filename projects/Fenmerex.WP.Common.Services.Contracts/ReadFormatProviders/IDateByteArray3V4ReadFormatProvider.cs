/*
 * Adds a settable ushort Size to the generic read provider contract.
 */
namespace Fenmerex.WP.Common.Services.Contracts.KLine.Parameters.ReadFormatProviders
{
    public interface IDateByteArray3V4ReadFormatProvider<T> : IReadDataTypeFormatProviderBase<T>
    {
        ushort Size { get; set; }
    }
}
