/*
 * Builds a 32-bit time/date value from four bytes read over the KLine adapter and hands it to a
 * TimeDateIntDisplayFormatProvider for the shown text. The byte order depends on Config.TachoId:
 * little-endian for V2400, big-endian for every other model.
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
  public class TimeDateIntReadFormatProvider : DataTypeReadFormatProviderBase<uint>, ITimeDateIntReadFormatProvider<uint>
  {
    TimeDateIntDisplayFormatProvider displayFormatProvider;

    /// <summary>
    /// Initializes a new instance of the <see cref="TimeDateIntReadFormatProvider" /> class.
    /// </summary>
    public TimeDateIntReadFormatProvider(IFormatConfig config) : base(config)
    {
      displayFormatProvider = new TimeDateIntDisplayFormatProvider();
    }

    /// <summary>
    /// Format the byte array data received from the KLine adapter
    /// </summary>
    /// <param name="receivedData">The read data.</param>
    public override uint Format(byte[] receivedData)
    {
      // Pre-formatting may replace the array through ref; four bytes must remain for the indexing
      // below.
      DoPreFormatting(ref receivedData);

      UInt32 formattedData;
      //Little endian for V2400, big endian otherwise
      if (Config.TachoId == Common.XCut.Enum.EnumSupportedTachographModel.V2400)
      {
          // Bytes 01 02 03 04 give 0x04030201 on this path.
          formattedData = (UInt32)receivedData[0] +
                     (((UInt32)receivedData[1]) << 8) +
                     (((UInt32)receivedData[2]) << 16) +
                     (((UInt32)receivedData[3]) << 24);
      }
      else
      {
           // The same bytes give 0x01020304 on this path.
           formattedData = (UInt32)receivedData[3] +
                     (((UInt32)receivedData[2]) << 8) +
                     (((UInt32)receivedData[1]) << 16) +
                     (((UInt32)receivedData[0]) << 24);
      }
      return formattedData;
    }

    public override string GetDisplayFormat(uint value)
    {
      string formattedDisplay = string.Empty;

      formattedDisplay = displayFormatProvider.Format(value);

      return formattedDisplay;
    }
  } //End of class
}
