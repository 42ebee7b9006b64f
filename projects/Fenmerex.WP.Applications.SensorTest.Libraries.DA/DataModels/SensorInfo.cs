using System;
using Fenmerex.WP.Applications.SensorTest.DA.Interfaces.DataModels;

namespace Fenmerex.WP.Applications.SensorTest.Libraries.DA.DataModels
{
	/// <summary>
	/// Parameters from response to SensorInfo message (Get Sensor Info)request.
	/// </summary>
	public class SensorInfo
	{
		/// <summary>
		/// Unique serial number.
		/// </summary>
		public uint SerialNumber { get; set; }

		/// <summary>
		/// Month of production.
		/// </summary>
		public byte MonthOfProduction { get; set; }

		/// <summary>
		/// Year of production.
		/// </summary>
		public ushort YearOfProduction { get; set; }

		/// <summary>
		/// Type of sensor.
		/// </summary>
		public byte TypeOfSensor { get; set; }

		/// <summary>
		/// Manufacturer of hardware.
		/// </summary>
		public byte Manufacturer { get; set; }
	}
}
