/*
 * Resets a tachograph over K-line in three steps, each needing the one before to succeed: start
 * comms, open a session, then send an ECU reset request. Replies are tested by status and, for the
 * first two steps, by fixed bytes in receivedData. Every failure throws
 * SyleliaCommunicationException, whose code is picked from the reply: a timeout code, a NACK on
 * the session step, or otherwise an unexpected response. The comms port is requested in the
 * constructor and released in a finally block, so it is handed back after the first ResetTacho
 * call whether the reset succeeds or throws.
 */
using Fenmerex.WP.Common.Services.Libraries.IFBoardComms;
using Fenmerex.WP.Common.Services.Libraries.KLine.Messaging;
using Fenmerex.WP.Common.Services.Libraries.ResourceDisposal;
using Fenmerex.WP.Common.XCut.SyleliaExceptions;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataProviders;
using Fenmerex.WP.Common.XCut.Enum;



namespace Fenmerex.WP.Applications.ProgrammerTest.Stubs.DA.DataProviders
{
    public class TachoResetDataProviderStub : CommsDisposableObject, ITachoResetDataProvider
    {
        private readonly IKLineMessageRoutines _klineRoutine = new KLineMessageRoutines();
        private IInterfaceComms _interfaceComms;

        #region ITachoResetDataProvider
        public TachoResetDataProviderStub()
        {
            _interfaceComms = CommsAllocationManager.RequestComPort(this);
        }

        public void ResetTacho()
        {
            Reset2400();
        }
        #endregion

        #region Private Functions
        /// <summary>
        /// Each step is followed by a Wait on the comms object before its reply is examined, so the
        /// pause also happens when the step has failed.
        /// </summary>
        private void Reset2400()
        {
            try
            {
                var response = _klineRoutine.StartKlineComms(_interfaceComms, 6000);
                _interfaceComms.Wait(20);

                // Startup counts as good only when reply bytes 5 and 6 are 0xEA and 0x8F. Any
                // other reply without timeout code 1 is an unexpected response.
                if (response.status && response.receivedData[5] == 0xEA && response.receivedData[6] == 0x8F)
                {
                    response = _klineRoutine.StartKlineSession(_interfaceComms, 0x04, true);
                    _interfaceComms.Wait(20);

                    // Byte 5 must be 0x81 to accept the session. A reply that is not a NACK and
                    // not a timeout is an unexpected response.
                    if (response.status && response.receivedData[5] == 0x81)
                    {
                        response = _klineRoutine.EcuReset(_interfaceComms, Common.Services.Libraries.KLine.KlineMessage.KlineMessageTypes.KLINE_ACT_RESETKEYREQUEST);
                        _interfaceComms.Wait(20);

                        // The reset step checks only status and no reply bytes; on failure,
                        // errorCode 1 is reported as a timeout and anything else as an unexpected
                        // response.
                        if (false == response.status)
                        {
                            if (response.errorCode == 1)
                            {
                                throw new SyleliaCommunicationException(EnumErrorCode.CmS_RESET_TIMEOUT);
                            }
                            throw new SyleliaCommunicationException(EnumErrorCode.CmS_RESP_UNEXP);
                        }
                    }
                    else
                    {
                        // The NACK test comes before the timeout test, so a NACK reply is reported
                        // as no reset available even when errorCode is also 1.
                        if (response.nack)
                        {
                            throw new SyleliaCommunicationException(EnumErrorCode.CmS_NO_RESET_AVAIL);
                        }
                        if (response.errorCode == 1)
                        {
                            throw new SyleliaCommunicationException(EnumErrorCode.CmS_RESET_TIMEOUT);
                        }
                        throw new SyleliaCommunicationException(EnumErrorCode.CmS_RESP_UNEXP);
                    }
                }
                else if (response.errorCode == 1)
                {
                    throw new SyleliaCommunicationException(EnumErrorCode.CmS_RESET_TIMEOUT);
                }
                else
                {
                    throw new SyleliaCommunicationException(EnumErrorCode.CmS_RESP_UNEXP);
                }
            }
            finally
            {
                // Dispose runs only when a port was obtained, and it runs after a successful reset
                // as well as after a throw.
                if (_interfaceComms != null)
                {
                    Dispose();
                }
            }
        }
        #endregion

        /// <summary>
        /// Both overrides only forward to CommsDisposableObject and add nothing of their own.
        /// </summary>
        protected override void DisposeOfManagedObjects()
        {
            base.DisposeOfManagedObjects();
        }

        protected override void DisposeOfUnmanagedObjects()
        {
            base.DisposeOfUnmanagedObjects();
        }
    }
}
