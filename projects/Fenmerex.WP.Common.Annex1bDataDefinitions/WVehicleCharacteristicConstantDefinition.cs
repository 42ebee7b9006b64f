/*
 * Holds a vehicle characteristic constant as a ushort (0 to 65535) in MimicType, defaulting to 0.
 */
namespace Fenmerex.WP.Common.Annex1bDataDefinitions
{
    public class WVehicleCharacteristicConstantDefinition : BaseClasses.MimicType<ushort>
    {
        public WVehicleCharacteristicConstantDefinition(ushort initVal)
        {
            Value = initVal;
        }

        public WVehicleCharacteristicConstantDefinition()
        {
            Value = 0;
        }
    }
}
