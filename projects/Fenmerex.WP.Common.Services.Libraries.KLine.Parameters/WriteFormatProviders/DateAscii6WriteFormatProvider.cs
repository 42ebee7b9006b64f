/*
 * Encodes a date string as ASCII bytes for writing to the device, then applies the base
 * post-formatting step.
 */
using System.Text;
using Fenmerex.WP.Common.Services.Contracts.KLine.Parameters.DataModels;
using Fenmerex.WP.Common.Services.Contracts.KLine.Parameters.WriteFormatProviders;
using Fenmerex.WP.Common.Services.Contracts.KLine.Parameters.FormatVariationProviders;
using Fenmerex.WP.Common.Services.Contracts.KLine.Parameters.Helpers;
using Fenmerex.WP.Common.Services.Libraries.KLine.Messaging;

namespace Fenmerex.WP.Common.Services.Libraries.KLine.Parameters.WriteFormatProviders
{
  public class DateAscii6WriteFormatProvider : DataTypeWriteFormatProviderBase<string>, IDateAscii6WriteFormatProvider
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="DateAscii6WriteFormatProvider" /> class.
    /// </summary>
    public DateAscii6WriteFormatProvider(IFormatConfig config) : base(config)
    {
    }

    public override byte[] Format(string value)
    {
      byte[] formattedData = new byte[Config.Size];

      // GetBytes returns a new array of one byte per character, so the result's length follows the
      // string rather than Config.Size; non-ASCII characters become '?'.
      formattedData = new ASCIIEncoding().GetBytes(value);

      DoPostFormatting(ref formattedData);

      return formattedData;
    }
  }
}
