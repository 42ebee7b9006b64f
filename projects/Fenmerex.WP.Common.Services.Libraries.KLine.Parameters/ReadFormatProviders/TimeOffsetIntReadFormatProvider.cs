using System;
using Fenmerex.WP.Common.Services.Contracts.KLine.Parameters.DataModels;
using Fenmerex.WP.Common.Services.Contracts.KLine.Parameters.ReadFormatProviders;
using Fenmerex.WP.Common.Services.Contracts.KLine.Parameters.Helpers;
using Fenmerex.WP.Common.Services.Contracts.KLine.Parameters.WriteFormatProviders;
using Fenmerex.WP.Common.Services.Libraries.KLine.Parameters.DisplayFormatProviders;

namespace Fenmerex.WP.Common.Services.Libraries.KLine.Parameters.ReadFormatProviders
{
  /// <summary>
  /// Reads a four-byte little-endian time offset. A negative offset is reported to the database
  /// only through IsNegativeTimeOffset.
  /// </summary>
  public class TimeOffsetIntReadFormatProvider : DataTypeReadFormatProviderBase<UInt32>, ITimeOffsetIntReadFormatProvider<UInt32>
  {
    TimeOffsetIntDisplayFormatProvider displayFormatProvider;
    private bool IsNegativeTimeOffset = false;
    /// <summary>
    /// Initializes a new instance of the <see cref="TimeOffsetIntReadFormatProvider" /> class.
    /// </summary>
    public TimeOffsetIntReadFormatProvider(IFormatConfig config) : base(config)
    {
      displayFormatProvider = new TimeOffsetIntDisplayFormatProvider();
    }

    /// <summary>
    /// Format the byte array data received from the KLine adapter
    /// </summary>
    /// <param name="receivedData">The read data.</param>
    public override UInt32 Format(byte[] receivedData)
    {
      DoPreFormatting(ref receivedData);

      UInt32 formattedData;
      UInt32 timeOffset = 0;

      // Little-endian order, so 10 00 00 00 gives 16.
      timeOffset = receivedData[0];
      timeOffset += (((UInt32)receivedData[1]) << 8);
      timeOffset += (((UInt32)receivedData[2]) << 16);
      timeOffset += (((UInt32)receivedData[3]) << 24);

      formattedData = timeOffset;

      return formattedData;
    }

    /// <summary>
    /// Within this class, this method is not called from Format, so IsNegativeTimeOffset stays
    /// false unless something else calls it.
    /// </summary>
    private void DoPostFormatting(ref uint timeOffset)
    {
      //TGD-236 : Internal for loop happens for F, partial downloads, thats why Minus should be considered.
      if (Config.Rdi == 0x00FC)
      {
        // For Rdi 0x00FC, the value 0xFEFFFFFF is treated as zero. Values above int.MaxValue are
        // two's-complement negatives and are replaced by their magnitude, so 0xFFFFFFF6 becomes 10
        // and the flag is set.
        if (timeOffset == 0xFEFFFFFF)
        {
          timeOffset = 0;
        }
        else
        {
          if (timeOffset > 2147483647) //Convert large value to minus value(negative)
          {
            timeOffset = uint.MaxValue - timeOffset + 1;
            IsNegativeTimeOffset = true;
          }
        }
      }
    }

    public override string GetDisplayFormat(UInt32 value)
    {
      string formattedDisplay = string.Empty;

      formattedDisplay = displayFormatProvider.Format(value);

      return formattedDisplay;
    }

    public override object GetDbFormattedValue(object value)
    {
      // When the flag is set, the stored magnitude is negated back, so 10 is stored as -10.
      if (IsNegativeTimeOffset)
      {
        var vt = Convert.ToInt32(value);
        vt = Convert.ToInt32(vt*-1);
        return vt;
      }

      return value;
    }
  } //End of class
}
