/*
 * Wraps a byte array that defaults to two zero bytes; the other constructor keeps the given array
 * at its own length.
 */
using Fenmerex.WP.Common.Annex1bDataDefinitions.BaseClasses;

namespace Fenmerex.WP.Common.Annex1bDataDefinitions
{
    public class CardStructureVersionDefinition : MimicType<byte[]>
    {
        public CardStructureVersionDefinition()
        {
            Value = new byte[2];
        }

        public CardStructureVersionDefinition(byte[] initVal)
        {
            Value = initVal;
        }
    }
}
