/*
 * Wraps a 32-bit high-resolution odometer reading in MimicType. The parameterless constructor
 * starts it at zero.
 */
using System;
using Fenmerex.WP.Common.Annex1bDataDefinitions.BaseClasses;

namespace Fenmerex.WP.Common.Annex1bDataDefinitions 
{
	public class HighResOdometerDefinition : MimicType<UInt32>
	{
		public HighResOdometerDefinition(UInt32 initVal) 
		{
			this.Value = initVal;
		}
        public HighResOdometerDefinition() 
		{
			this.Value = (UInt32)0;
		}
	}
}
