namespace Fenmerex.WP.Common.Services.Libraries.SE5000ConfigurationFileParser
{
    using System;
    using System.Text;

    /// <summary>
    ///     The converter.
    /// </summary>
    public class Converter
    {
        #region Public Methods

        /// <summary>
        ///     The byte array to string.
        /// </summary>
        /// <param name="ba">
        ///     The ba.
        /// </param>
        /// <returns>
        ///     The System.String.
        /// </returns>
        public static string ByteArrayToString(byte[] ba)
        {
            // A null array yields an empty string rather than throwing, so callers can log blocks
            // whose Data was never set.
            string hex = string.Empty;
            if (ba != null)
            {
                StringBuilder hexString = new StringBuilder(ba.Length * 2);
                foreach (byte b in ba)
                {
                    // Two lowercase hex digits per byte with no separator, then upper-cased; for
                    // example { 0xF1, 0x86 } becomes "F186".
                    hexString.AppendFormat("{0:x2}", b);
                }

                hex = hexString.ToString().ToUpper();
            }

            return hex;
        }

        #endregion
    }
}
