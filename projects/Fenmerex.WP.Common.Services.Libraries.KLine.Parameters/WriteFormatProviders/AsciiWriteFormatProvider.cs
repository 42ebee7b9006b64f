using Fenmerex.WP.Common.Services.Contracts.KLine.Parameters.DataModels;
using Fenmerex.WP.Common.Services.Contracts.KLine.Parameters.WriteFormatProviders;
using Fenmerex.WP.Common.Services.Contracts.KLine.Parameters.FormatVariationProviders;
using Fenmerex.WP.Common.Services.Contracts.KLine.Parameters.Helpers;
using Fenmerex.WP.Common.Services.Libraries.KLine.Messaging;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Common.XCut.SyleliaExceptions;

namespace Fenmerex.WP.Common.Services.Libraries.KLine.Parameters.WriteFormatProviders
{
  public class AsciiWriteFormatProvider : DataTypeWriteFormatProviderBase<string>, IAsciiWriteFormatProvider
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="AsciiWriteFormatProvider" /> class.
    /// </summary>
    public AsciiWriteFormatProvider(IFormatConfig config) : base(config)
    {
    }

    public override byte[] Format(string value)
    {
      // The output is always exactly Config.Size bytes. Shorter text is padded with spaces, and
      // longer text is cut to Size.
      byte[] formattedData = new byte[Config.Size];

      if (value.Length < Config.Size)
      {
        value = value.PadRight((int) Config.Size, ' ');
      }
      for (int i = 0; i < Config.Size; i++)
      {
        // Each char is cast directly to a byte, so characters above 0xFF lose their high bits.
        formattedData[i] = (byte)value[i];
      }

      DoPostFormatting(ref formattedData);

      return formattedData;
    }

    /// <summary>
    /// Replaces one character of the ECU hardware number with the CAN bus type. It is at index 11
    /// when the number starts with "1390" and at index 14 otherwise. The value must be long enough
    /// for that index, and a multi-character canbusTypeValue lengthens the string.
    /// </summary>
    public string Update1324EcuHardwareNumberWithCanbusType(string value, string canbusTypeValue)
    {
        string result = string.Empty;
        System.Diagnostics.Trace.WriteLine("[AsciiWriteFormatProvider]Update1324EcuHardwareNumberWithCanbusType() Method Entered.");
        string first4chars = value.Substring(0, 4);

        if (first4chars == "1390") //Update the 11th character index, replace the existing character with the new Canbustype selected by the user
        {
            System.Diagnostics.Trace.WriteLine("1390 variant 1324, updating 11th character in ECUHardwareNumber, with CanBusType=" + canbusTypeValue);
            value = value.Remove(11, 1);
            value = value.Insert(11, canbusTypeValue);

            result = value;
        }
        else //Update the 14th character index, replace the existing character with the new Canbustype selected by the user
        {
            System.Diagnostics.Trace.WriteLine("1324, updating 14th character in ECUHardwareNumber, with CanBusType=" + canbusTypeValue);
            value = value.Remove(14, 1);
            value = value.Insert(14, canbusTypeValue);

            result = value;
        }
        return result;
    }
  }
}
