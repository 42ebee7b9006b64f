/*
 * Decodes a four-byte unsigned integer read over the KLine adapter and renders it for display. For
 * the two odometer Rdi values the display shows the value divided by 200, rounded to three
 * decimals and followed by the resource's Km text. Every other Rdi shows the plain integer.
 */
using System;
using Fenmerex.WP.Common.Services.Contracts.KLine.Parameters.DataModels;
using Fenmerex.WP.Common.Services.Contracts.KLine.Parameters.ReadFormatProviders;
using Fenmerex.WP.Common.Services.Contracts.KLine.Parameters.Helpers;
using Fenmerex.WP.Common.Services.Contracts.KLine.Parameters.WriteFormatProviders;
using Fenmerex.WP.Common.Services.Libraries.KLine.Parameters.DisplayFormatProviders;
using Fenmerex.WP.Common.Services.Contracts.KLine.Parameters.Enums;
using Fenmerex.WP.Resources.Properties;

namespace Fenmerex.WP.Common.Services.Libraries.KLine.Parameters.ReadFormatProviders
{
  public class IntReadFormatProvider : DataTypeReadFormatProviderBase<uint>, IIntReadFormatProvider<uint>
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="IntReadFormatProvider" /> class.
    /// </summary>
    public IntReadFormatProvider(IFormatConfig config) : base(config)
    {
    }

    /// <summary>
    /// Format the byte array data received from the KLine adapter
    /// </summary>
    /// <param name="receivedData">The read data.</param>
    public override uint Format(byte[] receivedData)
    {
      var formattedData = 0u;
      DoPreFormatting(ref receivedData);

      // Big-endian, with multipliers 2^24, 2^16 and 2^8: bytes 00 01 86 A0 give 65536 + 34304 +
      // 160 = 100000. The largest input, 0xFFFFFFFF, still fits in uint.
      formattedData = (Convert.ToUInt32(receivedData[0])* 16777216) + 
        (Convert.ToUInt32(receivedData[1])*65536) + 
          (Convert.ToUInt32(receivedData[2])*256) + 
            (Convert.ToUInt32(receivedData[3]));

      return formattedData;
    }

    public override string GetDisplayFormat(uint value)
    {
      var formattedDisplay = string.Empty;

      if ((Config.Rdi == 0x0012) || (Config.Rdi == 0xF912))
      {
        formattedDisplay = Convert.ToString(FormatOdometerToKm(value)) + " " + WPResources.Km;
      }
      else
      {
        formattedDisplay = Convert.ToString(value);
      }

      return formattedDisplay;
    }

    public decimal FormatOdometerToKm(uint value)
    {
      var kmValue = Convert.ToDecimal(value);

      try
      {
        // A whole number divided by 200 never needs more than three decimals, so the rounding
        // leaves the quotient unchanged; 12345 gives 61.725.
        kmValue = Math.Round(kmValue/new decimal((double) 200), 3, MidpointRounding.AwayFromZero);
      }
      catch (DivideByZeroException)
      {
        kmValue = new decimal(0);
      }

      return kmValue;
    }
  }
}
