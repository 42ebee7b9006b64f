/*
 * Wraps a 32-bit high-resolution trip distance in MimicType. It starts at zero when built without
 * a value.
 */
using System;
using Fenmerex.WP.Common.Annex1bDataDefinitions.BaseClasses;
namespace Fenmerex.WP.Common.Annex1bDataDefinitions
{
	public class HighResTripDistanceDefinition : MimicType<UInt32>
	{
		public HighResTripDistanceDefinition(UInt32 initVal) 
		{
			this.Value = initVal;
		}
        public HighResTripDistanceDefinition() 
		{
			this.Value = 0;
		}
	}
}
