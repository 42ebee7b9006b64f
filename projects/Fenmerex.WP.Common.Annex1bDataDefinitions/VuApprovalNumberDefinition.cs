/*
 * Wraps a Vu approval number as bytes: 8 new bytes by default, or the caller's array stored
 * unchanged.
 */
using Fenmerex.WP.Common.Annex1bDataDefinitions.BaseClasses;

namespace Fenmerex.WP.Common.Annex1bDataDefinitions
{
    public class VuApprovalNumberDefinition : MimicType<byte[]>
    {
        public VuApprovalNumberDefinition()
        {
            Value = new byte[8];
        }

        public VuApprovalNumberDefinition(byte[] initVal)
        {
            Value = initVal;
        }
    }
}
