/*
 * Format decodes bytes into a T, GetDisplayFormat renders that T as text; settable Utils and
 * Config give implementations their helpers and format settings.
 */
using Fenmerex.WP.Common.Services.Contracts.KLine.Parameters.DataModels;
using Fenmerex.WP.Common.Services.Contracts.KLine.Parameters.Helpers;

namespace Fenmerex.WP.Common.Services.Contracts.KLine.Parameters.ReadFormatProviders
{
    public interface IReadDataTypeFormatProviderBase<T>
    {
        IFormatUtils Utils { get; set; }

        IFormatConfig Config { get; set; }

        T Format(byte[] byteArray);

        string GetDisplayFormat(T value);

        object GetDbFormattedValue(object value);
    }
}
