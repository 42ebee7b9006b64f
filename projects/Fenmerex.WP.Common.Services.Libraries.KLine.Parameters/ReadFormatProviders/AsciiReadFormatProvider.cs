/*
 * Turns a received packet into an ASCII string and, for RDI 146 read under parameter 230, cuts one
 * character out of that string for display. Format first runs the base DoPreFormatting, which
 * extracts and may reverse the data bytes, then converts them with Utils.
 */
using Fenmerex.WP.Common.Services.Contracts.KLine.Parameters.DataModels;
using Fenmerex.WP.Common.Services.Contracts.KLine.Parameters.ReadFormatProviders;

namespace Fenmerex.WP.Common.Services.Libraries.KLine.Parameters.ReadFormatProviders
{
    /// <summary>
    /// Provides formatting data received in SAE ASCII<see cref="EnumDataType.Ascii"/> .(WIP)
    /// </summary>
    public class AsciiReadFormatProvider : DataTypeReadFormatProviderBase<string>,
        IAsciiReadFormatProvider<string>
    {

        public AsciiReadFormatProvider(IFormatConfig config) : base(config)
        {

        }

        public override string Format(byte[] receivedData)
        {
            DoPreFormatting(ref receivedData);

            return Utils.ConvertToAscii(receivedData);
        }

        public override string GetDisplayFormat(string value)
        {
            switch ((uint)Config.Rdi)
            {
                case 146: //CAN BUS TYPE
                    return DisplayFormat1324CanBusType(value);
            }
            return value;
        }

        public string DisplayFormat1324CanBusType(string value)
        {
            string sValueRead = string.Empty;
            // For any other parameter the result is an empty string, not the input value.
            if (Config.ParameterId == 230)
            {
                // Value needs at least four characters here, or Substring throws
                // ArgumentOutOfRangeException.
                string sBusTypeRead = value.Substring(0, 4);

                if (sBusTypeRead == "1390")
                {
                    // Strings starting with 1390 take the character at index 11 and so need at
                    // least 12 characters; all others take index 14 and need at least 15.
                    sValueRead = value.Substring(11, 1);
                }
                else
                {
                    sValueRead = value.Substring(14, 1);
                }
                return sValueRead;
            }

            return sValueRead;
        }
    }
}
