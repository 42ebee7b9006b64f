/*
 * Wraps a 16-bit count of card vehicle records in MimicType, ranging from 0 to 65535 and zero by
 * default.
 */
using System;
using Fenmerex.WP.Common.Annex1bDataDefinitions.BaseClasses;
namespace Fenmerex.WP.Common.Annex1bDataDefinitions 
{
	public class NoOfCardVehicleRecordsDefinition : MimicType<UInt16>
	{
		public NoOfCardVehicleRecordsDefinition(UInt16 initVal) 
		{
			this.Value = initVal;
		}
        public NoOfCardVehicleRecordsDefinition() 
		{
			this.Value = 0;
		}
	}
}
