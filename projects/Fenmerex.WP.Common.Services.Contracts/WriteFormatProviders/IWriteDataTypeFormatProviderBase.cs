/*
 * Format turns a T into bytes, the reverse of the read provider's Format.
 */
namespace Fenmerex.WP.Common.Services.Contracts.KLine.Parameters.WriteFormatProviders
{
    public interface IWriteDataTypeFormatProviderBase<T>
    {
        byte[] Format(T value);

        object GetDbReverseFormattedValue(object value);
    }
}
