/*
 * Passes the extracted, possibly reversed data bytes through unchanged and leaves all display
 * formatting to a ByteArrayDisplayFormatProvider, which receives the provider's Config.
 */
using Fenmerex.WP.Common.Services.Contracts.KLine.Parameters.DataModels;
using Fenmerex.WP.Common.Services.Contracts.KLine.Parameters.ReadFormatProviders;
using Fenmerex.WP.Common.Services.Libraries.KLine.Parameters.DisplayFormatProviders;

namespace Fenmerex.WP.Common.Services.Libraries.KLine.Parameters.ReadFormatProviders
{
    /// <summary>
    /// Provides formatting data received in binary<see cref="EnumDataType.ByteArray"/> format.
    /// </summary>
    public class ByteArrayReadFormatProvider : DataTypeReadFormatProviderBase<byte[]>,
        IByteArrayReadFormatProvider<byte[]>
    {
        /// <summary>
        /// Created once per provider in the constructor and reused for every GetDisplayFormat call.
        /// </summary>
        private readonly ByteArrayDisplayFormatProvider displayFormatProvider;

        public ByteArrayReadFormatProvider(IFormatConfig config) : base(config)
        {
            displayFormatProvider = new ByteArrayDisplayFormatProvider();
        }

        public override byte[] Format(byte[] receivedData)
        {
            DoPreFormatting(ref receivedData);

            return receivedData;
        }

        public override string GetDisplayFormat(byte[] value)
        {
            string sValue = string.Empty;

            // The empty starting value is always overwritten, so the result is whatever the
            // display provider returns for this value and Config.
            sValue = displayFormatProvider.Format(value, Config);

            return sValue;
        }
    }
}
