/*
 * Writes OEM-specific K-Line data identifiers to a connected unit. Each public method turns one
 * caller-supplied value into a byte payload and sends it through KLineMessageRoutines.WriteData
 * under a fixed KlineDigitalRDITypes identifier. It then reports whether the reply confirms the
 * request. Payloads are built in three ways: a read-modify-write of a compound parameter, where
 * the original fields are copied and one byte chosen by the ReadModifyParameterType is replaced;
 * ASCII text padded with spaces to a fixed width; or a hex string decoded by StringToByteArray.
 * Every method stores the reply in the shared theResponse field, tests it the same way, and passes
 * it to CheckForException before returning.
 */
#region Using...

using System;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Common.Services.Contracts.KLine;
using Fenmerex.WP.Common.Services.Libraries.IFBoardComms;
using Fenmerex.WP.Common.Services.Libraries.KLine.Messaging;
using System.Text;
using static Fenmerex.WP.Common.Services.Libraries.KLine.KlineMessage;
using static Fenmerex.WP.Common.Services.Libraries.KLine.KlineHeader;
using Kline.Parameters.Additional.CompoundParameters;

#endregion


namespace Fenmerex.WP.Common.Services.Libraries.KLine.Parameters.Additional
{
	public class FormatSendOemSpecificParameters
	{
		private const byte DIGITAL_FIRST_DATA_BYTE = 7;
		/// <summary>
		/// Index in the reply bytes where each method expects the echoed service identifier. A
		/// reply shorter than five bytes makes that lookup throw IndexOutOfRangeException before
		/// CheckForException runs.
		/// </summary>
		private const byte LONG_RESPONSE_SID_POSITION = 4;

		private readonly IKLineMessageRoutines _klineRoutine = new KLineMessageRoutines();

		/// <summary>
		/// Overwritten by every write call, so it holds only the most recent reply. Calls made at
		/// the same time on one instance would share it.
		/// </summary>
		private responseMesssage theResponse = default(responseMesssage);

		/// <summary>
		/// Read-modify-write of the two-byte supply threshold: both current voltages are sent back,
		/// with only the one picked by paramType replaced. CompoundType11 targets UnderVoltage and
		/// CompoundType12 targets OverVoltage; any other type falls through to index 0. Example:
		/// original {0x10, 0x20} with CompoundType12 and value 0x25 sends {0x10, 0x25}.
		/// </summary>
		public bool FormatSecondaryDTCSupplyTreshold(IInterfaceComms boardComms, SecondaryDTCSupplyThresholdParameter originalValue,
			ReadModifyParameterType paramType, byte value, byte serviceIdentifier)
		{
			var success = false;
			var hexData = new byte[2];
			hexData[0] = originalValue.UnderVoltage;
			hexData[1] = originalValue.OverVoltage;
			var index = 0;
			if (paramType == ReadModifyParameterType.CompoundType11)
			{
				index = 0;
			}
			else if (paramType == ReadModifyParameterType.CompoundType12)
			{
				index = 1;
			}
			hexData[index] = value;
			theResponse = _klineRoutine.WriteData(boardComms, KlineDigitalRDITypes.MercedesDataValueFE4B, hexData);
			// Success needs both a true status and the expected service identifier at
			// LONG_RESPONSE_SID_POSITION. A reply with another byte there leaves success false
			// even though status is true.
			if (theResponse.status)
			{
				if (theResponse.receivedData[LONG_RESPONSE_SID_POSITION] == serviceIdentifier)
				{
					success = true;
				}
			}
			else
			{
				success = false;
			}
			// Runs whether or not the write succeeded, after success has already been decided.
			_klineRoutine.CheckForException(theResponse);
			return success;
		}

		/// <summary>
		/// Single-byte write with no range check on value; the reply is judged the same way as in
		/// every other method here.
		/// </summary>
		public bool FormatNumberOfAnalogSignals(IInterfaceComms boardComms, byte value, byte serviceIdentifier)
		{
			var success = false;
			var hexData = new byte[1];
			hexData[0] = value;
			theResponse = _klineRoutine.WriteData(boardComms, KlineDigitalRDITypes.OEMSpecificDataValue1D00, hexData);
			if (theResponse.status)
			{
				if (theResponse.receivedData[LONG_RESPONSE_SID_POSITION] == serviceIdentifier)
				{
					success = true;
				}
			}
			else
			{
				success = false;
			}
			_klineRoutine.CheckForException(theResponse);
			return success;
		}

		public bool FormatNumberOfDiscreteSignals(IInterfaceComms boardComms, byte value, byte serviceIdentifier)
		{
			var success = false;
			var hexData = new byte[1];
			hexData[0] = value;
			theResponse = _klineRoutine.WriteData(boardComms, KlineDigitalRDITypes.OEMSpecificDataValue1E00, hexData);
			if (theResponse.status)
			{
				if (theResponse.receivedData[LONG_RESPONSE_SID_POSITION] == serviceIdentifier)
				{
					success = true;
				}
			}
			else
			{
				success = false;
			}
			_klineRoutine.CheckForException(theResponse);
			return success;
		}

		/// <summary>
		/// Three-byte payload: IdentificationId, then IdentificationMessage split high byte first.
		/// The value is a hex string that is decoded and copied in starting at the byte picked by
		/// paramType: CompoundType20 starts at 0, CompoundType21 at 1, and anything else at 0.
		/// </summary>
		public bool FormatSubsystemIdentification(IInterfaceComms boardComms, SubsystemIdentificationParameter originalValue,
			ReadModifyParameterType paramType, string value, byte serviceIdentifier)
		{
			var success = false;
			var hexData = new byte[3];
			var index = 0;
			hexData[0] = originalValue.IdentificationId;
			// Example: IdentificationMessage 0x1234 gives hexData[1] = 0x12 and hexData[2] = 0x34.
			// The cast keeps only bits 8 to 15 of the shifted value.
			hexData[1] = (byte)(originalValue.IdentificationMessage >> 0x08);
			hexData[2] = (byte)(originalValue.IdentificationMessage & 0xFF);
			if (paramType == ReadModifyParameterType.CompoundType20)
			{
				index = 0;
			}
			else if (paramType == ReadModifyParameterType.CompoundType21)
			{
				index = 1;
			}
			// The decoded bytes can cover more than one field: from index 1, "ABCD" writes 0xAB
			// and 0xCD into both message bytes. Anything that decodes to more bytes than remain
			// after index makes CopyTo throw ArgumentException.
			StringToByteArray(value).CopyTo(hexData, index);
			theResponse = _klineRoutine.WriteData(boardComms, KlineDigitalRDITypes.OEMSpecificDataValue2A30, hexData);
			if (theResponse.status)
			{
				if (theResponse.receivedData[LONG_RESPONSE_SID_POSITION] == serviceIdentifier)
				{
					success = true;
				}
			}
			else
			{
				success = false;
			}
			_klineRoutine.CheckForException(theResponse);
			return success;
		}

		/// <summary>
		/// Read-modify-write of the four diagnostic bytes. The type-to-index map is not in enum
		/// order: CompoundType23 maps to 0, 25 to 1, 24 to 2 and 44 to 3. Any other type overwrites
		/// byte 0.
		/// </summary>
		public bool FormatDiagnosticStandardMercedes(IInterfaceComms boardComms, DiagnosticStandardParameter originalValue,
			ReadModifyParameterType paramType, byte value, byte serviceIdentifier)
		{
			var success = false;
			var hexData = new byte[4];
			var index = 0;
			hexData[0] = originalValue.ActiveDiagnosticStatusOfVU;
			hexData[1] = originalValue.ActiveDiagnosticVariant;
			hexData[2] = originalValue.ActiveDiagnosticVersion;
			hexData[3] = originalValue.ActiveDiagnosticSession;
			if (paramType == ReadModifyParameterType.CompoundType23)
			{
				index = 0;
			}
			else if (paramType == ReadModifyParameterType.CompoundType25)
			{
				index = 1;
			}
			else if (paramType == ReadModifyParameterType.CompoundType24)
			{
				index = 2;
			}
			else if (paramType == ReadModifyParameterType.CompoundType44)
			{
				index = 3;
			}
			// The value replaces just that one byte. The other three are sent back unchanged from
			// originalValue so the write leaves them as they were.
			hexData[index] = value;

			theResponse = _klineRoutine.WriteData(boardComms, KlineDigitalRDITypes.MercedesDataValue_F100, hexData);
			if (theResponse.status)
			{
				if (theResponse.receivedData[LONG_RESPONSE_SID_POSITION] == serviceIdentifier)
				{
					success = true;
				}
			}
			else
			{
				success = false;
			}
			_klineRoutine.CheckForException(theResponse);
			return success;
		}

		/// <summary>
		/// Writes the same identifier as FormatDiagnosticStandardMercedes, but as ASCII text
		/// instead of four separate bytes.
		/// </summary>
		public bool FormatDiagnosticStandard(IInterfaceComms boardComms, string value, byte serviceIdentifier)
		{
			var success = false;
			// PadRight only lengthens. A value shorter than 10 characters is filled with spaces,
			// but a longer one is sent whole, so the payload is not fixed at 10 bytes. Example:
			// "AB" becomes 41 42 followed by eight 0x20 bytes. A null value throws before anything
			// is sent.
			var hexData = ASCIIEncoding.ASCII.GetBytes(value.PadRight(10));
			theResponse = _klineRoutine.WriteData(boardComms, KlineDigitalRDITypes.MercedesDataValue_F100, hexData);
			if (theResponse.status)
			{
				if (theResponse.receivedData[LONG_RESPONSE_SID_POSITION] == serviceIdentifier)
				{
					success = true;
				}
			}
			else
			{
				success = false;
			}
			_klineRoutine.CheckForException(theResponse);
			return success;
		}

		public bool FormatMercedesCarGroupHWPartNumber(IInterfaceComms boardComms, string value, byte serviceIdentifier)
		{
			var success = false;
			// Same padding rule as FormatDiagnosticStandard: at least 10 bytes, or more if the
			// value is longer.
			var hexData = ASCIIEncoding.ASCII.GetBytes(value.PadRight(10));
			theResponse = _klineRoutine.WriteData(boardComms, KlineDigitalRDITypes.MercedesDataValue_F111, hexData);
			if (theResponse.status)
			{
				if (theResponse.receivedData[LONG_RESPONSE_SID_POSITION] == serviceIdentifier)
				{
					success = true;
				}
			}
			else
			{
				success = false;
			}
			_klineRoutine.CheckForException(theResponse);
			return success;
		}

		public bool FormatVWWorkshopSystemName(IInterfaceComms boardComms, string value, byte serviceIdentifier)
		{
			var success = false;
			// Encoding.ASCII turns characters outside ASCII into '?', so each character still
			// yields exactly one byte.
			var hexData = ASCIIEncoding.ASCII.GetBytes(value.PadRight(5));
			theResponse = _klineRoutine.WriteData(boardComms, KlineDigitalRDITypes.VWDataValue_F1AA, hexData);

			if (theResponse.status)
			{
				if (theResponse.receivedData[LONG_RESPONSE_SID_POSITION] == serviceIdentifier)
				{
					success = true;
				}
			}
			else
			{
				success = false;
			}
			_klineRoutine.CheckForException(theResponse);
			return success;
		}

		public bool FormatVWECUHardwareVersionNumber(IInterfaceComms boardComms, string value, byte serviceIdentifier)
		{
			var success = false;
			// Padded to 3 characters, so "1" is sent as 31 20 20.
			var hexData = ASCIIEncoding.ASCII.GetBytes(value.PadRight(3));
			theResponse = _klineRoutine.WriteData(boardComms, KlineDigitalRDITypes.VWDataValue_F1A3, hexData);
			if (theResponse.status)
			{
				if (theResponse.receivedData[LONG_RESPONSE_SID_POSITION] == serviceIdentifier)
				{
					success = true;
				}
			}
			else
			{
				success = false;
			}
			_klineRoutine.CheckForException(theResponse);
			return success;
		}

		public bool FormatASAMODXFileVersion(IInterfaceComms boardComms, string value, byte serviceIdentifier)
		{
			var success = false;
			var hexData = ASCIIEncoding.ASCII.GetBytes(value.PadRight(6));
			theResponse = _klineRoutine.WriteData(boardComms, KlineDigitalRDITypes.ASAMODXDataValue_F1A2, hexData);
			if (theResponse.status)
			{
				if (theResponse.receivedData[LONG_RESPONSE_SID_POSITION] == serviceIdentifier)
				{
					success = true;
				}
			}
			else
			{
				success = false;
			}
			_klineRoutine.CheckForException(theResponse);
			return success;
		}

		public bool FormatASAMODXFileIdentifier(IInterfaceComms boardComms, string value, byte serviceIdentifier)
		{
			var success = false;
			var hexData = ASCIIEncoding.ASCII.GetBytes(value.PadRight(27));
			// The 27th byte is forced to zero, so at most 26 characters of text survive at the
			// front. A value of exactly 27 characters loses its last character, and characters
			// past the 27th are still sent after the zero.
			hexData[26] = 0;
			theResponse = _klineRoutine.WriteData(boardComms, KlineDigitalRDITypes.ASAMODXDataValue_F19E, hexData);
			if (theResponse.status)
			{
				if (theResponse.receivedData[LONG_RESPONSE_SID_POSITION] == serviceIdentifier)
				{
					success = true;
				}
			}
			else
			{
				success = false;
			}
			_klineRoutine.CheckForException(theResponse);
			return success;
		}

		public bool FormatSystemSupplierIdentifier(IInterfaceComms boardComms, string value, byte serviceIdentifier)
		{
			var success = false;
			var hexData = ASCIIEncoding.ASCII.GetBytes(value.PadRight(14));
			theResponse = _klineRoutine.WriteData(boardComms, KlineDigitalRDITypes.ASAMODXDataValue_F18A, hexData);
			if (theResponse.status)
			{
				if (theResponse.receivedData[LONG_RESPONSE_SID_POSITION] == serviceIdentifier)
				{
					success = true;
				}
			}
			else
			{
				success = false;
			}
			_klineRoutine.CheckForException(theResponse);
			return success;
		}
		/// <summary>
		/// Length of Input : 32 or 8
		/// </summary>
		/// <param name="boardComms"></param>
		/// <param name="paramType"></param>
		/// <param name="value"></param>
		/// <param name="serviceIdentifier"></param>
		/// <returns></returns>
		public bool FormatSystemSupplierECUHardwareVersionNumber(IInterfaceComms boardComms, ReadModifyParameterType paramType, string value, byte serviceIdentifier)
		{
			var success = false;
			// The width comes from paramType: CompoundType38 pads to 8 and CompoundType39 to 32.
			// For any other type requiredLength stays 0 and PadRight(0) changes nothing, so the
			// value is sent at its own length; an empty string sends an empty payload.
			var requiredLength = 0;
			if (paramType == ReadModifyParameterType.CompoundType38)
			{
				requiredLength = 8;
			}
			else if (paramType == ReadModifyParameterType.CompoundType39)
			{
				requiredLength = 32;
			}
			var hexData = ASCIIEncoding.ASCII.GetBytes(value.PadRight(requiredLength));
			theResponse = _klineRoutine.WriteData(boardComms, KlineDigitalRDITypes.ASAMODXDataValue_F193, hexData);
			if (theResponse.status)
			{
				if (theResponse.receivedData[LONG_RESPONSE_SID_POSITION] == serviceIdentifier)
				{
					success = true;
				}
			}
			else
			{
				success = false;
			}
			_klineRoutine.CheckForException(theResponse);
			return success;
		}

		public bool FormatVWSupplierNumber(IInterfaceComms boardComms, string value, byte serviceIdentifier)
		{
			var success = false;
			var hexData = ASCIIEncoding.ASCII.GetBytes(value.PadRight(3));
			theResponse = _klineRoutine.WriteData(boardComms, KlineDigitalRDITypes.VWDataValue_F17F, hexData);
			if (theResponse.status)
			{
				if (theResponse.receivedData[LONG_RESPONSE_SID_POSITION] == serviceIdentifier)
				{
					success = true;
				}
			}
			else
			{
				success = false;
			}
			_klineRoutine.CheckForException(theResponse);
			return success;
		}

		public bool FormatECUProductionTestSystemNumber(IInterfaceComms boardComms, string value, byte serviceIdentifier)
		{
			var success = false;
			var hexData = ASCIIEncoding.ASCII.GetBytes(value.PadRight(4));
			theResponse = _klineRoutine.WriteData(boardComms, KlineDigitalRDITypes.VWDataValue_F17D, hexData);
			if (theResponse.status)
			{
				if (theResponse.receivedData[LONG_RESPONSE_SID_POSITION] == serviceIdentifier)
				{
					success = true;
				}
			}
			else
			{
				success = false;
			}
			_klineRoutine.CheckForException(theResponse);
			return success;
		}
		public bool FormatVWFAZITIdentificationString(IInterfaceComms boardComms, string value, byte serviceIdentifier)
		{
			var success = false;
			var hexData = ASCIIEncoding.ASCII.GetBytes(value.PadRight(23));
			theResponse = _klineRoutine.WriteData(boardComms, KlineDigitalRDITypes.VWDataValue_F17C, hexData);
			if (theResponse.status)
			{
				if (theResponse.receivedData[LONG_RESPONSE_SID_POSITION] == serviceIdentifier)
				{
					success = true;
				}
			}
			else
			{
				success = false;
			}
			_klineRoutine.CheckForException(theResponse);
			return success;
		}

		public bool FormatECUSupplierNumber(IInterfaceComms boardComms, string value, byte serviceIdentifier)
		{
			var success = false;
			var hexData = ASCIIEncoding.ASCII.GetBytes(value.PadRight(4));
			theResponse = _klineRoutine.WriteData(boardComms, KlineDigitalRDITypes.VWDataValue_F179, hexData);
			if (theResponse.status)
			{
				if (theResponse.receivedData[LONG_RESPONSE_SID_POSITION] == serviceIdentifier)
				{
					success = true;
				}
			}
			else
			{
				success = false;
			}
			_klineRoutine.CheckForException(theResponse);
			return success;
		}

		/// <summary>
		/// Sends two raw bytes decoded from a hex string rather than ASCII text.
		/// </summary>
		public bool FormatSWSupplierInformation(IInterfaceComms boardComms, string value, byte serviceIdentifier)
		{
			var success = false;
			var hexData = new byte[2];
			// The hex string fills the 2-byte buffer from the start. A short value is padded with
			// '0', so "1" becomes "1000".
			StringToByteArray(value.PadRight(4, '0')).CopyTo(hexData, 0);
			theResponse = _klineRoutine.WriteData(boardComms, KlineDigitalRDITypes.GMLANDataValueF155, hexData);
			if (theResponse.status)
			{
				if (theResponse.receivedData[LONG_RESPONSE_SID_POSITION] == serviceIdentifier)
				{
					success = true;
				}
			}
			else
			{
				success = false;
			}
			_klineRoutine.CheckForException(theResponse);
			return success;
		}

		public bool FormatHWSupplierInformation(IInterfaceComms boardComms, string value, byte serviceIdentifier)
		{
			var success = false;
			var hexData = new byte[2];
			// A value longer than 4 hex digits decodes to more than 2 bytes, and CopyTo throws
			// ArgumentException. An odd length above 4 makes StringToByteArray throw first,
			// because padding no longer evens it out. Below 4 digits, padding makes "123" into
			// "1230".
			StringToByteArray(value.PadRight(4, '0')).CopyTo(hexData, 0);
			theResponse = _klineRoutine.WriteData(boardComms, KlineDigitalRDITypes.GMLANDataValueF154, hexData);
			if (theResponse.status)
			{
				if (theResponse.receivedData[LONG_RESPONSE_SID_POSITION] == serviceIdentifier)
				{
					success = true;
				}
			}
			else
			{
				success = false;
			}
			_klineRoutine.CheckForException(theResponse);
			return success;
		}

		public bool FormatSWVersionInformation(IInterfaceComms boardComms, string value, byte serviceIdentifier)
		{
			var success = false;
			// Three-byte buffer: the first two bytes come from the hex value and the last byte is
			// zero. Example: "0102" sends 01 02 00, and "1" sends 10 00 00.
			var hexData = new byte[3];
			StringToByteArray(value.PadRight(4, '0')).CopyTo(hexData, 0);
			// CopyTo fills this byte when the value has 6 hex digits; this assignment forces it
			// back to zero. A value of more than 6 digits throws in CopyTo instead.
			hexData[2] = 0x00;
			theResponse = _klineRoutine.WriteData(boardComms, KlineDigitalRDITypes.GMLANDataValueF151, hexData);
			if (theResponse.status)
			{
				if (theResponse.receivedData[LONG_RESPONSE_SID_POSITION] == serviceIdentifier)
				{
					success = true;
				}
			}
			else
			{
				success = false;
			}
			_klineRoutine.CheckForException(theResponse);
			return success;
		}

		public bool FormatHWVersionInformation(IInterfaceComms boardComms, string value, byte serviceIdentifier)
		{
			var success = false;
			var hexData = new byte[3];
			// Same layout and limits as FormatSWVersionInformation, sent under a different
			// identifier.
			StringToByteArray(value.PadRight(4, '0')).CopyTo(hexData, 0);
			hexData[2] = 0x00;
			theResponse = _klineRoutine.WriteData(boardComms, KlineDigitalRDITypes.GMLANDataValueF150, hexData);
			if (theResponse.status)
			{
				if (theResponse.receivedData[LONG_RESPONSE_SID_POSITION] == serviceIdentifier)
				{
					success = true;
				}
			}
			else
			{
				success = false;
			}
			_klineRoutine.CheckForException(theResponse);
			return success;
		}

		public bool FormatMercedesTruckSWPartNumber(IInterfaceComms boardComms, string value, byte serviceIdentifier)
		{
			var success = false;
			// Padded to 13 characters. FormatMercedesTruckHWPartNumber below uses the same width
			// under another identifier.
			var hexData = ASCIIEncoding.ASCII.GetBytes(value.PadRight(13));
			theResponse = _klineRoutine.WriteData(boardComms, KlineDigitalRDITypes.DataValueF126, hexData);
			if (theResponse.status)
			{
				if (theResponse.receivedData[LONG_RESPONSE_SID_POSITION] == serviceIdentifier)
				{
					success = true;
				}
			}
			else
			{
				success = false;
			}
			_klineRoutine.CheckForException(theResponse);
			return success;
		}

		public bool FormatMercedesTruckHWPartNumber(IInterfaceComms boardComms, string value, byte serviceIdentifier)
		{
			var success = false;
			var hexData = ASCIIEncoding.ASCII.GetBytes(value.PadRight(13));
			theResponse = _klineRoutine.WriteData(boardComms, KlineDigitalRDITypes.DataValueF116, hexData);
			if (theResponse.status)
			{
				if (theResponse.receivedData[LONG_RESPONSE_SID_POSITION] == serviceIdentifier)
				{
					success = true;
				}
			}
			else
			{
				success = false;
			}
			_klineRoutine.CheckForException(theResponse);
			return success;
		}

		/// <summary>
		/// Decodes each pair of hex characters into one byte, first pair first: "1A2B" gives {0x1A,
		/// 0x2B}. Upper- and lower-case digits are both accepted, and an empty string gives an
		/// empty array. An odd length makes the last Substring throw ArgumentOutOfRangeException,
		/// and a non-hex character makes Convert.ToByte throw FormatException.
		/// </summary>
		private static byte[] StringToByteArray(string hex)
		{
			var NumberChars = hex.Length;
			var bytes = new byte[NumberChars / 2];
			for (var i = 0; i < NumberChars; i += 2)
				bytes[i / 2] = Convert.ToByte(hex.Substring(i, 2), 16);
			return bytes;
		}
	}
}
