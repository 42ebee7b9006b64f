/*
 * Wraps an extended serial number in MimicType. Without an argument, Value gets a new
 * ExtendedSerialNumberDefinition; otherwise it gets the supplied one.
 */
namespace Fenmerex.WP.Common.Annex1bDataDefinitions
{
    public class VuSerialNumberDefinition : BaseClasses.MimicType<ExtendedSerialNumberDefinition>
    {
        public VuSerialNumberDefinition(ExtendedSerialNumberDefinition initVal)
        {
            Value = initVal;
        }

        public VuSerialNumberDefinition()
        {
            Value = new ExtendedSerialNumberDefinition();
        }
    }
}
