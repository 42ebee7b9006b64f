/*
 * Stores a tyre size as bytes: 15 new bytes by default, or the caller's array as given.
 */
using Fenmerex.WP.Common.Annex1bDataDefinitions.BaseClasses;

namespace Fenmerex.WP.Common.Annex1bDataDefinitions
{
    public class TyreSizeDefinition : MimicType<byte[]>
    {
        public TyreSizeDefinition()
        {
            Value = new byte[15];
        }

        public TyreSizeDefinition(byte[] initVal)
        {
            Value = initVal;
        }
    }
}
