/*
 * Wraps a byte array as an RSA public exponent, defaulting to a new 8-byte array; the array
 * constructor stores its argument unchecked, whatever its length.
 */
using Fenmerex.WP.Common.Annex1bDataDefinitions.BaseClasses;

namespace Fenmerex.WP.Common.Annex1bDataDefinitions
{
    public class RSAKeyPublicExponentDefinition : MimicType<byte[]>
    {
        public RSAKeyPublicExponentDefinition()
        {
            Value = new byte[8];
        }

        public RSAKeyPublicExponentDefinition(byte[] initVal)
        {
            Value = initVal;
        }
    }
}
