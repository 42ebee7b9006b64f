/*
 * Holds a vehicle identification number as a byte array, 17 new bytes by default; the array
 * constructor does not check length.
 */
using Fenmerex.WP.Common.Annex1bDataDefinitions.BaseClasses;

namespace Fenmerex.WP.Common.Annex1bDataDefinitions
{
    public class VehicleIdentificationNumberDefinition : MimicType<byte[]>
    {
        public VehicleIdentificationNumberDefinition()
        {
            Value = new byte[17];
        }

        public VehicleIdentificationNumberDefinition(byte[] initVal)
        {
            Value = initVal;
        }
    }
}
