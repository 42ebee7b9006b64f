/*
 * Hands date bytes read over the KLine adapter on unchanged, apart from the base pre-formatting
 * step, and renders them as text with a DateByteArray3V4DisplayFormatProvider that also receives
 * the format config. GetDisplayFormat takes the array form that Format returns.
 */
using System;
using System.Linq;
using Fenmerex.WP.Common.Services.Contracts.KLine.Parameters.DataModels;
using Fenmerex.WP.Common.Services.Contracts.KLine.Parameters.ReadFormatProviders;
using Fenmerex.WP.Common.Services.Contracts.KLine.Parameters.Helpers;
using Fenmerex.WP.Common.Services.Contracts.KLine.Parameters.WriteFormatProviders;
using Fenmerex.WP.Common.Services.Libraries.KLine.Parameters.DisplayFormatProviders;

namespace Fenmerex.WP.Common.Services.Libraries.KLine.Parameters.ReadFormatProviders
{
  public class DateByteArray3V4ReadFormatProvider : DataTypeReadFormatProviderBase<byte[]>, IDateByteArray3V4ReadFormatProvider<byte[]>
  {
    DateByteArray3V4DisplayFormatProvider displayFormatProvider;
    private UInt16 _size;

    /// <summary>
    /// Initializes a new instance of the <see cref="DateByteArray3V4ReadFormatProvider" /> class.
    /// </summary>
    public DateByteArray3V4ReadFormatProvider(IFormatConfig config) : base(config)
    {
      displayFormatProvider = new DateByteArray3V4DisplayFormatProvider();
    }

    /// <summary>
    /// Format the byte array data received from the KLine adapter
    /// </summary>
    /// <param name="receivedData">The read data.</param>
    public override byte[] Format(byte[] receivedData)
    {
      byte[] formattedData = null;
      // Pre-formatting works on the reference, so the array returned is whatever that step leaves,
      // possibly a replacement of the one passed in.
      DoPreFormatting(ref receivedData);

      formattedData = receivedData;

      return formattedData;
    }

    public override string GetDisplayFormat(byte[] value)
    {
      string formattedDisplay = string.Empty;

      // The display provider gets both the bytes and this reader's Config.
      formattedDisplay = displayFormatProvider.Format(value, Config);

      return formattedDisplay;
    }

    public UInt16 Size
    {
      get { return _size; }
      set { _size = value; }
    }
  }

}
