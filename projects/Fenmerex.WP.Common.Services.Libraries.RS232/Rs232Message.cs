/*
 * Builds the byte frames sent to a tachograph over RS232 and decodes its replies. Each builder
 * allocates a zeroed array of fixed length, writes the three address bytes through CreateHeader,
 * fills a length byte and service bytes, then calls CalculateRs232Checksum to fill the final byte.
 * DetermineResponseServiceId reads a built frame to give the service id its reply should carry.
 * DecodeRs232ResponseMessage checks a received frame's addresses, compares its service id with
 * that expected id, and turns negative replies into error codes or a pending flag.
 */
using Fenmerex.WP.Common.XCut;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Common.XCut.SyleliaExceptions;
using System;

namespace Fenmerex.WP.Common.Services.Libraries.RS232
{
	/// <summary>
	/// Holds no state beyond constants: every method works only on its arguments, so one instance
	/// can serve any number of calls.
	/// </summary>
	public class Rs232Message
	{
		#region Constants

		/// <summary>
		/// The frame lengths below equal this count plus the length byte at index 3 for every
		/// builder except start comms: three header bytes, the length byte and the checksum. For
		/// example, the stop frame has length byte 1 and is 6 bytes long; the decoder also
		/// subtracts 5 to size receivedData.
		/// </summary>
		private const byte NUMBER_OF_PROTOCOL_BYTES = 5;
		private const byte SETUP_MESSAGE_LENGTH = 5;
		private const byte START_MESSAGE_LENGTH = 5;
		private const byte STOP_MESSAGE_LENGTH = 6;
		private const byte DIAGNOSTIC_SESSION_MESSAGE_LENGTH = 7;
		private const byte VERIFY_BAUD_MESSAGE_LENGTH = 9;
		private const byte TRANSITION_BAUD_MESSAGE_LENGTH = 8;
		private const byte REQUEST_UPLOAD_MESSAGE_LENGTH = 15;
		private const byte REQUEST_TRANSFER_EXIT_MESSAGE_LENGTH = 6;
		private const byte ACTIVITY_DOWNLOAD_MESSAGE_LENGTH = 11;
		private const byte DOWNLOAD_MESSAGE_LENGTH = 7;
		private const byte ACKNOWLEDGE_SUBMESSAGE_LENGTH = 9;

		//Addresses
		private const byte PHYSICAL_ADDRESS = 0x80;
		private const byte FUNCTION_ADDRESS = 0xC0;
		/// <summary>
		/// Written at index 1 of outgoing frames; the decoder expects it at index 2 of a reply.
		/// </summary>
		private const byte TACHOGRAPH_ADDRESS = 0xEE;
		/// <summary>
		/// Written at index 2 of outgoing frames; the decoder expects it at index 1 of a reply.
		/// </summary>
		private const byte PROG_TOOL_ADDRESS = 0xF0;

		#endregion

		/// <summary>
		/// Produces five raw bytes in the order endianness, baud, data bits, stop bits and parity,
		/// with no header or checksum; the values are copied exactly as given.
		/// </summary>
		internal byte[] CreateRs232SettingsMessage(Rs232Setup.Rs232SettingsMessage setupData)
		{
			byte[] settingsMessage = new byte[SETUP_MESSAGE_LENGTH];
			settingsMessage[0] = setupData.endianness;
			settingsMessage[1] = setupData.baudRate;
			settingsMessage[2] = setupData.dataBits;
			settingsMessage[3] = setupData.stopBits;
			settingsMessage[4] = setupData.parity;

			return settingsMessage;
		}

		/// <summary>
		/// Writes only indexes 0 to 2 and returns the same array, so builders may call it before or
		/// after setting the other bytes; the start frame overwrites index 0 afterwards.
		/// </summary>
		private byte[] CreateHeader(byte[] message)
		{
			message[0] = PHYSICAL_ADDRESS;
			message[1] = TACHOGRAPH_ADDRESS;
			message[2] = PROG_TOOL_ADDRESS;
			return message;
		}

		/// <summary>
		/// Expected reply layout: byte 0 is a format byte with its top bit set, byte 1 is
		/// PROG_TOOL_ADDRESS, byte 2 is TACHOGRAPH_ADDRESS and byte 3 is a length, followed by the
		/// data and a final checksum byte.
		/// </summary>
		internal responseMesssage DecodeRs232ResponseMessage(byte[] responseData, byte expectedResponse)
		{
			responseMesssage resp;
			bool usingFunctionalAddressing = false;
			if (responseData != null)
			{
				// Sizes receivedData as the total length minus 5. For example, the 7-byte reply 80
				// F0 EE 02 50 81 cs gives two bytes, and the copy below takes byte3 = 2 bytes from
				// index 4, yielding 50 81.
				resp = new responseMesssage(responseData.Length - 5);
				resp.status = false;

				// Is response physically or functionally addressed?
				byte maskedAddress = (byte)(responseData[0] & PHYSICAL_ADDRESS);
				// If byte 0 has its top bit clear, the reply is returned with status false and
				// errorCode None, so the caller sees neither success nor an error.
				if (maskedAddress == PHYSICAL_ADDRESS)
				{
					// A format byte above 0x80, such as 0x81, puts the service id at index 3 and
					// the negative-response code at index 5; a format byte of 0x80 puts them at
					// indexes 4 and 6.
					if (responseData[0] > 0x80)
					{
						usingFunctionalAddressing = true;
					}

					// Check the message is from the tachograph
					if (responseData[1] == PROG_TOOL_ADDRESS)
					{
						if (responseData[2] == TACHOGRAPH_ADDRESS)
						{
							byte rxDataLength = (responseData[3]);
							Array.Copy(responseData, 4, resp.receivedData, 0, rxDataLength);

							// Is the response an error or matches the expected response?
							if (usingFunctionalAddressing)
							{
								maskedAddress = (responseData[3]);
							}
							else
							{
								maskedAddress = responseData[4];
							}

							// 0x7F marks a negative reply. Code 0x78 only sets responsePending,
							// leaving status false and errorCode None, and SendRs232Message uses
							// that flag to keep waiting; any other code is mapped through
							// DetermineRs232ResponseError.
							if (maskedAddress == 0x7F)
							{
								byte errorCode;

								if (usingFunctionalAddressing)
								{
									errorCode = (responseData[5]);
								}
								else
								{
									errorCode = (responseData[6]);
								}

								if (errorCode == 0x78)
								{
									resp.responsePending = true;
								}
								else
								{
									resp.errorCode = DetermineRs232ResponseError(errorCode);
								}
							}
							else if (maskedAddress == expectedResponse)
							{
								resp.status = true;
							}
						}
						else
						{
							resp.errorCode = EnumErrorCode.InvalidSourceAddress;
						}
					}
					else
					{
						resp.errorCode = EnumErrorCode.InvalidTargetAddress;
					}
				}
			}
			else
			{
				throw new ArgumentNullException("Cannot decode response, responseData is null");
			}

			return resp;
		}

		/// <summary>
		/// Maps a negative-response code to EnumErrorCode: 0x11 and 0x12 both give
		/// ServiceNotSupported, 0x78 gives None, and any code not listed gives UnknownError.
		/// </summary>
		public EnumErrorCode DetermineRs232ResponseError(byte errorCode)
		{
			EnumErrorCode decodedError = EnumErrorCode.None;

			switch (errorCode)
			{
				case 0x10:
					decodedError = EnumErrorCode.GeneralReject;
					break;
				case 0x11:
				case 0x12:
					decodedError = EnumErrorCode.ServiceNotSupported;
					break;
				case 0x13:
					decodedError = EnumErrorCode.IncorrectMessageLength;
					break;
				case 0x22:
					decodedError = EnumErrorCode.ConditionsNotCorrect;
					break;
				case 0x31:
					decodedError = EnumErrorCode.RequestOutOfRange;
					break;
				case 0x50:
					decodedError = EnumErrorCode.UploadNotAccepted;
					break;

				case 0x78:
					//Only here to stop default being called - used for response pending flag
					break;
				case 0x40:
					decodedError = EnumErrorCode.DownloadNotAccepted;
					break;
				default:
					decodedError = EnumErrorCode.UnknownError;
					break;
			}

			return decodedError;
		}

		/// <summary>
		/// The start frame carries no length byte. Index 0 becomes 0x81 and index 3 holds 0x81, so
		/// the frame is 81 EE F0 81 with the checksum at index 4.
		/// </summary>
		internal byte[] CreateRs232StartCommsMessage()
		{
			byte[] startData = new byte[START_MESSAGE_LENGTH];
			startData = CreateHeader(startData);

			startData[0] = 0x81;
			startData[3] = 0x81;

			startData = CalculateRs232Checksum(startData);

			return startData;
		}

		internal byte[] CreateRs232StopCommsMessage()
		{
			byte[] data = new byte[STOP_MESSAGE_LENGTH];

			data = CreateHeader(data);
			data[3] = 0x01;
			data[4] = 0x82;
			// Worked checksum: 0x80 + 0xEE + 0xF0 + 0x01 + 0x82 = 0x2E1, so index 5 holds 0xE1.
			data = CalculateRs232Checksum(data);

			return data;
		}

		internal byte[] CreateRs232DiagnosticSessionMessage(byte sessionType)
		{
			byte[] data = new byte[DIAGNOSTIC_SESSION_MESSAGE_LENGTH];

			data = CreateHeader(data);
			// The length 2 counts service byte 0x10 and the session type byte.
			data[3] = 0x02;
			data[4] = 0x10;
			data[5] = (sessionType);
			data = CalculateRs232Checksum(data);

			return data;
		}

		internal byte[] CreateRs232LinkControlMessage(bool transitionBaudRate, byte baudRate = 0x01)
		{
			byte[] data;

			// The verify frame is 80 EE F0 04 87 01 01 baud cs (9 bytes) and the transition frame
			// is 80 EE F0 03 87 02 03 cs (8 bytes). The header and service byte are written after
			// the branch because both shapes share them.
			if (transitionBaudRate == false)
			{
				data = new byte[VERIFY_BAUD_MESSAGE_LENGTH];
				data[3] = 0x04;
				data[5] = 0x01;
				data[6] = 0x01;
				data[7] = (baudRate);
			}
			else
			{
				data = new byte[TRANSITION_BAUD_MESSAGE_LENGTH];
				data[3] = 0x03;
				data[5] = 0x02;
				data[6] = 0x03;
			}

			data = CreateHeader(data);
			data[4] = 0x87;
			data = CalculateRs232Checksum(data);
			return data;
		}

		internal byte[] CreateRs232RequestUploadMessage()
		{
			byte[] uploadData = new byte[REQUEST_UPLOAD_MESSAGE_LENGTH];

			//Memory address (Fixed at 0x00000000
			byte[] MemoryAddress = new byte[] { 0x00, 0x00, 0x00, 0x00, 0x00, 0xff, 0xff, 0xff, 0xff };

			uploadData = CreateHeader(uploadData);
			uploadData[3] = 0x0A;
			uploadData[4] = 0x35;

			// The nine bytes land at indexes 5 to 13, leaving index 14 for the checksum; the
			// length byte 0x0A counts the service byte plus these nine.
			Array.Copy(MemoryAddress, 0, uploadData, 5, (byte)MemoryAddress.Length);

			uploadData = CalculateRs232Checksum(uploadData);

			return uploadData;
		}

		/// <summary>
		/// An Activities frame is 11 bytes with length 6: service, type and four date bytes. Any
		/// other type gives a 7-byte frame with length 2, and date is ignored.
		/// </summary>
		internal byte[] CreateRs232TransferDataMessage(EnumDownloadType downloadType, int date = 0)
		{
			byte[] data;

			//Evtc data
			if (downloadType == EnumDownloadType.Activities)
			{
				data = new byte[ACTIVITY_DOWNLOAD_MESSAGE_LENGTH];
				data[3] = 0x06;
				//Date
				data[9] = ((byte)(date & 0x000000FF));
				// The date is written big-endian across bytes 6 to 9, e.g. 0x01020304 gives 01 02
				// 03 04.
				data[8] = ((byte)((date & 0x0000FF00) >> 08));
				data[7] = ((byte)((date & 0x00FF0000) >> 16));
				data[6] = ((byte)((date & 0xFF000000) >> 24));
			}
			//VU Events, Faults or Activities Data
			else
			{ data = new byte[DOWNLOAD_MESSAGE_LENGTH]; data[3] = 0x02; }

			data = CreateHeader(data);
			// Index 5 then receives the enum's numeric value directly as the data-type byte.
			data[4] = 0x36;
			//Type Of Data
			data[5] = ((byte)downloadType);

			data = CalculateRs232Checksum(data);

			return data;
		}

		/// <summary>
		/// Acknowledges by sending the received counter plus one, big-endian at indexes 6 and 7.
		/// For example, counter 0x00FF sends 01 00, and 0xFFFF wraps to 00 00. The parameter is a
		/// value copy, so the caller's counter is unchanged.
		/// </summary>
		internal byte[] CreateRs232AcnowledgeSubMessage(ushort submessageCounter)
		{
			byte[] data = new byte[ACKNOWLEDGE_SUBMESSAGE_LENGTH];

			submessageCounter++;
			data = CreateHeader(data);
			data[3] = 0x04;
			data[4] = 0x83;
			data[5] = 0x36;
			data[7] = ((byte)(submessageCounter & 0x00FF));
			data[6] = ((byte)((submessageCounter & 0xFF00) >> 08));
			data = CalculateRs232Checksum(data);

			return data;
		}

		internal byte[] CreateRs232TransferExitMessage()
		{
			byte[] data = new byte[REQUEST_TRANSFER_EXIT_MESSAGE_LENGTH];

			data = CreateHeader(data);
			data[3] = 0x01;
			data[4] = 0x37;
			data = CalculateRs232Checksum(data);

			return data;
		}

		/// <summary>
		/// Derives the expected reply id by setting bit 0x40 on the request's service byte. It
		/// reads index 3 when the format byte is above 0x80, so start gives 0xC1. Otherwise it
		/// reads index 4, or index 5 when index 4 is 0x83, so an acknowledge expects 0x36 | 0x40 =
		/// 0x76. A frame whose byte 0 lacks the top bit yields 0.
		/// </summary>
		internal byte DetermineResponseServiceId(byte[] txData)
		{
			byte maskedData = 0x00;
			byte maskedChars = (byte)(txData[0] & 0x80);
			if (maskedChars == 0x80)
			{
				if (txData[0] > 0x80)
				{
					maskedData = (byte)(txData[3] | 0x40);
				}
				else
				{
					if (txData[4] != 0x83)
					{
						maskedData = (byte)(txData[4] | 0x40);
					}
					else
					{
						maskedData = (byte)(txData[5] | 0x40);
					}
				}
			}

			return maskedData;
		}

		//Checksum = Modulo256 addition of all data up to byte before checksum byte
		private byte[] CalculateRs232Checksum(byte[] result)
		{
			// Relies on the last byte starting at zero, as it does in each freshly allocated frame
			// here; byte addition wraps, which gives the modulo 256 sum.
			for (ushort i = 0; i < result.Length - 1; i++)
			{
				result[result.Length - 1] += result[i];
			}

			return result;
		}

		public struct responseMesssage
		{
			public bool status;
			public bool nack;
			public bool responsePending;
			public EnumErrorCode errorCode;
			public byte[] receivedData;

			/// <summary>
			/// Unlike this constructor, the parameterless default, which is returned when no reply
			/// is awaited, leaves receivedData null.
			/// </summary>
			public responseMesssage(int msgLength)
			{
				receivedData = new byte[msgLength];
				status = false;
				errorCode = EnumErrorCode.None;
				nack = false;
				responsePending = false;
			}
		}
	}
}
