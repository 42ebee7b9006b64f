/*
 * Reads the C2 CAN enabled byte from a tachograph over K-line and returns it paired with an error
 * code, so callers must check the code before trusting the byte.
 */
using System;
using Fenmerex.WP.Common.Services.Libraries.KLine;
using static Fenmerex.WP.Common.Services.Libraries.KLine.KlineHeader;
using static Fenmerex.WP.Common.Services.Libraries.KLine.KlineMessage;
using Fenmerex.WP.Common.Services.Libraries.KLine.Messaging;
using Fenmerex.WP.Common.Services.Libraries.IFBoardComms;
using Fenmerex.WP.Common.XCut.Enum;

namespace Kline.Parameters.Additional
{
    public class FormatReadTachoAuxParams
    {
        private readonly IKLineMessageRoutines _klineRoutine = new KLineMessageRoutines();

        // RDI GetDigitalDID_0xFD4B
        public Tuple<byte, EnumErrorCode> FormatC2CanEnabled(IInterfaceComms boardComms, string tacho)
        {
            // Index in a digital read reply where the requested value sits.
            const byte DIGITAL_FIRST_DATA_BYTE = 7;
            byte c2CanEnabled = 0;
            EnumErrorCode errorCode = EnumErrorCode.CODE_OK;

            // Only these two tacho names are queried. Any other name gets
            // TACHO_COMMAND_NOT_SUPPORTED without anything being sent.
            if (tacho == "SE5000_Connekt" || tacho == "Smart_2")
            {
                var response = _klineRoutine.ReadData(boardComms, KlineDigitalRDITypes.GetDigitalDID_0xFD4B);

                if (response.status)
                {
                    c2CanEnabled = response.receivedData[DIGITAL_FIRST_DATA_BYTE];
                }
                else
                {
                    // The byte stays 0 here, and the error code comes from the routine's
                    // interpretation of the failed reply.
                    errorCode = _klineRoutine.DetermineKlineResponseError(response, true);
                }
            }
            else
            {
                errorCode = EnumErrorCode.TACHO_COMMAND_NOT_SUPPORTED;
            }

            // The byte is 0 whenever the error code is not CODE_OK.
            return new Tuple<byte, EnumErrorCode>(c2CanEnabled, errorCode);
        }

    }
}
