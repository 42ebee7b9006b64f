/*
 * Extends the generic read provider with a 1324 CAN bus type display formatter.
 */
namespace Fenmerex.WP.Common.Services.Contracts.KLine.Parameters.ReadFormatProviders
{
    public interface IAsciiReadFormatProvider<T> : IReadDataTypeFormatProviderBase<T>
    {
        string DisplayFormat1324CanBusType(string value);
    }
}
