/*
 * Builds an eight-byte key identifier from one of three sources: an extended serial number, a
 * certificate request ID or a certification authority key ID. Each constructor allocates a fresh
 * array and fills every position from its source, so Value never shares an array with the source.
 * The parameterless constructor leaves eight zero bytes.
 */
using Fenmerex.WP.Common.Annex1bDataDefinitions.BaseClasses;
using System;

namespace Fenmerex.WP.Common.Annex1bDataDefinitions 
{
	public class KeyIdentifierDefinition : MimicType<byte[]>
	{
		public KeyIdentifierDefinition() 
		{
			this.Value = new byte[8];
		}
		public KeyIdentifierDefinition(ExtendedSerialNumberDefinition extSN) 
		{
			this.Value = new byte[8];

			// The serial number goes in least-significant byte first, so 0x12345678 becomes 78 56
			// 34 12 in bytes 0 to 3.
			this.Value[0] = (byte)(extSN.SerialNumber & (UInt32)0x000000FF);
			this.Value[1] = (byte)((extSN.SerialNumber & (UInt32)0x0000FF00) >> 8);
			this.Value[2] = (byte)((extSN.SerialNumber & (UInt32)0x00FF0000) >> 16);
			this.Value[3] = (byte)((extSN.SerialNumber & (UInt32)0xFF000000) >> 24);
			// MonthYear must hold at least two bytes, or indexing it throws
			// IndexOutOfRangeException.
			this.Value[4] = extSN.MonthYear[0];
			this.Value[5] = extSN.MonthYear[1];
			this.Value[6] = extSN.Type;
			this.Value[7] = extSN.ManufacturerCode.Value;	
		}
        public KeyIdentifierDefinition(CertificateRequestIDDefinition certReqID) 
		{
			this.Value = new byte[8];

			// This uses the same little-endian layout as the serial-number constructor, with the
			// request identifier in byte 6.
			this.Value[0] = (byte)(certReqID.RequestSerialNumber & 0xFF);
			this.Value[1] = (byte)((certReqID.RequestSerialNumber & (UInt32)0x0000FF00) >> 8);
			this.Value[2] = (byte)((certReqID.RequestSerialNumber & (UInt32)0x00FF0000) >> 16);
			this.Value[3] = (byte)((certReqID.RequestSerialNumber & (UInt32)0xFF000000) >> 24);
			this.Value[4] = certReqID.RequestMonthYear[0];
			this.Value[5] = certReqID.RequestMonthYear[1];
			this.Value[6] = certReqID.CrIdentifier;
			this.Value[7] = certReqID.ManufacturerCode.Value;
		}
		public KeyIdentifierDefinition(CertificationAuthorityKIDDefinition certAuthKID) 
		{
			this.Value = new byte[8];

			// Byte 0 holds the numeric nation, bytes 1 to 3 the nation letters, byte 4 the key
			// serial, bytes 5 and 6 the additional info, and byte 7 the CA identifier.
			this.Value[0] = certAuthKID.NationNumeric.Value;
			this.Value[1] = certAuthKID.NationAlpha.Value[0];
			this.Value[2] = certAuthKID.NationAlpha.Value[1];
			this.Value[3] = certAuthKID.NationAlpha.Value[2];
			this.Value[4] = certAuthKID.KeySerialNumber;
			this.Value[5] = certAuthKID.AdditionalInfo[0];
			this.Value[6] = certAuthKID.AdditionalInfo[1];
			this.Value[7] = certAuthKID.CaIdentifier;
		}
	}
}
