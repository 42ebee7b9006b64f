/*
 * Wraps a sensor SC identifier as bytes: 8 new bytes by default, or the caller's array as given,
 * with its length unchecked.
 */
using Fenmerex.WP.Common.Annex1bDataDefinitions.BaseClasses;

namespace Fenmerex.WP.Common.Annex1bDataDefinitions
{
    public class SensorSCIdentifierDefinition : MimicType<byte[]>
    {
        public SensorSCIdentifierDefinition()
        {
            Value = new byte[8];
        }

        public SensorSCIdentifierDefinition(byte[] initVal)
        {
            Value = initVal;
        }
    }
}
