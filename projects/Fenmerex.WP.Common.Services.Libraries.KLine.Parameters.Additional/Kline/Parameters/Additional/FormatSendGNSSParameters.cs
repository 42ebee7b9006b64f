using Fenmerex.WP.Common.Services.Libraries.IFBoardComms;
using static Fenmerex.WP.Common.Services.Libraries.KLine.KlineHeader;
using static Fenmerex.WP.Common.Services.Libraries.KLine.KlineMessage;
using Fenmerex.WP.Common.Services.Libraries.KLine.Messaging;
using Fenmerex.WP.Common.XCut.Enum;

namespace Kline.Parameters.Additional
{
    #region Class: FormatSendGNSSParameters

    public class FormatSendGNSSParameters
    {
        private const byte ANALOGUE_FIRST_DATA_BYTE = 6;
        private const byte ANALOGUE_FIRST_DATA_BYTE_LONG_RDI = 7;
        private const byte DIGITAL_FIRST_DATA_BYTE = 7;
        private const byte SHORT_RESPONSE_SID_POSITION = 3;
        private const byte LONG_RESPONSE_SID_POSITION = 4;
        private readonly IKLineMessageRoutines _klineRoutine = new KLineMessageRoutines();
        private responseMesssage theResponse = new responseMesssage();

        /// <summary>
        ///     This method writes the "Format GNSS Setup" parameter back to the tacho.
        ///     It takes the original value and replaces its first byte, or its second
        ///     byte for the secondary constellation setting, with the new value before
        ///     writing it to the RDI.
        /// </summary>
        /// <returns>True when the tacho acknowledges with the expected service identifier.</returns>
        public bool FormatGnssSetUpData(IInterfaceComms boardComms, string tacho, byte[] originalValue,
            ReadModifyParameterType paramType, byte value, byte serviceIdentifier)
        {
            var success = false;
            // Same array as the caller's, so the caller's copy is changed too.
            var newParam = originalValue;
            var pos = 0;
            // The secondary constellation setting lives in the second byte; every other parameter
            // type overwrites the first.
            if (paramType == ReadModifyParameterType.GNSS_SEC_CONST)
                pos = 1;
            newParam[pos++] = value;
            theResponse = new responseMesssage();
            //SE5000 - RDI 0xFDB0
            if (tacho == "SE5000_Connekt")
            {
                theResponse = _klineRoutine.WriteData(boardComms,
                    KlineDigitalRDITypes.FORMAT_GNSS_SETUP, newParam);
            }

            // For a non-SE5000 tacho no write is sent and this checks a new, empty response.
            if (theResponse.status)
            {
                // A positive write reply carries its service identifier at byte 4; a match is the
                // only success path.
                if (theResponse.receivedData[LONG_RESPONSE_SID_POSITION] == serviceIdentifier) success = true;
            }

            // Runs after the success check so the result is worked out before any exception from a
            // bad response.
            _klineRoutine.CheckForException(theResponse);
            return success;
        }

        /// <summary>
        ///     This method writes the "GNSS QUARIREX format" setting to the tacho as a
        ///     single byte.
        /// </summary>
        /// <returns>True when the tacho acknowledges with the expected service identifier.</returns>
        public bool FormatQuarirexGnssSetUpData(IInterfaceComms boardComms, string tacho, byte value, byte serviceIdentifier)
        {
            var success = false;

            // This writes for any tacho string; the tacho argument is not checked.
            var newParam = new byte[1];
            newParam[0] = value;

            //QUARIREX - RDI 0xFE26
            theResponse = _klineRoutine.WriteData(boardComms,
                KlineDigitalRDITypes.GNSS_QUARIREX_FORMAT, newParam);

            if (theResponse.status)
            {
                if (theResponse.receivedData[LONG_RESPONSE_SID_POSITION] == serviceIdentifier) success = true;
            }

            _klineRoutine.CheckForException(theResponse);
            return success;
        }
    }

    #endregion
}
