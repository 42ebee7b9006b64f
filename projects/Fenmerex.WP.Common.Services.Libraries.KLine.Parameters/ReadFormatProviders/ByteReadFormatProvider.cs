/*
 * Reads a single byte from the extracted packet and renders it as text. RDIs 21 and 63765 get an
 * offset, and RDI 64907 gets a one-value check.
 */
using System;
using Fenmerex.WP.Common.Services.Contracts.KLine.Parameters.DataModels;
using Fenmerex.WP.Common.Services.Contracts.KLine.Parameters.ReadFormatProviders;

namespace Fenmerex.WP.Common.Services.Libraries.KLine.Parameters.ReadFormatProviders
{
    /// <summary>
    /// Provides formatting data received in binary <see cref="EnumDataType.Byte"/> format.
    /// </summary>
    public class ByteReadFormatProvider : DataTypeReadFormatProviderBase<byte>,
        IByteReadFormatProvider<byte>
    {
        public ByteReadFormatProvider(IFormatConfig config) : base(config)
        {

        }

        public override byte Format(byte[] receivedData)
        {
            DoPreFormatting(ref receivedData);

            // Only the first byte after extraction is used; an empty extracted packet makes this
            // index throw IndexOutOfRangeException.
            return receivedData[0];
        }

        public override string GetDisplayFormat(byte value)
        {
            string sValue = string.Empty;
            if (Array.IndexOf(new int[] { 63765, 21 }, (int)Config.Rdi) > -1)
            {
                // The subtraction is done in int, so the result can be negative: 0x80 (128) gives
                // "3", 0x7D gives "0" and 0x10 gives "-109".
                sValue = Convert.ToString(value - (byte)0x7D);
            }
            else if (Config.Rdi == 64907)
            {
                // Only the value 1 is shown as is; any other byte, such as 0 or 2, is shown as
                // "?".
                switch (Convert.ToString(value))
                {
                    case "1":
                        sValue = "1";
                        break;
                    default:
                        sValue = "?";
                        break;
                }
            }
            else
            {
                sValue = Convert.ToString(value);
            }

            return sValue;
        }
    }
}
