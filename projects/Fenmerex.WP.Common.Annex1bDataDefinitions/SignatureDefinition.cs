/*
 * Holds a signature as a byte array: 128 new bytes by default, or the caller's array unchanged and
 * of any length.
 */
using Fenmerex.WP.Common.Annex1bDataDefinitions.BaseClasses;

namespace Fenmerex.WP.Common.Annex1bDataDefinitions
{
    public class SignatureDefinition : MimicType<byte[]>
    {
        public SignatureDefinition()
        {
            Value = new byte[128];
        }

        public SignatureDefinition(byte[] initVal)
        {
            Value = initVal;
        }
    }
}
