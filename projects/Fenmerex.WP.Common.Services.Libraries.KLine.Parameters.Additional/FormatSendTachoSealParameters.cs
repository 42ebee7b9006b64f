/*
 * Overwrites one 11-byte seal record inside a caller's buffer and writes the whole buffer to the
 * tachograph over K-Line, choosing the write identifier by tachograph model. The result is true
 * only when the write reports success and the response carries the expected service identifier at
 * a fixed position. The response is then passed to CheckForException whatever the outcome.
 */
using Fenmerex.WP.Common.Services.Contracts.KLine;
using Fenmerex.WP.Common.Services.Libraries.IFBoardComms;
using Fenmerex.WP.Common.Services.Libraries.KLine.Messaging;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Common.XCut.SyleliaExceptions;
using System.Globalization;
using System.Text;

namespace Fenmerex.WP.Common.Services.Libraries.KLine.Parameters.Additional
{
    public class FormatSendTachoSealParameters : FormatSendParameters
    {
        private const byte LONG_RESPONSE_SID_POSITION = 4;
        /// <summary>
        /// Holds the latest write response and is shared between calls on the same instance.
        /// </summary>
        private KlineHeader.responseMesssage _theResponse;

        private readonly IKLineMessageRoutines _klineRoutine = new KLineMessageRoutines();

        public bool FormatTachoSeals(IInterfaceComms boardComms, EnumSupportedTachographModel tachoId, ref byte[] originalValue, int editedSealIndex, string editedSealRecord, byte serviceIdentifier)
        {
            var rc = false;

            var updatedData = UpdateTachoSealsData(originalValue, editedSealIndex, editedSealRecord);
            // The caller's buffer already holds the edit before the model check, so it stays
            // changed even when an unknown model throws.
            originalValue = updatedData;

            if (tachoId == EnumSupportedTachographModel.QUARIREX200_S_Version_4_28)    // 200 V4_28
            {
                _theResponse = _klineRoutine.WriteData(boardComms, (KlineMessage.KlineDigitalRDITypes)0xFE9F, updatedData);
            }
            else if ((tachoId == EnumSupportedTachographModel.QUARIREX230) || (tachoId == EnumSupportedTachographModel.QUARIREX230_Regulation_4))  // 230 V4_13
            {
                _theResponse = _klineRoutine.WriteData(boardComms, (KlineMessage.KlineDigitalRDITypes)0xF9D3, updatedData);
            }
            else if (tachoId == EnumSupportedTachographModel.QUARIREX200_S_Version_4_34)          // 200 V4_34
            {
                _theResponse = _klineRoutine.WriteData(boardComms, (KlineMessage.KlineDigitalRDITypes)0xFDB4, updatedData);
            }
            else if (tachoId == EnumSupportedTachographModel.QUARIREX200_S_Version_4_70)          // 200 V4_70
            {
                _theResponse = _klineRoutine.WriteData(boardComms, (KlineMessage.KlineDigitalRDITypes)0xFD0C, updatedData);
            }
            else
            {
                throw new SyleliaCommunicationException("Tacho type incorrect", EnumErrorCode.E_52_RUNTIME, new SyleliaAppExtendedExceptionInfo { SupportingData = "TachoType = " + tachoId.ToString() });
            }

            if (_theResponse.status)
            {
                // A response with its status set but a different byte at this position still gives
                // false.
                if (_theResponse.receivedData[LONG_RESPONSE_SID_POSITION] == serviceIdentifier)
                {
                    rc = true;
                }
            }

            _klineRoutine.CheckForException(_theResponse);

            return rc;
        }

        private byte[] UpdateTachoSealsData(byte[] originalValue, int editedSealIndex, string editedSealRecord)
        {
            // No copy is made, so the caller's array is edited in place and returned.
            var updatedData = originalValue;
            var updatedOffset = editedSealIndex * 11;
            var firstByte = editedSealRecord.Substring(0, 2);
            // The record's first two characters are read as one hex byte, and characters from
            // index 2 onward become the remaining ASCII bytes; for example, "1AXY..." yields 0x1A,
            // 'X', 'Y'. The record needs at least 12 characters and the buffer at least (index +
            // 1) * 11 bytes, or indexing throws; index 2 covers bytes 22 to 32.
            var theBytes = Encoding.ASCII.GetBytes(editedSealRecord.Substring(1));
            theBytes[0] = byte.Parse(firstByte, NumberStyles.HexNumber);

            for (var i = updatedOffset; i < updatedOffset + 11; i++)
            {
                updatedData[i] = theBytes[i - updatedOffset];
            }

            return updatedData;
        }
    }
}
