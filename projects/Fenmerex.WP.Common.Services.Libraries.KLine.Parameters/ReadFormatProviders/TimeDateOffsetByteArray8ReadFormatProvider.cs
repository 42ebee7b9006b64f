/*
 * Keeps eight-byte time/date-offset data read over the KLine adapter as bytes, after the base
 * pre-formatting step, and produces its display text through a
 * TimeDateOffsetByteArray8DisplayFormatProvider. Config.ParameterId picks the display format.
 */
using Fenmerex.WP.Common.Services.Contracts.KLine.Parameters.DataModels;
using Fenmerex.WP.Common.Services.Contracts.KLine.Parameters.ReadFormatProviders;
using Fenmerex.WP.Common.Services.Contracts.KLine.Parameters.Helpers;
using Fenmerex.WP.Common.Services.Contracts.KLine.Parameters.WriteFormatProviders;
using Fenmerex.WP.Common.Services.Libraries.KLine.Parameters.DisplayFormatProviders;
using TimeDateFormat = Fenmerex.WP.Common.Services.Contracts.KLine.Parameters.Enums.FormatConfigEnums.TimeDateFormat;

namespace Fenmerex.WP.Common.Services.Libraries.KLine.Parameters.ReadFormatProviders
{
  public class TimeDateOffsetByteArray8ReadFormatProvider : DataTypeReadFormatProviderBase<byte[]>, ITimeDateOffsetByteArray8ReadFormatProvider<byte[]>
  {
    TimeDateOffsetByteArray8DisplayFormatProvider displayFormatProvider;

    /// <summary>
    /// Initializes a new instance of the <see cref="TimeDateOffsetByteArray8ReadFormatProvider" /> class.
    /// </summary>
    public TimeDateOffsetByteArray8ReadFormatProvider(IFormatConfig config) : base(config)
    {
      displayFormatProvider = new TimeDateOffsetByteArray8DisplayFormatProvider();
    }

    /// <summary>
    /// Format the byte array data received from the KLine adapter
    /// </summary>
    /// <param name="receivedData">The read data.</param>
    public override byte[] Format(byte[] receivedData)
    {
      // Returns the array as pre-formatting leaves it; since it is passed by ref, this may be a
      // different array from the one passed in.
      DoPreFormatting(ref receivedData);

      return receivedData;
    }

    public override string GetDisplayFormat(byte[] value)
    {
      string formattedDisplay = string.Empty;
      // Only parameter 64 is shown as UTC date-time; every other identifier is formatted as local
      // date-time.
      if (Config.ParameterId == 64) //UTC Offset Time
      {
        formattedDisplay = displayFormatProvider.Format(value, TimeDateFormat.UTCDateTime);
      }
      else
      {
        formattedDisplay = displayFormatProvider.Format(value, TimeDateFormat.LocalDateTime);
      }

      return formattedDisplay;
    }


  }
}
