/*
 * Turns single bytes, ushorts, ASCII strings and hex strings into byte payloads and writes them to
 * the tachograph through WriteData on a KLineMessageRoutines instance. A write counts as
 * successful only when its status is set and the reply byte at LONG_RESPONSE_SID_POSITION equals
 * the expected response code: 0x6E for digital RDIs and 0x7B for analogue ones. Digital writes
 * take a KlineDigitalRDITypes value, while analogue writes also pass the tacho name and flag
 * through to WriteData. Most methods then hand the response to CheckForException, so its handling
 * of a failed reply runs after the result is decided.
 */
using System;
using Fenmerex.WP.Common.Services.Libraries.IFBoardComms;
using static Fenmerex.WP.Common.Services.Libraries.KLine.KlineHeader;
using static Fenmerex.WP.Common.Services.Libraries.KLine.KlineMessage;
using Fenmerex.WP.Common.Services.Libraries.KLine.Messaging;

namespace Fenmerex.WP.Common.Services.Libraries.KLine.Parameters.Additional
{
    public abstract class FormatSendParameters : IFormatSendDigitalParameters, IFormatSendAnalogueParameters
    {
        /// <summary>
        /// Index into receivedData that is compared with the expected response code after a write.
        /// </summary>
        private const byte LONG_RESPONSE_SID_POSITION = 4;
        protected const byte DIGITAL_RDI_RESPONSE = 0x6E;
        private const byte ANALOUGE_RDI_RESPONSE = 0x7B;

        /// <summary>
        /// Each instance creates and keeps its own routine object, and every write method sends
        /// through it.
        /// </summary>
        private readonly IKLineMessageRoutines _klineRoutine = new KLineMessageRoutines();

        public bool FormatSendDigitalSingleByteParameter(IInterfaceComms interfaceComms, byte value, KlineDigitalRDITypes digitalRDI)
        {
            var result = false;
            var valueArray = new byte[] {value};

            var response = _klineRoutine.WriteData(interfaceComms, digitalRDI, valueArray);

            // The && keeps receivedData from being indexed when the write failed, so a failed
            // write yields false without the reply being read.
            if (response.status && response.receivedData[LONG_RESPONSE_SID_POSITION] == DIGITAL_RDI_RESPONSE)
            {
                result = true;
            }

            // Called whatever the status, after the result has been set.
            _klineRoutine.CheckForException(response);
            return result;
        }

        public bool FormatSendAnalogueSingleByteParameter(IInterfaceComms interfaceComms, string tacho, byte value, KlineRDITypes analogueRDI, bool flag)
        {
            var result = false;
            var valueArray = new byte[] {value};

            var response = _klineRoutine.WriteData(interfaceComms, tacho, analogueRDI, valueArray, flag);

            if (response.status && response.receivedData[LONG_RESPONSE_SID_POSITION] == ANALOUGE_RDI_RESPONSE)
            {
                result = true;
            }

            _klineRoutine.CheckForException(response);
            return result;
        }

        public bool FormatSendDigitalASCIIStringParameter(IInterfaceComms interfaceComms, string value, int parameterLength, KlineDigitalRDITypes digitalRDI)
        {
            var result = false;
            // PadRight adds spaces up to parameterLength but never shortens, so "AB" with length 4
            // sends 0x41 0x42 0x20 0x20, and a longer value sends all of its characters.
            var paddedArray = System.Text.Encoding.ASCII.GetBytes(value.PadRight(parameterLength));

            var response = _klineRoutine.WriteData(interfaceComms, digitalRDI, paddedArray);

            if (response.status)
            {
                if (response.receivedData[LONG_RESPONSE_SID_POSITION] == DIGITAL_RDI_RESPONSE)
                {
                    result = true;
                }
            }
            else
            {
                result = false;
            }

            _klineRoutine.CheckForException(response);
            return result;
        }

        public bool FormatSendDigitalHEXStringParameter(IInterfaceComms interfaceComms, string value, int parameterLenght, KlineDigitalRDITypes digitalRDI)
        {
            var result = false;
            var paddedArray = new byte[parameterLenght];
            // The hex string is padded with '0' to two characters per byte, so it decodes to
            // parameterLenght bytes and a short value is followed by zero bytes.
            var hexToByteArray = HexStringToByteArray(value.PadRight(parameterLenght * 2, '0'));
            // With parameterLenght 2, "1A3" becomes "1A30" and sends 0x1A 0x30. A value longer
            // than twice the length decodes to more bytes than paddedArray holds, and CopyTo
            // throws.
            hexToByteArray.CopyTo(paddedArray, 0);

            var response = _klineRoutine.WriteData(interfaceComms, digitalRDI, paddedArray);

            if (response.status)
            {
                if (response.receivedData[LONG_RESPONSE_SID_POSITION] == DIGITAL_RDI_RESPONSE)
                {
                    result = true;
                }
            }
            else
            {
                result = false;
            }

            _klineRoutine.CheckForException(response);
            return result;
        }

        public bool FormatSendDigitalUshortParameter(IInterfaceComms interfaceComms, ushort value, KlineDigitalRDITypes digitalRDI)
        {
            var result = false;
            byte[] convertedArray = new byte[2];

            // High byte first: 0x1234 is sent as 0x12 then 0x34.
            convertedArray[0] = (byte)((value & 0xFF00) >> 8);
            convertedArray[1] = (byte)(value & 0x00FF);

            var response = _klineRoutine.WriteData(interfaceComms, digitalRDI, convertedArray);

            if (response.status)
            {
                if (response.receivedData[LONG_RESPONSE_SID_POSITION] == DIGITAL_RDI_RESPONSE)
                {
                    result = true;
                }
            }

            return result;
        }

        public bool FormatSendAnalogueUshortParameter(IInterfaceComms boardComms, string tacho, ushort value, KlineRDITypes analogueRDI, bool flag)
        {
            var result = false;
            var valueByteArray = new byte[2];

            // Same high-byte-first split as the digital ushort write.
            valueByteArray[0] = (byte)((value & 0xFF00) >> 8);
            valueByteArray[1] = (byte)(value & 0x00FF);

            var response = _klineRoutine.WriteData(boardComms, tacho, analogueRDI, valueByteArray, flag);

            if (response.status)
            {
                if (response.receivedData[LONG_RESPONSE_SID_POSITION] == ANALOUGE_RDI_RESPONSE)
                {
                    result = true;
                }
            }

            _klineRoutine.CheckForException(response);
            return result;
        }

        /// <summary>
        /// Parses each pair of characters as one base-16 byte, so "0AFF" gives 0x0A 0xFF. An
        /// odd-length string makes the final Substring throw, and the caller's padding to an even
        /// length avoids that.
        /// </summary>
        private static byte[] HexStringToByteArray(string hex)
        {
            var numberChars = hex.Length;
            var bytes = new byte[numberChars / 2];
            for (var i = 0; i < numberChars; i += 2)
                bytes[i / 2] = Convert.ToByte(hex.Substring(i, 2), 16);
            return bytes;
        }
    }
}
