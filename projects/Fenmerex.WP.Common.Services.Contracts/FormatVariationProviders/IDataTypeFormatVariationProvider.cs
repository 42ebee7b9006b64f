/*
 * Declares a settable byte order flag and size for a format variation provider; Size is a ushort
 * here, while IFormatConfig stores it as a byte.
 */
using Fenmerex.WP.Common.Services.Contracts.KLine.Parameters.Enums;
using Fenmerex.WP.Common.Services.Contracts.KLine.Parameters.Helpers;
using Fenmerex.WP.Common.Services.Contracts.KLine.Parameters.ReadFormatProviders;
using Fenmerex.WP.Common.Services.Contracts.KLine.Parameters.WriteFormatProviders;

namespace Fenmerex.WP.Common.Services.Contracts.KLine.Parameters.FormatVariationProviders
{
    public interface IDataTypeFormatVariationProvider
    {
        bool IsLSBFirst { get; set; }

        ushort Size { get; set; }
    }
}
