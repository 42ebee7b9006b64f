/*
 * Wraps a sensor OS identifier as bytes: a new 2-byte array by default, or the caller's array
 * stored unchanged.
 */
using Fenmerex.WP.Common.Annex1bDataDefinitions.BaseClasses;

namespace Fenmerex.WP.Common.Annex1bDataDefinitions
{
    public class SensorOSIdentifierDefinition : MimicType<byte[]>
    {
        public SensorOSIdentifierDefinition()
        {
            Value = new byte[2];
        }

        public SensorOSIdentifierDefinition(byte[] initVal)
        {
            Value = initVal;
        }
    }
}
