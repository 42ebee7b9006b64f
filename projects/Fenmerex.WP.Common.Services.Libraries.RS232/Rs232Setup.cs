namespace Fenmerex.WP.Common.Services.Libraries.RS232
{
	public class Rs232Setup
	{
		/// <summary>
		/// These enum values are the raw bytes sent in the settings message, one byte per field, in
		/// declaration order of Rs232SettingsMessage.
		/// </summary>
		public enum Rs232EndianTypes : byte
		{
			/// <summary>
			/// BIG_ENDIAN
			/// </summary>
			bigEndian = 0x00,
			/// <summary>
			/// LITTLE_ENDIAN
			/// </summary>
			littleEndian = 0x01
		};

		/// <summary>
		/// The values are codes, not the baud rates themselves; 10400 takes code 0x00.
		/// </summary>
		public enum Rs232BaudRateTypes : byte
		{
			/// <summary>
			/// 10400 baud
			/// </summary>
			baud10400 = 0x00,
			/// <summary>
			/// 9600 baud
			/// </summary>
			baud9600 = 0x01,
			/// <summary>
			/// 19200 baud
			/// </summary>
			baud19200 = 0x02,
			/// <summary>
			/// 38400 baud
			/// </summary>
			baud38400 = 0x03,
			/// <summary>
			/// 57600 baud
			/// </summary>
			baud57600 = 0x04,
			/// <summary>
			/// 115200 baud
			/// </summary>
			baud115200 = 0x05,
			/// <summary>
			/// 125000 baud
			/// </summary>
			baud125000 = 0x06,
			/// <summary>
			/// 250000 baud
			/// </summary>
			baud250000 = 0x07,
			/// <summary>
			/// 300000 baud
			/// </summary>
			baud300000 = 0x08,
			/// <summary>
			/// 375000 baud
			/// </summary>
			baud375000 = 0x09,
			/// <summary>
			/// 500000 baud
			/// </summary>
			baud500000 = 0x0A,
			/// <summary>
			/// 750000 baud
			/// </summary>
			baud750000 = 0x0B,
			_250000_ = baud250000,
		};

		public enum Rs232DataBitTypes : byte
		{
			/// <summary>
			/// SEVEN_DATA
			/// </summary>
			sevenDataBits = 0x00,
			/// <summary>
			/// EIGHT_DATA
			/// </summary>
			eightDataBits = 0x01
		};

		public enum Rs232StopBitTypes : byte
		{
			/// <summary>
			/// ONE_STOP
			/// </summary>
			oneStopBit = 0x00,
			/// <summary>
			/// TWO_STOP
			/// </summary>
			twoStopBit = 0x01
		}

		public enum Rs232ParityBitTypes : byte
		{
			/// <summary>
			/// NO_PARITY
			/// </summary>
			noParity = 0x00,
			/// <summary>
			/// PARITY_ODD
			/// </summary>
			oddparity = 0x01,
			/// <summary>
			/// PARITY_EVEN
			/// </summary>
			evenParity = 0x02
		}

		/// <summary>
		/// Field order matches the byte order written by CreateRs232SettingsMessage: endianness,
		/// baud rate, data bits, stop bits, parity.
		/// </summary>
		public struct Rs232SettingsMessage
		{
			public byte endianness;
			public byte baudRate;
			public byte dataBits;
			public byte stopBits;
			public byte parity;
		};
	}
}
