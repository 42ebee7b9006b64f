/*
 * Keeps an odometer value to 24 bits. Both accessors mask with 0xFFFFFF, so setting 0x01234567
 * reads back as 0x234567.
 */
using Fenmerex.WP.Common.Annex1bDataDefinitions.Interfaces;
using System;

namespace Fenmerex.WP.Common.Annex1bDataDefinitions
{
	public class OdometerShortDefinition : IOdometerShortDefinition
	{
		UInt32 odometerShort;

		public UInt32 OdometerShort
		{
			get { return odometerShort & 0xFFFFFF; }
			set { odometerShort = value & 0xFFFFFF; }
		}

		public OdometerShortDefinition() 
		{
			this.odometerShort = 0;
		}
		public OdometerShortDefinition(UInt32 initVal) 
		{
			// The value is stored unmasked here; the getter masks it on read.
			this.odometerShort = initVal;
		}
	}
}
