/*
 * Sends a warranty recode value to an SE5000 or SE5000_Connekt tachograph over K-Line and reports
 * whether the reply carries the expected service identifier. The single value is wrapped in a
 * one-element array and passed to WriteData. Any other tacho type throws before anything is sent.
 * After the reply is checked, CheckForException is called with it, so that step runs whether the
 * result is true or false.
 */
using System;
using Fenmerex.WP.Common.Services.Libraries.IFBoardComms;
using Fenmerex.WP.Common.Services.Libraries.KLine.Messaging;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Common.XCut.SyleliaExceptions;


namespace Fenmerex.WP.Common.Services.Libraries.KLine.Parameters.Additional
{
    // ReSharper disable once InconsistentNaming
    public class FormatSendwarrantyParameters
    {
        private readonly IKLineMessageRoutines _klineRoutine = new KLineMessageRoutines();
        private KlineHeader.responseMesssage theResponse = new KlineHeader.responseMesssage();

        private const byte ANALOGUE_FIRST_DATA_BYTE = 6;
        private const byte ANALOGUE_FIRST_DATA_BYTE_LONG_RDI = 7;
        private const byte DIGITAL_FIRST_DATA_BYTE = 7;
        private const byte SHORT_RESPONSE_SID_POSITION = 3;
        private const byte LONG_RESPONSE_SID_POSITION = 4;

        /// <summary>
        /// Format warranty time
        /// </summary>
        /// <param name="boardComms"></param>
        /// <param name="tacho"></param>
        /// <param name="value"></param>
        /// <param name="serviceIdentifier"></param>
        /// <returns>Boolean result</returns>
        public Boolean FormatWarrantyTime(IInterfaceComms boardComms, String tacho, byte value, byte serviceIdentifier)
        {
            Boolean result = false;

            var valueArray = new[] { value };

            if (tacho == "SE5000" || tacho == "SE5000_Connekt")
            {
                // The write happens only in this branch, and the other branch throws, so the
                // status check always sees this reply.
                theResponse = _klineRoutine.WriteData(boardComms, KlineMessage.KlineDigitalRDITypes.RecodeWarranty, valueArray);
            }
            else
            {
                throw new SyleliaCommunicationException("Tacho type incorrect", EnumErrorCode.TYPE_NOT_APPLIED, new SyleliaAppExtendedExceptionInfo { SupportingData = "TachoType = " + tacho });
            }


            if (theResponse.status)
            {
                // Success needs both a good status and byte 4 of the reply equal to
                // serviceIdentifier; a mismatch leaves the result false.
                if (theResponse.receivedData[LONG_RESPONSE_SID_POSITION] == serviceIdentifier)
                {
                    result = true;
                }
            }

            _klineRoutine.CheckForException(theResponse);         

            return result;
        }   
    }
}
