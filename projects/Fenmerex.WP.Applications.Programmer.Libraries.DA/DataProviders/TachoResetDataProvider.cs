/*
 * Resets a tacho over K-Line by sending three requests in a fixed order on a port requested in the
 * constructor: start comms, open an extended diagnostic session, then send the ECU reset command.
 * Each reply is checked before the next request is sent. A timeout (error code 0x01), a nack on
 * the session step, or an unexpected reply ends the sequence with a SyleliaCommunicationException
 * carrying a matching error code. Whatever the outcome, the finally block disposes the object, so
 * one instance handles a single reset.
 */
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataProviders;
using Fenmerex.WP.Common.Services.Libraries.ResourceDisposal;
using Fenmerex.WP.Common.Services.Libraries.KLine.Messaging;
using Fenmerex.WP.Common.Services.Libraries.IFBoardComms;
using Fenmerex.WP.Common.Services.Libraries.KLine;
using Fenmerex.WP.Common.XCut.SyleliaExceptions;
using Fenmerex.WP.Common.XCut.Enum;

namespace Fenmerex.WP.Applications.Programmer.Libraries.DA.DataProviders
{
    public class TachoResetDataProvider : CommsDisposableObject,
        ITachoResetDataProvider
    {
        /// <summary>
        /// Port handle obtained once in the constructor and used by every request in Reset2400.
        /// </summary>
        private IInterfaceComms _interfaceComms;
        private readonly IKLineMessageRoutines _klineRoutine = new KLineMessageRoutines();

        public TachoResetDataProvider()
        {
            // The port is requested at construction, with this instance passed in, before any
            // reset is attempted.
            _interfaceComms = CommsAllocationManager.RequestComPort(this);
        }

        /// <summary>
        /// Resets the tacho.
        /// </summary>
        public void ResetTacho()
        {
            Reset2400();
        }

        /// <summary>
        /// Resets the analogue tacho.
        /// </summary>
        private void Reset2400()
        {
            try
            {
                var response = _klineRoutine.StartKlineComms(_interfaceComms, 6000);

                // A short pause follows each request before its reply is examined or the next
                // request is sent.
                _interfaceComms.Wait(20);
                // The start-up reply must carry 0xEA 0x8F at bytes 5-6. Any other reply that is
                // not a timeout is an invalid response.
                if (response.status && response.receivedData[5] == 0xEA && response.receivedData[6] == 0x8F)
                {
                    // This overwrites response, so the checks below see the session reply. The
                    // outer else branches still see the start-up reply, because they run only when
                    // this branch is skipped.
                    response = _klineRoutine.StartKlineSession(_interfaceComms, 0x04, true); //Extended Diagnostic Session

                    _interfaceComms.Wait(20);
                    // The session is accepted only when status is set and byte 5 equals 0x81.
                    // Otherwise the reply is tested for a nack, then a timeout, then anything
                    // else, in that order.
                    if (response.status && response.receivedData[5] == 0x81)
                    {
                        //Reset tacho instruction.
                        response = _klineRoutine.EcuReset(_interfaceComms, KlineMessage.KlineMessageTypes.KLINE_REST_COMMAND);

                        //Delay to allow the tacho to reboot.
                        _interfaceComms.Wait(20);
                        // A successful reset ends the method normally; only a failed reset reply
                        // throws.
                        if (!response.status)
                        {
                            if (response.errorCode == 0x01)
                            {
                                throw new SyleliaCommunicationException("Timeout on EcuReset message", EnumErrorCode.COMMS_TIMEOUT,
                                    new SyleliaAppExtendedExceptionInfo());
                            }
                            else
                            {
                                // For a failure that is not a timeout, the error code comes from
                                // the reply through DetermineKlineResponseError rather than being
                                // fixed.
                                throw new SyleliaCommunicationException("Error (not timeout) on EcuReset message",
                                    _klineRoutine.DetermineKlineResponseError(response, false),
                                    new SyleliaAppExtendedExceptionInfo());
                            }
                        }
                    }
                    else if (response.nack)
                    {
                        throw new SyleliaCommunicationException("Nack response when setting session type", EnumErrorCode.COMMS_NACK_RESPONSE,
                                    new SyleliaAppExtendedExceptionInfo());
                    }
                    else if (response.errorCode == 0x01)
                    {
                        throw new SyleliaCommunicationException("Timed out when setting session type", EnumErrorCode.COMMS_TIMEOUT,
                                    new SyleliaAppExtendedExceptionInfo());
                    }
                    else
                    {
                        // Reached for any session reply that is neither accepted, nack nor
                        // timeout, including one with status set but the wrong byte 5.
                        throw new SyleliaCommunicationException("Error (not timeout) when setting session type",
                                    EnumErrorCode.KLineCommsErrorInvalidResponse,
                                    new SyleliaAppExtendedExceptionInfo());
                    }

                }
                else if (response.errorCode == 0x01)  //Timeout
                {
                    throw new SyleliaCommunicationException("Timeout returned when attempting to start comms", EnumErrorCode.COMMS_TIMEOUT,
                                new SyleliaAppExtendedExceptionInfo());
                }
                else
                {
                    throw new SyleliaCommunicationException("Invalid response when attempting to start comms", EnumErrorCode.KLineCommsErrorInvalidResponse,
                                new SyleliaAppExtendedExceptionInfo());
                }
            }
            finally
            {
                // This runs on success and on every exception, so the instance is disposed after
                // its first reset attempt whenever a port was obtained.
                if (_interfaceComms != null)
                {
                    Dispose();
                }
            }
        }
      
        #region Dispose

        /// <summary>
        /// Both overrides only forward to the base class and add no cleanup of their own.
        /// </summary>
        protected override void DisposeOfManagedObjects()
        {
            base.DisposeOfManagedObjects();
        }

        protected override void DisposeOfUnmanagedObjects()
        {
            base.DisposeOfUnmanagedObjects();
        }

        #endregion

    }
}
