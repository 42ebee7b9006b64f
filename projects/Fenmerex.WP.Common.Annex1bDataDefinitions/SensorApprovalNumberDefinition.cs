/*
 * Wraps a sensor approval number as a byte array: 8 new bytes by default, or the caller's array as
 * given, with no length check.
 */
using Fenmerex.WP.Common.Annex1bDataDefinitions.BaseClasses;

namespace Fenmerex.WP.Common.Annex1bDataDefinitions
{
    public class SensorApprovalNumberDefinition : MimicType<byte[]>
    {
        public SensorApprovalNumberDefinition()
        {
            Value = new byte[8];
        }

        public SensorApprovalNumberDefinition(byte[] initVal)
        {
            Value = initVal;
        }
    }
}
