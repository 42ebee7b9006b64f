/*
 * Wraps a byte array as an RSA private exponent: a new 128-byte array by default, or the caller's
 * array as given, of any length.
 */
using Fenmerex.WP.Common.Annex1bDataDefinitions.BaseClasses;

namespace Fenmerex.WP.Common.Annex1bDataDefinitions
{
    public class RSAKeyPrivateExponentDefinition : MimicType<byte[]>
    {
        public RSAKeyPrivateExponentDefinition()
        {
            Value = new byte[128];
        }

        public RSAKeyPrivateExponentDefinition(byte[] initVal)
        {
            Value = initVal;
        }
    }
}
