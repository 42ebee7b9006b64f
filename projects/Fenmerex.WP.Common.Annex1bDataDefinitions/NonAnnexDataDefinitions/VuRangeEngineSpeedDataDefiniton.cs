/*
 * Stores engine speed range bounds as 16-bit values scaled by eight. RPMRange converts them to and
 * from plain RPM.
 */
using Fenmerex.WP.Common.Annex1bDataDefinitions.BaseClasses;
using Fenmerex.WP.Common.Annex1bDataDefinitions.NonAnnexDataDefinitions.Interfaces;
using System;
using System.Collections.Generic;

namespace Fenmerex.WP.Common.Annex1bDataDefinitions.NonAnnexDataDefinitions
{
	public class VuRangeEngineSpeedDataDefiniton : MimicType<List<UInt16>>, IVuRangeEngineSpeedDataDefiniton
	{
		public List<UInt16> RPMRange
		{
			get
			{
				List<UInt16> values = new List<UInt16>();
				foreach (UInt16 value in this.Value)
				{
					// Integer division truncates, so a stored 8005 reads as 1000, just as 8000
					// does.
					values.Add(Convert.ToUInt16(value / 8));
				}
				return values;
			}
			set
			{
				// Overwrites existing entries by index and appends entries beyond the
				// current count; a byte index wraps after 255 entries.
				byte i = 0;

				foreach (UInt16 rpm in value)
				{
					// A shorter input list leaves any stored entries past its end in place.
					if (i < this.Value.Count)
						this.Value[i] = (UInt16)(rpm * 8);
					else
						this.Value.Add((UInt16)(rpm * 8));
					i++;
				}
			}
		}

		public VuRangeEngineSpeedDataDefiniton() 
		{
			this.Value = new List<UInt16>();
		}
		public VuRangeEngineSpeedDataDefiniton(List<UInt16> initVal) 
		{
			this.Value = initVal;
		}
	}
}
