/*
 * Decodes a 16-bit unsigned parameter read over the KLine adapter and turns it into display text
 * whose form depends on Config.Rdi. Format reads one or two bytes and may scale by 8 for the V2400
 * model. GetDisplayFormat then picks one branch per Rdi: bit flags, a division by 8, the high
 * byte, a fixed three- or four-decimal rendering, or the plain number. The two decimal helpers do
 * the scaling and rounding, and the display branches pad their output.
 */
using System;
using System.Diagnostics;
using Fenmerex.WP.Common.Services.Contracts.KLine.Parameters.DataModels;
using Fenmerex.WP.Common.Services.Contracts.KLine.Parameters.ReadFormatProviders;
using Fenmerex.WP.Common.Services.Contracts.KLine.Parameters.Helpers;
using Fenmerex.WP.Common.Services.Contracts.KLine.Parameters.WriteFormatProviders;
using Fenmerex.WP.Common.Services.Libraries.KLine.Parameters.DisplayFormatProviders;
using Fenmerex.WP.Common.XCut.Enum;

namespace Fenmerex.WP.Common.Services.Libraries.KLine.Parameters.ReadFormatProviders
{
  public class ShortIntReadFormatProvider : DataTypeReadFormatProviderBase<ushort>, IShortIntReadFormatProvider<ushort>
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="ShortIntReadFormatProvider" /> class.
    /// </summary>
    public ShortIntReadFormatProvider(IFormatConfig config) : base(config)
    {
    }

    /// <summary>
    /// Format the byte array data received from the KLine adapter
    /// </summary>
    /// <param name="receivedData">The read data.</param>
    public override ushort Format(byte[] receivedData)
    {
      UInt16 formattedData = 0;
      DoPreFormatting(ref receivedData);

      if (Config.Rdi == 0xFD19)
      {
        // For this Rdi only the first byte is used, so 0x2A followed by anything reads as 42.
        formattedData = (UInt16)receivedData[0];
      }
      else
      {
        // Otherwise the first byte is the high byte: 0x01 0x2C gives 300.
        formattedData = (UInt16)(receivedData[0] * 256 + receivedData[1]);
      }

      // The cast cuts the product to 16 bits, so values above 8191 wrap; 1000 becomes 8000.
      if (Config.Rdi == 0x001C && Config.TachoId == EnumSupportedTachographModel.V2400)
      {
          //TGD-899 : V2400's factor adjustment
          formattedData = (UInt16)(formattedData * 8);          
      }

      return formattedData;
    }

    //TGD-592
    private string DisplayFormatTCO1AndWakeUpD3(UInt16 val)
    {
      var formattedDisplay = string.Empty;

      // GetBytes follows the machine's byte order, so reversing on little-endian hosts makes index
      // 0 the high byte on every host.
      byte[] bytes = BitConverter.GetBytes(val);

      if (BitConverter.IsLittleEndian)
        Array.Reverse(bytes);

      byte[] bigEndian = bytes;

      //TGD-592
      switch (Config.ParameterId)
      {
        // Parameter identifiers other than 112 and 113 return the empty string. For 0x0140, 112
        // reads bit 0 of 0x01 and 113 reads bit 0x40 of 0x40, so both give "1".
        case 112: //TCO1 param   -  byte1 =0 ,  first bit mask is 1         Earlier V1400-V2400
          // Tests bit 0 of the high byte.
          formattedDisplay = Convert.ToBoolean((UInt16)(bigEndian[0] & 0x01)) ? "1" : "0";
          break;
        case 113: //TCO1 param   -   if byte 2=0, >=V 4.0  , if byte 2 =3 : >= V 5.2 supports D3. else <=V 3.1 represention of TCO1[2:1] &&  byte2= 64 check
          // Masking with 0xFF leaves the low byte as it is; only bit 0x40 decides the result, so
          // 0x00BF gives "0".
          formattedDisplay = Convert.ToBoolean((UInt16)(bigEndian[1] & 0xFF) & 0x40) ? "1" : "0";
          break;
      }

      return formattedDisplay;
    }

    public override string GetDisplayFormat(UInt16 value)
    {
      Trace.WriteLine("[ShortIntReadFormatProvider.GetDisplayFormat]-Method Entered:");
      Trace.WriteLine("Value=" + Convert.ToString(value));
      string formattedDisplay = string.Empty;

    //TGD-592    
    if(Config.Rdi==0xFD3A)
    {
      // Only Rdi 0xFD3A takes the bit-flag path, and its result also depends on
      // Config.ParameterId.
      formattedDisplay = DisplayFormatTCO1AndWakeUpD3(value);      
    }
      //TGD-697: Vehicle Parameters: Wronng value displayed for L Factor , should be Dec 0
    else if (Config.Rdi == 0x001C || Config.Rdi==0xF91C)
    {
      Trace.WriteLine("LFactor param, divide by 8 for display:");
      // Integer division drops the remainder, so 100 shows as 12. For V2400 reads of 0x001C,
      // Format has already multiplied by 8, so values read below 8192 show as read.
      formattedDisplay = Convert.ToString(value/8);
      Trace.WriteLine("Display value=" + formattedDisplay);
    }
    else if (Config.Rdi == 0xF92C) //RdiWithdownloadInterval
    {
       // Keeps only the high byte: 0x0A05 shows as 10.
       var withDownloadInterval = (byte)((value & 0xFF00)>>8);
       formattedDisplay = Convert.ToString(withDownloadInterval);
    }
    else if (Array.IndexOf(new int[] { 0x00A7, 0xFD1D, 0xF91E, 0xFD0D, 0x001E,}, (int)Config.Rdi) > -1)
      {
          /***
           * Here you need a 3 decimal precision
           */
          var cultureInfo = System.Threading.Thread.CurrentThread.CurrentCulture;
          // The separator comes from the current culture, the same culture Convert.ToString uses
          // for the decimal, so the search below finds it.
          var info = cultureInfo.NumberFormat;

          string displayText = Convert.ToString(FormatShortIntTo3pointPrecision(value));

          // The substring includes the separator, so a length below 4 means fewer than three
          // decimals: "1.5" gets two zeros and becomes "1.500".
          int occurance = displayText.IndexOf(info.NumberDecimalSeparator);
          if (occurance > -1)
          {
              string substr = displayText.Substring(occurance);

              if (substr.Length < 4)
              {
                  displayText = displayText.PadRight(displayText.Length + 4 - substr.Length, '0');
              }
          }
          else
          {
              // A whole result such as 2 gains the separator and three zeros.
              displayText += info.NumberDecimalSeparator + "000";
          }
          formattedDisplay = displayText;

      }
      //TGD-898 : Display value with 4 decimal precision.
      else if (Config.Rdi == 0x00DE) //TyreCircumference
      {
          var cultureInfo = System.Threading.Thread.CurrentThread.CurrentCulture;
          var info = cultureInfo.NumberFormat;

          // Same padding as the three-decimal branch with one more digit: 1234 gives 0.1234, and
          // 20000 gives 2, which is padded to 2.0000.
          string displayText = Convert.ToString(FormatShortIntTo4pointPrecision(value));

          int occurance = displayText.IndexOf(info.NumberDecimalSeparator);
          if (occurance > -1)
          {
              string substr = displayText.Substring(occurance);

              if (substr.Length < 5)
              {
                  displayText = displayText.PadRight(displayText.Length + 5 - substr.Length, '0');
              }
          }
          else
          {
              displayText += info.NumberDecimalSeparator + "0000";
          }
          formattedDisplay = displayText;

      }
      //TGD-579
      else if (Config.Rdi == 0xFD19)
      {
        formattedDisplay = Convert.ToString(value);
      }
      else
      {  //TGD-582 
        formattedDisplay = Convert.ToString(value);
      }
      return formattedDisplay;
    }

    public decimal FormatShortIntTo3pointPrecision(UInt16 value)
    {
      var formattedDisplay = Convert.ToDecimal(value);

      try
      {
        // The divisor is the constant 1000, so any ushort divides to at most three decimals and
        // the rounding keeps it unchanged: 65535 gives 65.535.
        formattedDisplay = Math.Round(formattedDisplay/new decimal((double)1000), 3, MidpointRounding.AwayFromZero);
      }
      catch (DivideByZeroException)
      {
        formattedDisplay = new decimal(0);
      }

      return formattedDisplay;
    }

      public decimal FormatShortIntTo4pointPrecision(UInt16 value)
      {
          var formattedDisplay = Convert.ToDecimal(value);

          try
          {
              // Likewise 10000 leaves at most four decimals: 12345 gives 1.2345.
              formattedDisplay = Math.Round(formattedDisplay / new decimal((double)10000), 4, MidpointRounding.AwayFromZero);
          }
          catch (DivideByZeroException)
          {
              formattedDisplay = new decimal(0);
          }

          return formattedDisplay;
      }
  }


}
