/*
 * Wraps an ExtendedSerialNumberDefinition as a sensor serial number. It holds either the caller's
 * instance itself or, from the parameterless constructor, a freshly built default one.
 */
using Fenmerex.WP.Common.Annex1bDataDefinitions.BaseClasses;

namespace Fenmerex.WP.Common.Annex1bDataDefinitions
{
    public class SensorSerialNumberDefinition : MimicType<ExtendedSerialNumberDefinition>
    {
        public SensorSerialNumberDefinition(ExtendedSerialNumberDefinition initVal)
        {
            Value = initVal;
        }

        public SensorSerialNumberDefinition()
        {
            Value = new ExtendedSerialNumberDefinition();
        }
    }
}
