/*
 * Wraps one byte as an equipment type, 0 by default. The card-type and equipment-type fields of
 * several classes here use it.
 */
using Fenmerex.WP.Common.Annex1bDataDefinitions.BaseClasses;
using Fenmerex.WP.Common.Annex1bDataDefinitions.Interfaces;

namespace Fenmerex.WP.Common.Annex1bDataDefinitions
{
    public class EquipmentTypeDefinition : MimicType<byte>
    {
        public EquipmentTypeDefinition() 
        {
            this.Value = 0;
        }

        public EquipmentTypeDefinition(byte initVal)
        {
            this.Value = initVal;
        }
    }
}
