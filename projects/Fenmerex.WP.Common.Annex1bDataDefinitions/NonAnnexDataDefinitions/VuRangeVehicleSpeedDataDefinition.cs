/*
 * Wraps a list of one-byte vehicle speed range values. The default is an empty list; the other
 * constructor shares the given list.
 */
using Fenmerex.WP.Common.Annex1bDataDefinitions.BaseClasses;
using System.Collections.Generic;

namespace Fenmerex.WP.Common.Annex1bDataDefinitions.NonAnnexDataDefinitions 
{
	public class VuRangeVehicleSpeedDataDefinition : MimicType<List<byte>>
	{
		public VuRangeVehicleSpeedDataDefinition() 
		{
			this.Value = new List<byte>();
		}
		public VuRangeVehicleSpeedDataDefinition(List<byte> initVal) 
		{
			this.Value = initVal;
		}
	}
}
