/*
 * Reads tacho values over K-Line and turns the reply bytes into a byte, a 16-bit value, ASCII text
 * or a byte array, each paired with an error code. Every method makes one ReadData call through
 * the routines object held by the instance. On success it takes data from the reply at a fixed
 * offset; otherwise it passes the failed reply to DetermineKlineResponseError to get the code.
 * Analogue methods forward the tacho string, RDI and flag to ReadData, while digital methods pass
 * only the digital RDI. No other state is shared, so the calls can be made in any order.
 */
using System;
using System.Linq;
using Fenmerex.WP.Common.Services.Libraries.IFBoardComms;
using static Fenmerex.WP.Common.Services.Libraries.KLine.KlineHeader;
using static Fenmerex.WP.Common.Services.Libraries.KLine.KlineMessage;
using Fenmerex.WP.Common.Services.Libraries.KLine.Messaging;
using Fenmerex.WP.Common.XCut.Enum;

namespace Fenmerex.WP.Common.Services.Libraries.KLine.Parameters.Additional
{
    /// <summary>
    /// Reads tacho values and turns the reply data into bytes, 16-bit values, text or arrays,
    /// together with an error code.
    /// </summary>
    public abstract class FormatDisplayParameters : IFormatDisplayDigitalParameters, IFormatDisplayAnalogueParameters
    {
        /// <summary>
        /// Each instance builds its own routines object, and all eight methods send their reads and
        /// map their errors through it.
        /// </summary>
        private readonly IKLineMessageRoutines _klineRoutine = new KLineMessageRoutines();

        /// <summary>
        /// Reply data starts at index 6 for analogue replies and at index 7 for digital replies,
        /// one byte later.
        /// </summary>
        private const byte ANALOGUE_FIRST_DATA_BYTE = 6;
        private const byte DIGITAL_FIRST_DATA_BYTE = 7;

        /// <summary>
        /// The result is the single reply byte at index 6; the other reply bytes are not examined.
        /// </summary>
        public (byte Value, EnumErrorCode ErrorCode) FormatDisplayAnalogueSingleByteResponse(IInterfaceComms interfaceComms, string tacho, KlineRDITypes analogueRDI, bool flag)
        {
            byte itemValue = 0;
            // The error code stays CODE_OK unless the read fails, so a caller sees CODE_OK only
            // together with a value taken from the reply.
            var errorCode = EnumErrorCode.CODE_OK;

            var response = _klineRoutine.ReadData(interfaceComms, tacho, analogueRDI, flag);

            if (response.status)
            {
                itemValue = response.receivedData[ANALOGUE_FIRST_DATA_BYTE];
            }
            else
            {
                // Every method in this class passes true as the second argument when mapping a
                // failed reply.
                errorCode = _klineRoutine.DetermineKlineResponseError(response, true);
            }

            // On failure the default value comes back with the error code, so the code must be
            // checked first.
            return (itemValue, errorCode);
        }

        public (string Value, EnumErrorCode ErrorCode) FormatDisplayAnalogueStringResponse(IInterfaceComms interfaceComms, string tacho, KlineRDITypes analogueRDI, bool flag)
        {
            // On failure the caller gets an empty string, not null.
            var itemValue = string.Empty;
            var errorCode = EnumErrorCode.CODE_OK;

            var response = _klineRoutine.ReadData(interfaceComms, tacho, analogueRDI, flag);

            if (response.status)
            {
                // ConvertToAscii gets the whole reply and the start index, so where the text ends
                // is decided inside that routine.
                itemValue = _klineRoutine.ConvertToAscii(response.receivedData, ANALOGUE_FIRST_DATA_BYTE);
            }
            else
            {
                errorCode = _klineRoutine.DetermineKlineResponseError(response, true);
            }

            return (itemValue, errorCode);
        }

        public (ushort Value, EnumErrorCode ErrorCode) FormatDisplayAnalogueUshortResponse(IInterfaceComms interfaceComms, string tacho, KlineRDITypes analogueRDI, bool flag)
        {
            ushort itemValue = 0;
            var errorCode = EnumErrorCode.CODE_OK;

            var response = _klineRoutine.ReadData(interfaceComms, tacho, analogueRDI, flag);

            if (response.status)
            {
                // Big-endian: data bytes 0x01 0x2C give 300.
                itemValue = (ushort)((response.receivedData[ANALOGUE_FIRST_DATA_BYTE] << 8) + response.receivedData[ANALOGUE_FIRST_DATA_BYTE + 1]);
            }
            else
            {
                errorCode = _klineRoutine.DetermineKlineResponseError(response, true);
            }

            return (itemValue, errorCode);
        }

        /// <summary>
        /// Digital reads take no tacho name or flag; the first data byte is read at index 7 rather
        /// than 6.
        /// </summary>
        public (byte Value, EnumErrorCode ErrorCode) FormatDisplayDigitalSingleByteResponse(IInterfaceComms interfaceComms, KlineDigitalRDITypes digitalRDI)
        {
            byte itemValue = 0;
            var errorCode = EnumErrorCode.CODE_OK;

            var response = _klineRoutine.ReadData(interfaceComms, digitalRDI);

            if (response.status)
            {
                itemValue = response.receivedData[DIGITAL_FIRST_DATA_BYTE];
            }
            else
            {
                errorCode = _klineRoutine.DetermineKlineResponseError(response, true);
            }

            return (itemValue, errorCode);
        }

        public (ushort Value, EnumErrorCode ErrorCode) FormatDisplayDigitalUshortResponse(IInterfaceComms interfaceComms, KlineDigitalRDITypes digitalRDI)
        {
            ushort itemValue = 0;
            var errorCode = EnumErrorCode.CODE_OK;

            var response = _klineRoutine.ReadData(interfaceComms, digitalRDI);

            // Both bytes must be present, so the reply must hold at least 9 bytes or indexing
            // throws.
            if (response.status)
            {
                // Same high-byte-first assembly as the analogue form, shifted one byte later: 0x12
                // at index 7 and 0x34 at index 8 give 0x1234, which is 4660.
                itemValue = (ushort)((response.receivedData[DIGITAL_FIRST_DATA_BYTE] << 8) + response.receivedData[DIGITAL_FIRST_DATA_BYTE + 1]);
            }
            else
            {
                errorCode = _klineRoutine.DetermineKlineResponseError(response, true);
            }

            return (itemValue, errorCode);
        }

        /// <summary>
        /// Text starts at index 7, one byte later than in the analogue string read.
        /// </summary>
        public (string Value, EnumErrorCode ErrorCode) FormatDisplayDigitalASCIIStringResponse(IInterfaceComms interfaceComms, KlineDigitalRDITypes digitalRDI)
        {
            var itemValue = string.Empty;
            var errorCode = EnumErrorCode.CODE_OK;

            var response = _klineRoutine.ReadData(interfaceComms, digitalRDI);

            if (response.status)
            {
                itemValue = _klineRoutine.ConvertToAscii(response.receivedData, DIGITAL_FIRST_DATA_BYTE);
            }
            else
            {
                errorCode = _klineRoutine.DetermineKlineResponseError(response, true);
            }

            return (itemValue, errorCode);
        }

        public (byte[] Value, EnumErrorCode ErrorCode) FormatDisplayAnalogueByteArrayResponse(IInterfaceComms interfaceComms, string tacho, KlineRDITypes analogueRDI, bool flag)
        {
            // Array.Empty gives a shared zero-length array, so on failure the caller gets an empty
            // array, not null.
            var itemValue = Array.Empty<byte>();
            var errorCode = EnumErrorCode.CODE_OK;
            var response = _klineRoutine.ReadData(interfaceComms, tacho, analogueRDI, flag);

            if (response.status)
            {
                // Leaves out the last reply byte: for a 10-byte reply this takes the 3 bytes at
                // index 6 to 8.
                itemValue = response.receivedData.Skip(ANALOGUE_FIRST_DATA_BYTE).Take(response.receivedData.Length - ANALOGUE_FIRST_DATA_BYTE - 1).ToArray();
            }
            else
            {
                errorCode = _klineRoutine.DetermineKlineResponseError(response, true);
            }
            return (itemValue, errorCode);
        }

        /// <summary>
        /// Digital counterpart of the analogue array read; only the start offset differs.
        /// </summary>
        public (byte[] Value, EnumErrorCode ErrorCode) FormatDisplayDigitalByteArrayResponse(IInterfaceComms interfaceComms, KlineDigitalRDITypes digitalRDI)
        {
            var itemValue = Array.Empty<byte>();
            var errorCode = EnumErrorCode.CODE_OK;
            var response = _klineRoutine.ReadData(interfaceComms, digitalRDI);

            if (response.status)
            {
                // Same as the analogue form but starting at index 7: a 10-byte reply yields the 2
                // bytes at index 7 and 8.
                itemValue = response.receivedData.Skip(DIGITAL_FIRST_DATA_BYTE).Take(response.receivedData.Length - DIGITAL_FIRST_DATA_BYTE - 1).ToArray();
            }
            else
            {
                errorCode = _klineRoutine.DetermineKlineResponseError(response, true);
            }

            // As in the other methods, a failed read returns the default value, here an empty
            // array, alongside the error code.
            return (itemValue, errorCode);
        }
    }
}
