using System.Globalization;
using System.Text;
using Fenmerex.WP.Common.Services.Libraries.IFBoardComms;
using static Fenmerex.WP.Common.Services.Libraries.KLine.KlineHeader;
using static Fenmerex.WP.Common.Services.Libraries.KLine.KlineMessage;
using Fenmerex.WP.Common.Services.Libraries.KLine.Messaging;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Common.XCut.SyleliaExceptions;

namespace Kline.Parameters.Additional
{
    #region Class: FormatSendTachoSealParameters

    public class FormatSendTachoSealParameters
    {
        private const byte LONG_RESPONSE_SID_POSITION = 4;
        private readonly IKLineMessageRoutines _klineRoutine = new KLineMessageRoutines();
        private responseMesssage _theResponse;

        /// <summary>
        ///     This method performs the parsing and extracts the Tacho Seal Record where
        ///     the first index is the RecId and the rest is the data. It then
        ///     separates the new RecId from the new data and puts it into the current byte array.
        /// </summary>
        public bool FormatTachoSeals(IInterfaceComms boardComms, EnumSupportedTachographModel tachoId,
            ref byte[] originalValue, int editedSealIndex, string editedSealRecord, byte serviceIdentifier)
        {
            var success = false;
            // The array is edited in place and also handed back through ref, so the caller holds
            // the written data.
            var newParam = UpdateTachoSealsData(originalValue, editedSealIndex, editedSealRecord);
            originalValue = newParam;
            if (tachoId == EnumSupportedTachographModel.SE5000)
            {
                _theResponse = _klineRoutine.WriteData(boardComms, 
                    KlineDigitalRDITypes.SE5000_TACHO_SEALS_PORT_RDI, newParam);
            }
            else if (tachoId == EnumSupportedTachographModel.Intellic)
            {
                _theResponse = _klineRoutine.WriteData(boardComms,
                    KlineDigitalRDITypes.TACHO_SEALS_RDI, newParam);
            }
            else if (tachoId == EnumSupportedTachographModel.QUARIREX)
            {
                _theResponse = _klineRoutine.WriteData(boardComms,
                    KlineDigitalRDITypes.TACHO_SEALS_QUARIREX_RDI, newParam);
            }
            else
                throw new SyleliaCommunicationException("Tacho type incorrect",
                    EnumErrorCode.CLASS_DATA_NOT_AVAILABLE,
                    new SyleliaAppExtendedExceptionInfo
                    {
                        SupportingData = "TachoType = " + tachoId
                    });

            // Success needs both a good status and the expected service identifier at byte 4.
            if (_theResponse.status)
            {
                if (_theResponse.receivedData[LONG_RESPONSE_SID_POSITION] == serviceIdentifier) success = true;
            }

            _klineRoutine.CheckForException(_theResponse);
            return success;
        }


        /// <summary>
        ///     This function is required since the position of the edited seal space
        ///     is variable and must be found within the seal array (11 bytes per seal).
        /// </summary>
        private byte[] UpdateTachoSealsData(byte[] originalValue, int editedSealIndex, string editedSealRecord)
        {
            var newParam = originalValue;
            // Seals are 11-byte slots, so seal 2 starts at byte 22; an index beyond the array
            // throws on the write.
            var arrayPos = editedSealIndex*11;
            // The record's first two characters are the record id in hex.
            var tempRecId = editedSealRecord.Substring(0, 2);
            // Taking from character 1 leaves the second hex digit in slot 0, which the parsed id
            // then replaces, so the slot gets the id byte plus the ASCII bytes from character 2
            // on. The record needs at least 12 characters, or the copy runs past tempData.
            var tempData = Encoding.ASCII.GetBytes(editedSealRecord.Substring(1));
            tempData[0] = byte.Parse(tempRecId, NumberStyles.HexNumber);
            for (var dataPos = arrayPos; dataPos < arrayPos + 11; dataPos++)
                newParam[dataPos] = tempData[dataPos - arrayPos];
            return newParam;
        }
    }

    #endregion
}
