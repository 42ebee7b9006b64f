/*
 * Wraps a byte array that defaults to eight zero bytes; the other constructor keeps the given
 * array without checking its length.
 */
using Fenmerex.WP.Common.Annex1bDataDefinitions.BaseClasses;

namespace Fenmerex.WP.Common.Annex1bDataDefinitions
{
    public class CardApprovalNumberDefinition : MimicType<byte[]>
    {
        public CardApprovalNumberDefinition()
        {
            Value = new byte[8];
        }

        public CardApprovalNumberDefinition(byte[] initVal)
        {
            Value = initVal;
        }
    }
}
