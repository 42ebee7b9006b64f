using System;
using Fenmerex.WP.Common.Services.Contracts.KLine.Parameters.DataModels;
using Fenmerex.WP.Common.Services.Contracts.KLine.Parameters.WriteFormatProviders;
using Fenmerex.WP.Common.Services.Contracts.KLine.Parameters.FormatVariationProviders;
using Fenmerex.WP.Common.Services.Contracts.KLine.Parameters.Helpers;
using Fenmerex.WP.Common.Services.Libraries.KLine.Messaging;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Common.XCut.SyleliaExceptions;

namespace Fenmerex.WP.Common.Services.Libraries.KLine.Parameters.WriteFormatProviders
{
  public class ByteArrayWriteFormatProvider : DataTypeWriteFormatProviderBase<byte[]>, IByteArrayWriteFormatProvider
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="ByteArrayWriteFormatProvider" /> class.
    /// </summary>
    public ByteArrayWriteFormatProvider(IFormatConfig config) : base(config)
    {
    }

    public override byte[] Format(byte[] byteArray)
    {
      byte[] formattedData = new byte[Config.Size];

      // A length mismatch is rejected rather than padded or truncated.
      if (byteArray.Length != Config.Size)
      {
        throw new SyleliaException("[ERROR][KLine.Parameters.WriteFormatProviders.ByteArrayWriteFormatProvider] Message=Provided byte[] value length=" + byteArray.Length + " does not match parameter size=" + Config.Size + ".", EnumErrorCode.IncorrectSwVersion, new SyleliaAppExtendedExceptionInfo());
      }

      // This uses the caller's array rather than a copy, so the fix-ups below also change
      // byteArray.
      formattedData = byteArray;

      //TGD-930 : Chk FPI version, Returned Vehiclewat Byte 3 for some 1.2,1.3,1.4 versions downloaded w OBD2
      if (Config.ParameterId == 0x61)
      {
          //FPI parameter
          switch (Config.NormalisedSwVersion)
          {
              case "1.0":
                  {
                      //interval
                      formattedData[5] = 0x00; //Per code analysis, it should be set to zero for V1.0 parameter.
                      break;
                  }
              case "1.2":
              case "1.3":
              case "1.4":
                  {
                      // For versions 1.2 to 1.4, a zero byte 5 is filled from byte 3. A non-zero
                      // byte 5 is kept as it is.
                      if (formattedData[5] == 0x00)
                          formattedData[5] = formattedData[3];
                      break;
                  }
          }
      }

      DoPostFormatting(ref formattedData);

      return formattedData;
    }
  } //End of class
}
