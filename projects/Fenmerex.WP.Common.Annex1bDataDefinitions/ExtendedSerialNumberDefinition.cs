/*
 * Holds an extended serial number as a 32-bit number, a month-year byte array, a type byte and a
 * manufacturer code. KeyIdentifierDefinition copies all four into an eight-byte identifier.
 */
using Fenmerex.WP.Common.Annex1bDataDefinitions.Interfaces;
using System;

namespace Fenmerex.WP.Common.Annex1bDataDefinitions
{
	public class ExtendedSerialNumberDefinition : IExtendedSerialNumberDefinition
	{
		uint serialNumber;
		byte[] monthYear;
		byte type;
		ManufacturerCodeDefinition manufacturerCode;

		public uint SerialNumber
		{
			get { return serialNumber; }
			set { serialNumber = value; }
		}
		public byte[] MonthYear
		{
			get { return monthYear; }
			set { monthYear = value; }
		}
		public byte Type
		{
			get { return type; }
			set { type = value; }
		}
		public ManufacturerCodeDefinition ManufacturerCode
		{
			get { return manufacturerCode; }
			set { manufacturerCode = value; }
		}

		public ExtendedSerialNumberDefinition(UInt32 number, byte[] mnthYr, byte esnType, ManufacturerCodeDefinition code) 
		{
			this.serialNumber = number;
			// The array is stored by reference without a length check. KeyIdentifierDefinition
			// reads indexes 0 and 1, so callers need at least two bytes here.
			this.monthYear = mnthYr;
			this.type = esnType;
			this.manufacturerCode = code;
		}
		public ExtendedSerialNumberDefinition() 
		{
			this.serialNumber = 0;
			this.monthYear = new byte[2];
			this.type = 0;
			this.manufacturerCode = new ManufacturerCodeDefinition();
		}
	}
}
