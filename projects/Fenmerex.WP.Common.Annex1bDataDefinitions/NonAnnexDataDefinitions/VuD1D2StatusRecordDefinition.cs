/*
 * Holds one D1/D2 status change: a status byte and the time of the change. InputChannel and
 * SignalState are views over the two halves of that byte, not separate fields.
 */
using Fenmerex.WP.Common.Annex1bDataDefinitions.NonAnnexDataDefinitions.Interfaces;
using System;

namespace Fenmerex.WP.Common.Annex1bDataDefinitions.NonAnnexDataDefinitions
{
	public class VuD1D2StatusRecordDefinition : IVuD1D2StatusRecordDefinition
	{
		byte d1D2Status;
		TimeRealDefinition dateTimeOfStateChange;

		public byte D1D2Status
		{
			get { return d1D2Status; }
			set { d1D2Status = value; }
		}
		public bool InputChannel
		{
			// Any set bit in the high nibble reads as true. The setter writes 0 or 1 there and
			// keeps the low nibble, so 0x05 with InputChannel set to true becomes 0x15.
			get { return Convert.ToBoolean(D1D2Status & 0xF0); }
			set { D1D2Status = (byte)((D1D2Status & 0x0F) | (Convert.ToByte(value) << 4)); }
		}
		public bool SignalState
		{
			// The low nibble works the same way. For example, 0x31 reads as true, and setting it
			// to false gives 0x30.
			get { return Convert.ToBoolean(D1D2Status & 0x0F); }
			set { D1D2Status = (byte)((D1D2Status & 0xF0) | Convert.ToByte(value)); }
		}

		public TimeRealDefinition DateTimeOfStateChange
		{
			get { return dateTimeOfStateChange; }
			set { dateTimeOfStateChange = value; }
		}

		public VuD1D2StatusRecordDefinition() 
		{
			this.d1D2Status = 0;
			this.dateTimeOfStateChange = new TimeRealDefinition();
		}
		public VuD1D2StatusRecordDefinition(byte status, TimeRealDefinition time)
		{
			this.d1D2Status = status;
			this.dateTimeOfStateChange = time;
		}
	}
}
