/*
 * Pairs a sensor with a digital tachograph over the K-line link. StartComms must run first,
 * because it stores the tacho id that every later call sends and then opens comms once, tracked by
 * _commsState. PairSender opens an extended diagnostic session, retries the start-pairing routine
 * until it is no longer refused, and polls the pairing status until a final result byte arrives;
 * for SE5000 models it then stops the routine. CloseComms sends a close only if comms were opened,
 * and it always clears the open flag.
 */
using System;
using System.Threading;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataProviders;
using Fenmerex.WP.Common.Services.Contracts.KLine.Messaging;
using Fenmerex.WP.Common.Services.Libraries.IFBoardComms;
using Fenmerex.WP.Common.Services.Libraries.KLine;
using static Fenmerex.WP.Common.Services.Libraries.KLine.KlineMessage;
using Fenmerex.WP.Common.Services.Libraries.KLine.Messaging;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Common.XCut.SyleliaExceptions;

namespace Fenmerex.WP.Applications.Programmer.Libraries.DA.DataProviders
{
    public class SensorPairDigitalDataProvider : SensorCommonComms, ISensorPairDigitalDataProvider, ISensorPairDataProvider
    {
        #region Fields

        private IInterfaceComms _interfaceComms;
        /// <summary>
        /// Set to true once OpenComms succeeds; it prevents opening twice and prevents closing
        /// comms that were never opened.
        /// </summary>
        private bool _commsState;
        /// <summary>
        /// Set by StartComms and reused by every routine-control call, so it is null until
        /// StartComms has run.
        /// </summary>
        private string _tachoIdString;
        private readonly IKLineFingerprint _fingerprint;
        private IKLineMessageRoutines kLineMessageRoutines = new KLineMessageRoutines();

        #endregion

        #region Constructors

        public SensorPairDigitalDataProvider(IKLineFingerprint fingerprint, IInterfaceComms interfaceComms)
        {
            if (fingerprint == null) throw new ArgumentNullException("fingerprint");
            _fingerprint = fingerprint;
            _interfaceComms = interfaceComms;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Method that send the comms start message
        /// </summary>
        public bool StartComms(string tacho)
        {
            _tachoIdString = tacho;
            _interfaceComms.Wait(300);
            return OpenComms();
        }

        /// <summary>
        /// Method that close comms
        /// </summary>
        public bool CloseComms()
        {
            bool _CloseCommsSucceeded;
            try
            {
                // Short-circuits to true without sending anything when comms were never opened.
                _CloseCommsSucceeded = !_commsState || CloseComms(_tachoIdString, ref _interfaceComms, ref kLineMessageRoutines);
            }
            finally
            {
                // Cleared even when the close throws, so a later StartComms attempts a full open
                // again.
                _commsState = false;
            }
            return _CloseCommsSucceeded ;
        }

        /// <summary>
        /// Method that open comms
        /// </summary>
        private bool OpenComms()
        {
            bool succeeded = false;
            // When comms are already open, returns true without sending another open.
            if (!_commsState)
            {
                if (OpenComms(_tachoIdString, ref _interfaceComms, ref kLineMessageRoutines, _fingerprint))
                {
                    _commsState = true;
                    succeeded = true;
                   
                }
                else
                {
                    _commsState = false;

                }
            }
            else
            {
                succeeded = true;
            }
            return succeeded;
        }

        public bool PairSender(EnumSupportedTachographModel tachographModel, CancellationToken token)
        {
            return PairSenderSE5000(tachographModel, token);
        }

        private bool PairSenderSE5000(EnumSupportedTachographModel tachographModel, CancellationToken token)
        {
            byte pairingResult = 0;

            KlineHeader.responseMesssage response = kLineMessageRoutines.StartKlineSession(_interfaceComms, (byte)KlineSessions.extendedDiagnosticSession, true);
            kLineMessageRoutines.CheckForException(response);
            _interfaceComms.Wait(20);

            byte attemptNumber = 0;
            // Each try waits about 300 ms in total. A nack repeats the request for up to 100
            // tries, which is roughly 30 seconds plus reply time.
            do
            {
                _interfaceComms.Wait(280);
                _interfaceComms.ReceivedMessageType = MessageTypes.Undefined;
                _interfaceComms.Wait(20);

                response = kLineMessageRoutines.RoutineControl(_interfaceComms, _tachoIdString, KlineRoutineControlTypes.PairSensors, token); //START PAIRING
                attemptNumber++;

                // Cancellation is noticed only after each request returns, and the stop request is
                // sent without the token.
                if (token.IsCancellationRequested)
                {
                   kLineMessageRoutines.RoutineControl(_interfaceComms, _tachoIdString, KlineRoutineControlTypes.RoutineControlStop);
                   // A cancellation stops the routine and reports false, as the sensor was not paired.
                   return false;

                }
            } while (response.nack && attemptNumber < 100);

            // If the start was still refused after 100 tries, this byte comes from the last
            // refusal. Polling is then skipped and pairingResult stays 0, so the method returns
            // false.
            if (_interfaceComms.ReceivedData[4] == 0x71) //IF START PAIRING IS ACCEPTED
            {
                attemptNumber = 0;
                do
                {
                    // Allows up to 100 polls at 3800 ms each, about 380 seconds, before giving up.
                    _interfaceComms.Wait(3800); // ~ 3800 DELAY TO ALLOW FOR PAIRING TO COMPLETE (WOUND UP DRUM SENDER WITH H SERIES HARNESS ~ 90 SECONDS)
                    _interfaceComms.ReceivedMessageType = MessageTypes.Undefined;

                    response = kLineMessageRoutines.RoutineControl(_interfaceComms, _tachoIdString, KlineRoutineControlTypes.GetPairingStatus, token); // POLL PAIRING STATUS TILL RESPONSE
                    // A failed poll leaves pairingResult unchanged and overwrites the first
                    // received byte with 0xff, so the loop keeps polling.
                    if (response.status == false)
                        _interfaceComms.ReceivedData[0] = 0xff;
                    else
                        pairingResult = _interfaceComms.ReceivedData[8]; // RETURNS 'a' is success

                    attemptNumber++;

                    if (token.IsCancellationRequested)
                    {
                        kLineMessageRoutines.RoutineControl(_interfaceComms, _tachoIdString, KlineRoutineControlTypes.RoutineControlStop);
                        return false;
                    }
                } while (!(pairingResult == 0x61 || pairingResult == 0x62 || pairingResult == 0x63 || pairingResult == 0x64) && attemptNumber < 100);
            }
            else
                response.status = true; // STAY IN DEFAULT SESSION 2 PAIR SE53000 W/D3100

            // Only the SE5000 and SE53000_W_D3100 models get an explicit routine stop, and only
            // while the last status is true; a failed stop turns the result false.
            if ((tachographModel == EnumSupportedTachographModel.SE5000 || tachographModel == EnumSupportedTachographModel.SE53000_W_D3100) && response.status == true) //SE5000 MODELS ONLY
            {
                response.status = StopDigitalPairRoutine(token);
                kLineMessageRoutines.CheckForException(response);
            }

            // Success requires both a true status and a result of 0x61 or 0x62. The values 0x63
            // and 0x64 also end polling, but they give false.
            if (response.status && (pairingResult == 0x61 || pairingResult == 0x62)) //RETURN TRUE IF SUCCESSFUL 
                return true;
            else
                return false;

        }

        /// <summary>
        /// Waits 300 ms and clears the received message type before the stop request, as the other
        /// routine calls do, and returns only the reply status.
        /// </summary>
        private bool StopDigitalPairRoutine(CancellationToken token)
        {
            _interfaceComms.Wait(300);
            _interfaceComms.ReceivedMessageType = MessageTypes.Undefined;
            return kLineMessageRoutines.RoutineControl(_interfaceComms, _tachoIdString, KlineRoutineControlTypes.RoutineControlStop, token).status;
        }

        #endregion
    }
}
