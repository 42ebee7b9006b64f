/*
 * Wraps a 16-bit constant of the recording equipment in MimicType. When built without a value, it
 * holds zero.
 */
using System;
using Fenmerex.WP.Common.Annex1bDataDefinitions.BaseClasses;
namespace Fenmerex.WP.Common.Annex1bDataDefinitions
{
	public class KConstantOfRecordingEquipmentDefinition : MimicType<UInt16>
	{
		public KConstantOfRecordingEquipmentDefinition(UInt16 initVal) 
		{
			this.Value = initVal;
		}
        public KConstantOfRecordingEquipmentDefinition() 
		{
			this.Value = 0;
		}
	}
}
