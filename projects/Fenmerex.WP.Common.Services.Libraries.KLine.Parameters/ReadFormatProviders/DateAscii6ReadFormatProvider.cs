/*
 * Turns six ASCII digit bytes read over the KLine adapter into a six-character digit string, and
 * builds its display text through a DateASCII6DisplayFormatProvider. Format runs the base
 * pre-formatting step before reading the bytes. GetDisplayFormat chooses between the string value
 * and the held raw bytes.
 */
using System;
using System.Diagnostics;
using System.Linq;
using Fenmerex.WP.Common.Services.Contracts.KLine.Parameters.DataModels;
using Fenmerex.WP.Common.Services.Contracts.KLine.Parameters.ReadFormatProviders;
using Fenmerex.WP.Common.Services.Contracts.KLine.Parameters.Helpers;
using Fenmerex.WP.Common.Services.Contracts.KLine.Parameters.WriteFormatProviders;
using Fenmerex.WP.Common.Services.Libraries.KLine.Parameters.DisplayFormatProviders;
using Fenmerex.WP.Common.Services.Libraries.KLine.Parameters.Helpers;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Common.XCut.SyleliaExceptions;

namespace Fenmerex.WP.Common.Services.Libraries.KLine.Parameters.ReadFormatProviders
{
  public class DateAscii6ReadFormatProvider : DataTypeReadFormatProviderBase<string>, IDateAscii6ReadFormatProvider<string>
  {
    DateASCII6DisplayFormatProvider displayFormatProvider;

    /// <summary>
    /// When not null, GetDisplayFormat formats from these bytes and ignores the value passed in.
    /// </summary>
    byte[] preFormattedData;

    /// <summary>
    /// Initializes a new instance of the <see cref="DateAscii6ReadFormatProvider" /> class.
    /// </summary>
    public DateAscii6ReadFormatProvider(IFormatConfig config) : base(config)
    {
      displayFormatProvider = new DateASCII6DisplayFormatProvider(config);
    }

    /// <summary>
    /// Format the byte array data received from the KLine adapter
    /// </summary>
    /// <param name="receivedData">The read data.</param>
    public override string Format(byte[] receivedData)
    {
      // The array is passed by ref, so the pre-formatting step may replace it; at least six bytes
      // must remain or the indexing below throws.
      DoPreFormatting(ref receivedData);

      // Subtracting 48 maps ASCII '0' to '9' onto 0 to 9, so the bytes of "240115" give the string
      // "240115".
      string formattedData = Convert.ToString((receivedData[0] - 48)) +
                             Convert.ToString((receivedData[1] - 48));

      formattedData += Convert.ToString((receivedData[2] - 48)) +
                       Convert.ToString((receivedData[3] - 48));

      formattedData += Convert.ToString((receivedData[4] - 48)) +
                       Convert.ToString((receivedData[5] - 48));

      // Any byte outside the digit range breaks the length: 47 gives "-1" and 58 gives "10", so
      // the result falls back to all zeros.
      if (formattedData.Length != 6)
      {
        formattedData = "000000";
        Trace.WriteLine("Incorrect length value parsed from read data, defaulting to 000000");
      }

      return formattedData;
    }

    public override string GetDisplayFormat(string value)
    {
      string formattedDisplay = string.Empty;
      if (preFormattedData == null)
        formattedDisplay = displayFormatProvider.Format(value, null);

      else
      {
        formattedDisplay = displayFormatProvider.Format(null, preFormattedData);
      }

      return formattedDisplay;
    }
  }
}
