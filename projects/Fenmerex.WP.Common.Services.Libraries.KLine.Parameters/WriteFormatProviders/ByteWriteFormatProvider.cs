/*
 * Packs a single byte value into the one-byte array written to the device, with an optional
 * customer-type translation. For the V1400 and V2200 models and parameter 0xC2 only, the value is
 * remapped by the numeric software version in Config. Versions up to 28 turn letter codes into
 * numeric codes, later versions turn numeric codes into letters, and unknown values fall back to a
 * fixed byte. The two mapping methods hold the same rules, and the base post-formatting step runs
 * last in every case.
 */
using System;
using System.Diagnostics;
using Fenmerex.WP.Common.Services.Contracts.KLine.Parameters.DataModels;
using Fenmerex.WP.Common.Services.Contracts.KLine.Parameters.WriteFormatProviders;
using Fenmerex.WP.Common.Services.Contracts.KLine.Parameters.FormatVariationProviders;
using Fenmerex.WP.Common.Services.Contracts.KLine.Parameters.Helpers;
using Fenmerex.WP.Common.Services.Libraries.KLine.Messaging;
using Fenmerex.WP.Common.XCut.Enum;
using Kline.Parameters.Additional.ValueLists;
using Fenmerex.WP.Common.XCut.SyleliaExceptions;

namespace Fenmerex.WP.Common.Services.Libraries.KLine.Parameters.WriteFormatProviders
{
  public class ByteWriteFormatProvider : DataTypeWriteFormatProviderBase<byte>, IByteWriteFormatProvider
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="ByteWriteFormatProvider" /> class.
    /// </summary>
    public ByteWriteFormatProvider(IFormatConfig config) : base(config)
    {
    }

    /// <summary>
    /// Every other model, and every parameter other than 0xC2, writes the value unchanged.
    /// </summary>
    public override byte[] Format(byte value)
    {
      byte[] formattedData = new byte[1];

      formattedData[0] = value;

      //TGD-633 Mapping Customertyple vs Download tool codes
      if (Config.TachoId == EnumSupportedTachographModel.V1400)
      {
        // The mapping writes into formattedData[0]; both methods change only the first element,
        // even though the array is passed by ref.
        CheckMapCustomerTypeValue(value, ref formattedData);
      }
      //TGD-838
      else if (Config.TachoId == EnumSupportedTachographModel.V2200)
      {
        CheckMap2200CustomerTypeValue(value, ref formattedData);
      }

      // With a single-byte array, reversing a reversed data packet leaves the content as it is.
      DoPostFormatting(ref formattedData);

      return formattedData;
    }

    /// <summary>
    /// NormalisedSwVersion must parse as a byte (0 to 255), or an SyleliaException is thrown. Versions
    /// below 26 and versions 26 to 28 map letters to numeric codes. Later versions map those
    /// numeric codes back to letters.
    /// </summary>
    private void CheckMapCustomerTypeValue(byte value, ref byte[] formattedData)
    {
      //Customer Type TGD-633
      if (Config.ParameterId == 0xC2)
      {
        Trace.WriteLine("[ByteWriteFormatProvider]CheckMapCustomerTypeValue() Entered Method.");
        Trace.WriteLine("Source value=" + value);
        // Stays 0 only until the parse below; a failed parse throws before any branch uses it.
        byte VersionToParseByte = 0;
        bool isKnownCustomerType = false;
        var ParameterValues = new ParameterValues();

        // A dotted version such as "1.2", or "300", fails here and throws.
        if ( !byte.TryParse(Config.NormalisedSwVersion, out VersionToParseByte))
        {
            throw new SyleliaException(string.Format("Failure trying to parse an 2400's version number of: {0}.", Config.NormalisedSwVersion), EnumErrorCode.IncorrectSwVersion, new SyleliaAppExtendedExceptionInfo());
        }
        
        
        // For example, version 20 with value 'M' writes 0x03, and a value that is neither in
        // customerTypeOld nor one of S, M or G writes 0x00.
        if (VersionToParseByte < 26) //Version 14-25
        {
          byte fallbackValue = 0x00;
          foreach (ParameterValues.Values item in ParameterValues.customerTypeOld)
          {
            // A value found in the version's list is kept unchanged unless the letter or code
            // mapping below applies. A value in neither falls back to fallbackValue.
            if (value == Convert.ToByte(item.Value)) //First priority
              isKnownCustomerType = true;
          }

          // A letter found here counts as known even when customerTypeOld does not list it, so it
          // never reaches the fallback.
          if (Array.IndexOf(new byte[] { (byte)'S', (byte)'M', (byte)'G' }, value) > -1)
          {
            switch (value)
            {
              case (byte)'S':
                formattedData[0] = 0x02;
                break;
              case (byte)'M':
                formattedData[0] = 0x03;
                break;
              case (byte)'G':
                formattedData[0] = 0x04;
                break;
            }
            isKnownCustomerType = true;
          }
          if (!isKnownCustomerType)
            formattedData[0] = fallbackValue;
        }
        else if (VersionToParseByte >= 26 && VersionToParseByte <= 28) //Version 26-28
        {
          // Versions 26 to 28 keep the 0x00 fallback but check against customerTypeOldV30.
          byte fallbackValue = 0x00;
          foreach (ParameterValues.Values item in ParameterValues.customerTypeOldV30)
          {
            if (value == Convert.ToByte(item.Value)) //First priority
              isKnownCustomerType = true;
          }

          //87,90 new customertype
          if (Array.IndexOf(new byte[] { (byte)'S', (byte)'M', (byte)'G', (byte)'W', (byte)'Z' }, value) > -1)
          {
            // Adds W as 0x05 and Z as 0x07 to the three older mappings; version 27 with 'Z' writes
            // 0x07.
            switch (value)
            {
              case (byte)'S':
                formattedData[0] = 0x02;
                break;
              case (byte)'M':
                formattedData[0] = 0x03;
                break;
              case (byte)'G':
                formattedData[0] = 0x04;
                break;
              case (byte)'W':
                formattedData[0] = 0x05;
                break;
              case (byte)'Z':
                formattedData[0] = 0x07;
                break;
            }
            isKnownCustomerType = true;
          }
          if (!isKnownCustomerType)
            formattedData[0] = fallbackValue;
        }
        else //New Customer types
        {
          // From version 29 up, the fallback is the letter 'Y' instead of 0x00.
          var fallbackValue = (byte)'Y';
          foreach (ParameterValues.Values item in ParameterValues.customerTypeNew)
          {
            if (value == Convert.ToByte(item.Value)) //First priority
              isKnownCustomerType = true;
          }

          // The reverse direction: the numeric codes produced for older versions turn back into
          // their letters, so version 30 with 0x05 writes 'W'.
          if (Array.IndexOf(new byte[] { 0x02, 0x03, 0x04, 0x05, 0x07 }, value) > -1)
          {
            switch (value)
            {
              case (byte)0x02:
                formattedData[0] = (byte)'S';
                break;
              case (byte)0x03:
                formattedData[0] = (byte)'M';
                break;
              case (byte)0x04:
                formattedData[0] = (byte)'G';
                break;
              case (byte)0x05:
                formattedData[0] = (byte)'W';
                break;
              case (byte)0x07:
                formattedData[0] = (byte)'Z';
                break;
            }
            isKnownCustomerType = true;
          }
          if (!isKnownCustomerType)
            formattedData[0] = fallbackValue;
        }


        // Traced after mapping and fallback, so this shows the byte that goes on to
        // post-formatting.
        Trace.WriteLine("Mapped value=" + formattedData[0]);

      }

    }

    /// <summary>
    /// Applies the same version ranges, lists, mappings and fallbacks as CheckMapCustomerTypeValue;
    /// only the V2200 branch of Format calls it.
    /// </summary>
    private void CheckMap2200CustomerTypeValue(byte value, ref byte[] formattedData)
    {
      //Customer Type TGD-633
      if (Config.ParameterId == 0xC2)
      {
        Trace.WriteLine("[ByteWriteFormatProvider]CheckMapCustomerTypeValue() Entered Method.");
        Trace.WriteLine("Source value=" + value);
        byte VersionToParseByte = 0;
        bool isKnownCustomerType = false;
        var ParameterValues = new ParameterValues();

        // The same parse rule applies: a version that is not a whole number from 0 to 255 throws a
        // SyleliaException.
        if (!byte.TryParse(Config.NormalisedSwVersion, out VersionToParseByte))
        {
            throw new SyleliaException(string.Format("Failure trying to parse an 2400's version number of: {0}.", Config.NormalisedSwVersion), EnumErrorCode.IncorrectSwVersion, new SyleliaAppExtendedExceptionInfo());
        }
        
        // Below version 26, S, M and G become 0x02, 0x03 and 0x04; anything neither listed in
        // customerTypeOld nor one of those letters becomes 0x00.
        if (VersionToParseByte < 26) //Version 14-25
        {
          byte fallbackValue = 0x00;
          foreach (ParameterValues.Values item in ParameterValues.customerTypeOld)
          {
            if (value == Convert.ToByte(item.Value)) //First priority
            {
              isKnownCustomerType = true;
            }
          }

          // Matching one of these letters marks the value as known whatever the list holds.
          if (Array.IndexOf(new byte[] { (byte)'S', (byte)'M', (byte)'G' }, value) > -1)
          {
            switch (value)
            {
              case (byte)'S':
                formattedData[0] = 0x02;
                break;
              case (byte)'M':
                formattedData[0] = 0x03;
                break;
              case (byte)'G':
                formattedData[0] = 0x04;
                break;
            }
            isKnownCustomerType = true;
          }
          if (!isKnownCustomerType)
          {
            formattedData[0] = fallbackValue;
          }
        }
        else if (VersionToParseByte >= 26 && VersionToParseByte <= 28) //Version 26-28
        {
          byte fallbackValue = 0x00;
          foreach (ParameterValues.Values item in ParameterValues.customerTypeOldV30)
          {
            if (value == Convert.ToByte(item.Value)) //First priority
            {
              isKnownCustomerType = true;
            }
          }

          //87,90 new customertype
          if (Array.IndexOf(new byte[] { (byte)'S', (byte)'M', (byte)'G', (byte)'W', (byte)'Z' }, value) > -1)
          {
            // Versions 26 to 28 add W as 0x05 and Z as 0x07.
            switch (value)
            {
              case (byte)'S':
                formattedData[0] = 0x02;
                break;
              case (byte)'M':
                formattedData[0] = 0x03;
                break;
              case (byte)'G':
                formattedData[0] = 0x04;
                break;
              case (byte)'W':
                formattedData[0] = 0x05;
                break;
              case (byte)'Z':
                formattedData[0] = 0x07;
                break;
            }
            isKnownCustomerType = true;
          }
          if (!isKnownCustomerType)
          {
            formattedData[0] = fallbackValue;
          }
        }
        else //New Customer types
        {
          // Newer versions fall back to 'Y' rather than 0x00.
          var fallbackValue = (byte)'Y';
          foreach (ParameterValues.Values item in ParameterValues.customerTypeNew)
          {
            if (value == Convert.ToByte(item.Value)) //First priority
            {
              isKnownCustomerType = true;
            }
          }

          // Numeric codes map back to letters here, the inverse of the older versions' mapping.
          if (Array.IndexOf(new byte[] { 0x02, 0x03, 0x04, 0x05, 0x07 }, value) > -1)
          {
            switch (value)
            {
              case (byte)0x02:
                formattedData[0] = (byte)'S';
                break;
              case (byte)0x03:
                formattedData[0] = (byte)'M';
                break;
              case (byte)0x04:
                formattedData[0] = (byte)'G';
                break;
              case (byte)0x05:
                formattedData[0] = (byte)'W';
                break;
              case (byte)0x07:
                formattedData[0] = (byte)'Z';
                break;
            }
            isKnownCustomerType = true;
          }
          if (!isKnownCustomerType)
          {
            formattedData[0] = fallbackValue;
          }
        }
        // Traces the byte that will be written, after mapping or fallback.
        Trace.WriteLine("Mapped value=" + formattedData[0]);
      }
    }
  }
}
