/*
 * Builds payloads for driver-preference and service-delay writes to a tachograph over K-Line and
 * reports whether the device acknowledged them. Each method encodes its input into a byte array,
 * sends it through the shared message routines and stores the reply in theResponse. A write counts
 * as successful only when the reply status is set and the byte at a fixed position equals the
 * expected service identifier. Every method passes the reply to CheckForException before
 * returning, and theResponse, overwritten by each call, is the only shared state.
 */
#region Using Directives

using System;
using Fenmerex.WP.Common.Services.Libraries.IFBoardComms;
using Fenmerex.WP.Common.Services.Libraries.KLine.Messaging;
using Fenmerex.WP.Common.Services.Libraries.KLine.Parameters.Additional.CompoundParameters;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Common.XCut.SyleliaExceptions;

#endregion

namespace Fenmerex.WP.Common.Services.Libraries.KLine.Parameters.Additional
{
    using Kline.Parameters.Additional.CompoundParameters;

    /// <summary>
    /// Format Send Driver Preference parameters class.
    /// </summary>
    public class FormatSendDriverPreferenceParameters : FormatSendParameters
    {
        /// <summary>
        /// Positions in receivedData of the service identifier echoed in the reply.
        /// FormatServiceDelay uses the short one for tachos "1324" and "1391" and the long one
        /// otherwise; the other two methods use the long one.
        /// </summary>
        private const byte SHORT_RESPONSE_SID_POSITION = 3;
        private const byte LONG_RESPONSE_SID_POSITION = 4;

        private readonly IKLineMessageRoutines _klineRoutine = new KLineMessageRoutines();

        /// <summary>
        /// Reply of the latest write; each method overwrites it, so calls on one instance must not
        /// overlap.
        /// </summary>
        private KlineHeader.responseMesssage theResponse;

        /// <summary>
        /// Formats the legislation.
        /// </summary>
        /// <param name="boardComms">The board comms.</param>
        /// <param name="originalValue">The original value.</param>
        /// <param name="value">The value.</param>
        /// <param name="serviceIdentifier">The parameter identifier.</param>
        /// <param name="paramType">Type of the parameter.</param>
        /// <returns>Returns true for success.</returns>
        public (bool, LegislationParameter) FormatLegislation(
            IInterfaceComms boardComms,
            LegislationParameter originalValue,
            byte value,
            byte serviceIdentifier,
            ReadModifyParameterType paramType)
        {
            var status = false;

            var parameterValue = new byte[1];

            // Starts from the current settings and replaces only the one named by paramType; any
            // other paramType sends the original three values unchanged.
            var ddsValue = originalValue.DDS;
            var wtdValue = originalValue.WTD;
            var ddsWarningsValue = originalValue.DDSWarnings;

            if (paramType == ReadModifyParameterType.DriverPreferenceDDS)
            {
                ddsValue = value;
            }
            else if (paramType == ReadModifyParameterType.DriverPreferenceWorkingTimeDirective)
            {
                wtdValue = value;
            }
            else if (paramType == ReadModifyParameterType.DriverPreferenceDDSWarnings)
            {
                ddsWarningsValue = value;
            }
            
            // Packs the three settings into one byte, treating any nonzero value as on. With DDS
            // off the codes are 0x00 (all off), 0x05 (warnings only), 0x06 (WTD only) and 0x07
            // (WTD and warnings). With DDS on they are 0x01 (DDS only), 0x02 (with warnings), 0x03
            // (with WTD) and 0x04 (all on). For example, DDS 1, WTD 0 and warnings 2 give 0x02.
            if (ddsValue == 0)
            {
                if (wtdValue == 0)
                {
                    if (ddsWarningsValue == 0)
                    {
                        parameterValue[0] = 0x00;
                    }
                    else
                    {
                        parameterValue[0] = 0x05;
                    }
                }
                else
                {
                    if (ddsWarningsValue == 0)
                    {
                        parameterValue[0] = 0x06;
                    }
                    else
                    {
                        parameterValue[0] = 0x07;
                    }
                }
            }
            else
            {
                if (wtdValue == 0)
                {
                    if (ddsWarningsValue == 0)
                    {
                        parameterValue[0] = 0x01;
                    }
                    else
                    {
                        parameterValue[0] = 0x02;
                    }
                }
                else
                {
                    if (ddsWarningsValue == 0)
                    {
                        parameterValue[0] = 0x03;
                    }
                    else
                    {
                        parameterValue[0] = 0x04;
                    }
                }
            }
            
            this.theResponse = this._klineRoutine.WriteData(
                boardComms,
                KlineMessage.KlineDigitalRDITypes.Legislation,
                parameterValue);

            if (this.theResponse.status)
            {
                // Success needs both a good reply status and the echoed identifier at index 4
                // matching serviceIdentifier.
                if (this.theResponse.receivedData[LONG_RESPONSE_SID_POSITION] == serviceIdentifier)
                {
                    status = true;
                }
            }

            this._klineRoutine.CheckForException(this.theResponse);

            // The returned parameter carries the merged values even when status is false, so
            // callers should check status before treating it as the device state.
            var lp = new LegislationParameter
                         {
                             DDS = ddsValue, 
                             WTD = wtdValue, 
                             DDSWarnings = ddsWarningsValue
                         };

            return (status, lp);
        }

        /// <summary>
        /// Format send Working time counters.
        /// </summary>
        /// <param name="boardComms">The board comms.</param>
        /// <param name="value">The value.</param>
        /// <returns>
        /// Returns true for success.
        /// </returns>
        public bool FormatSendWorkingTimeCounters(IInterfaceComms boardComms, WorkingTimeCounters value)
        {
            var status = false;
            const byte SERVICE_IDENTIFIER = 0x6E;
            var parameterValue = new byte[8];

            // Each counter is written as two bytes, high byte first, by swapping the first two
            // BitConverter bytes. On a little-endian host, 480 (0x01E0) becomes 0x01, 0xE0. Only
            // those two lowest-order bytes are sent.
            var bytes = BitConverter.GetBytes(value.DailyWorkingTime);
            parameterValue[0] = bytes[1];
            parameterValue[1] = bytes[0];

            bytes = BitConverter.GetBytes(value.WeeklyWorkingTime);
            parameterValue[2] = bytes[1];
            parameterValue[3] = bytes[0];

            bytes = BitConverter.GetBytes(value.ContinousWorkingTime);
            parameterValue[4] = bytes[1];
            parameterValue[5] = bytes[0];

            bytes = BitConverter.GetBytes(value.MinimumWorkInterruption);
            parameterValue[6] = bytes[1];
            parameterValue[7] = bytes[0];
            
            // The eight bytes go out in field order: daily, weekly, continuous, then minimum
            // interruption.
            this.theResponse = this._klineRoutine.WriteData(
                boardComms,
                KlineMessage.KlineDigitalRDITypes.WTDCounters,
                parameterValue);

            if (this.theResponse.status)
            {
                // The reply is checked against the fixed identifier 0x6E declared above, not
                // against a caller-supplied one.
                if (this.theResponse.receivedData[LONG_RESPONSE_SID_POSITION] == SERVICE_IDENTIFIER)
                {
                    status = true;
                }
            }

            this._klineRoutine.CheckForException(this.theResponse);

            return status;
        }

        /// <summary>
        /// Formats the service delay.
        /// </summary>
        /// <param name="boardComms">The board comms.</param>
        /// <param name="tacho">The tacho under test.</param>
        /// <param name="value">The value.</param>
        /// <param name="serviceIdentifier">The Parameter identifier.</param>
        /// <returns>Returns true for success.</returns>
        public bool FormatServiceDelay(IInterfaceComms boardComms, string tacho, byte value, byte serviceIdentifier)
        {
            var status = false;

            var parameterValue = new byte[1];

            parameterValue[0] = value;

            // Only these four tacho names are accepted; any other name throws before any write,
            // with the tacho name in SupportingData.
            if (tacho == "2400" || tacho == "2200"
                                || tacho == "1324" 
                                || tacho == "1391")
            {
                // This write uses the overload that takes the tacho name and a KlineRDITypes
                // value, unlike the digital writes above.
                this.theResponse = this._klineRoutine.WriteData(boardComms, tacho, KlineMessage.KlineRDITypes.ServiceDelay, parameterValue, true);
            }
            else
            {
                throw new SyleliaCommunicationException(
                    "Tacho type incorrect",
                    EnumErrorCode.KLineSendCommandInvalidParameter,
                    new SyleliaAppExtendedExceptionInfo { SupportingData = "TachoType = " + tacho });
            }

            if (this.theResponse.status)
            {
                // Replies from tachos "1324" and "1391" carry the identifier one byte earlier, at
                // index 3; tachos "2400" and "2200" use index 4.
                if (tacho == "1324" || tacho == "1391")
                {
                    if (this.theResponse.receivedData[SHORT_RESPONSE_SID_POSITION] == serviceIdentifier)
                    {
                        status = true;
                    }
                }
                else
                {
                    if (this.theResponse.receivedData[LONG_RESPONSE_SID_POSITION] == serviceIdentifier)
                    {
                        status = true;
                    }
                }
            }

            this._klineRoutine.CheckForException(this.theResponse);

            return status;
        }
    }
}
