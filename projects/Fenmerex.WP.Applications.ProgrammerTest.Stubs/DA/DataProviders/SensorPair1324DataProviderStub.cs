/*
 * Drives 1324 sensor pairing on top of the shared sequences in SensorCommonCommsStub. A pairing
 * run calls PairSender, which stores the cancellation token, opens a session, then starts the
 * pairing routine and polls it. Polling stops when a reply reports completion, the poll limit runs
 * out or the token is cancelled. CloseComms uses a static lock with the closing and closed flags
 * so that only one close reaches the device. It uses the timeout, pending-exception and token
 * state to decide whether a close failure is logged and swallowed or thrown. OpenComms and
 * CloseComms share _commsOpen, so neither repeats work already done.
 */
using System;
using System.Diagnostics;
using System.Threading;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataProviders;
using Fenmerex.WP.Common.Services.Contracts.KLine.Messaging;
using Fenmerex.WP.Common.Services.Libraries.IFBoardComms;
using Fenmerex.WP.Common.Services.Libraries.KLine;
using Fenmerex.WP.Common.Services.Libraries.KLine.Messaging;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Common.XCut.SyleliaExceptions;
using Fenmerex.WP.Resources.Properties;
using KlineMessage = Fenmerex.WP.Common.Services.Libraries.KLine.KlineMessage;

namespace Fenmerex.WP.Applications.ProgrammerTest.Stubs.DA.DataProviders
{
    /// <summary>
    /// The 1324 sensor pair data provider stub.
    /// </summary>

        public class SensorPair1324DataProviderStub : SensorCommonCommsStub, ISensorPair1324DataProvider
    {
        #region Fields

        private IInterfaceComms _interfaceComms;
        /// <summary>
        /// Set by OpenComms on success and cleared in CloseComms' finally block whatever the
        /// outcome.
        /// </summary>
        private bool _commsOpen;
        private readonly IKLineFingerprint _fingerprint;
        private IKLineMessageRoutines kLineMessageRoutines = new KLineMessageRoutines();
        /// <summary>
        /// True only while a close is under way.
        /// </summary>
        private bool _closingkLineWriteComms;
        /// <summary>
        /// Once true, CloseComms takes no action and returns true until the property is set false
        /// again; nothing in this class clears it.
        /// </summary>
        private bool _kLineWriteCommsClosed;

        private bool _pairingExceptionPending;
        private bool _sensorPairingHasTimedOut;
        /// <summary>
        /// Holds the default token until PairSender stores one, and a default token never reports
        /// cancellation.
        /// </summary>
        private CancellationToken _pairingTaskCancellationToken;

        /// <summary>
        /// Static, so CloseComms calls on every instance of this class are serialized against each
        /// other.
        /// </summary>
        private static object _lock = new object();

        #endregion

        #region Constructor

        public SensorPair1324DataProviderStub(IKLineFingerprint fingerprint, IInterfaceComms interfaceComms)
        {
            // Only fingerprint is checked; a null interfaceComms is accepted here.
            if (fingerprint == null)
                throw new ArgumentNullException("fingerprint");
            _fingerprint = fingerprint;

            this._interfaceComms = interfaceComms;

        }

        #endregion

        #region Public Properties

        public bool ClosingkLineWriteComms
        {
            get { return _closingkLineWriteComms; }
            set { _closingkLineWriteComms = value; }
        }

        public bool KLineWriteCommsClosed
        {
            get { return _kLineWriteCommsClosed; }
            set { _kLineWriteCommsClosed = value; }
        }

        public bool PairingExceptionPending
        {
            get { return _pairingExceptionPending; }
            set { _pairingExceptionPending = value; }
        }

        public bool SensorPairingHasTimedOut
        {
            get { return _sensorPairingHasTimedOut; }
            set { _sensorPairingHasTimedOut = value; }
        }

        #endregion

        #region ISensorPairDataProvider Methods

        /// <summary>
        /// The start comms method.
        /// </summary>
        /// <param name="tacho">
        /// The tacho id.
        /// </param>
        /// <returns>
        /// The <see cref="bool"/> returning the comms open result.
        /// </returns>
        public bool StartComms(string tacho)
        {
            // The tacho argument is not passed on, because the private OpenComms always uses
            // "1324".
            _interfaceComms.Wait(300);
            return OpenComms();
        }

        /// <summary>
        /// The start comms session method.
        /// </summary>
        /// <param name="tacho">
        /// The tacho id.
        /// </param>
        /// <returns>
        /// The <see cref="bool"/> returning the comms open result.
        /// </returns>
        public bool StartCommsSession(string tacho)
        {
            return OpenSession(tacho, ref _interfaceComms, ref kLineMessageRoutines, _fingerprint);
        }

        /// <summary>
        /// The close comms method.
        /// </summary>
        /// <returns>
        /// The <see cref="bool"/> returning the result.
        /// </returns>
        public bool CloseComms()
        {
            lock(_lock){
             
                Trace.WriteLine("----------------------------------------------------------");
                Trace.WriteLine("----->" + GetType().Name + ".CloseComms entered.");
                Trace.WriteLine("----------------------------------------------------------");
                Trace.WriteLine("----->_closingkLineWriteComms=" + _closingkLineWriteComms);
                Trace.WriteLine("----->_kLineWriteCommsClosed=" + _kLineWriteCommsClosed);
                Trace.WriteLine("----->_sensorPairingHasTimedOut=" + _sensorPairingHasTimedOut);
                Trace.WriteLine("----->_pairingExceptionPending=" + _pairingExceptionPending);
                Trace.WriteLine("----->_pairingTaskCancellationToken.IsCancellationRequested=" + _pairingTaskCancellationToken.IsCancellationRequested);
            bool result = false;
            // Only the first caller performs the close. A call made while closing or after closing
            // takes the else branch.
            if (!_closingkLineWriteComms
                &&
                !_kLineWriteCommsClosed)
            {
                _closingkLineWriteComms = true;
                Trace.WriteLine("----->" + GetType().Name + " closing comms.");
                
                    try
                    {
                        // If comms were never opened this short-circuits to true without touching
                        // the device.
                        result = !_commsOpen || CloseComms("1324", ref _interfaceComms, ref kLineMessageRoutines);
                    }
                    catch (SyleliaCommunicationException thrown)
                    {
                        // Because && binds before ||, a Communication_Port error is swallowed
                        // whatever the flags. A Timeout is swallowed only if pairing timed out, an
                        // exception is pending or the token was cancelled. A swallowed error
                        // leaves result false but still marks comms closed below.
                        if ((_sensorPairingHasTimedOut
                             || _pairingExceptionPending
                             || _pairingTaskCancellationToken.IsCancellationRequested)
                            &&
                            thrown.ErrorCode == EnumErrorCode.Timeout
                            || thrown.ErrorCode == EnumErrorCode.Communication_Port)
                        {
                            Trace.WriteLine(string.Format("{0} call to SensorCommonComms.CloseComms() : SWALLOWING COMMS {1} Exception : Either pairing exception is already being handled or sensor pairing has alread failed.", 
                                GetType().Name,
                                thrown.ErrorCode));
                        }
                        else
                        {
                            Trace.WriteLine(GetType().Name + " call to SensorCommonComms.CloseComms() failed, rethrowing SyleliaCommunicationException.");
                            throw;
                        }
                    }
                    catch (Exception e)
                    {
                        Trace.WriteLine(GetType().Name + " call to SensorCommonComms.CloseComms() failed, wrapping exception in SyleliaCommunicationException and throwing as new.");
                        // Any other exception is rethrown with Communication_Port as its code and
                        // the original as inner.
                        throw new SyleliaCommunicationException("SensorCommonComms.CloseComms() failed",
                            e, EnumErrorCode.Communication_Port 
                            );
                    }
                    finally
                    {
                        // Runs on every path, so _commsOpen ends false even when the close threw.
                        _commsOpen = false;
                        _closingkLineWriteComms = false;
                    }

                // This is reached only when no exception escaped, so after a rethrow
                // _kLineWriteCommsClosed stays false and a later close tries again.
                _closingkLineWriteComms = false;
                _kLineWriteCommsClosed = true;
            }
            else
            {
                // A link that is already closed or closing counts as success.
                Trace.WriteLine(GetType().Name + ".CloseComms() : NO ACTION TAKEN : kLine comms either closed or closing, returning true.");
                result = true;
            }

            Trace.WriteLine("----->" + GetType().Name + " : end of comms closed method");
            return result;
        }
        }

        /// <summary>
        /// The open comms method.
        /// </summary>
        /// <returns>
        /// The <see cref="bool"/> indicating if comms has been opened.
        /// </returns>
        private bool OpenComms()
        {
            var result = false;
            Trace.WriteLine("1324 pair Data provider : open comm procedure");
            // If comms are already open, this returns true without a device call.
            if (!_commsOpen)
            {
                Trace.WriteLine("1324 pair Data provider : comms state false so opening comms");
                if (OpenComms("1324", ref _interfaceComms, ref kLineMessageRoutines, _fingerprint))
                {
                    _commsOpen = true;
                    result = true;
                }
                else
                {
                    _commsOpen = false;
                }
            }
            else
            {
                Trace.WriteLine("1324 pair Data provider : comms state true so NOT opening comms");
                result = true;
            }

            return result;
        }

        /// <summary>
        /// Gets and stores the cancellation token.
        /// Initialises the comms for the digital tacho.
        /// </summary>
        /// <param name="token">
        /// The cancellation token to use while processing this task.
        /// </param>
        /// <returns>
        /// A <see cref="bool"/> indicating true if the messaging completed successfully, else false.
        /// </returns>
        public bool PairSender(CancellationToken token)
        {
            // Stored so CloseComms can tell whether a close failure follows a cancelled pairing.
            _pairingTaskCancellationToken = token;
            // Cleared for each run, so a flag left from an earlier run cannot make CloseComms
            // swallow errors.
            _pairingExceptionPending = false;

            // PairSender1324 runs next whatever the session result was.
            StartCommsSession("1324");

            return PairSender1324(token);
        }

        /// <summary>
        /// Send data to the digital tacho in preperation for pairing sensors.
        /// </summary>
        /// <returns>
        /// True if we succesfully pair the sensor, else false.
        /// </returns>
        private bool PairSender1324(CancellationToken token)
        {
            _interfaceComms.ReceivedMessageType = MessageTypes.Message_None;

            Trace.WriteLine("Data Provider : Pair Sender 1324 - Call Routine Control - START");
            // Starts the pairing routine. If this call fails, no polling happens and false is
            // returned.
            KlineHeader.responseMesssage responseMessage = kLineMessageRoutines.RoutineControl(_interfaceComms, "1324",
                                                                                                      KlineMessage.KlineRoutineControlTypes.
                                                                                                          Initialise);

            if (responseMessage.status)
            {
                Trace.WriteLine("Data Provider : Pair Sender 1324 - TRUE response from Routine Control");

                // The loop test compares the old counter value with 100, so the body runs at most
                // 101 times (counter 0 through 100). Each pass waits 300 and then 20.
                Byte waitCounter = 0;

                do
                {
                    _interfaceComms.Wait(300);
                    _interfaceComms.ReceivedMessageType = MessageTypes.Message_None;

                    _interfaceComms.Wait(20);

                    Trace.WriteLine(
                        "Data Provider : Pair Sender 1324 - Another call to check how the paring is going");

                    // When cancelled, the progress query is skipped and responseMessage keeps its
                    // previous value for the test below.
                    if (!token.IsCancellationRequested)
                    {
                        responseMessage = kLineMessageRoutines.RoutineControl(_interfaceComms, "1324",
                            KlineMessage.KlineRoutineControlTypes.CheckIfInProgress, token);
                    }

                    if (responseMessage.status)
                    {
                    // Completion is read from the raw reply: more than six bytes with 32 at index
                    // 5 ends pairing with true.
                    if (_interfaceComms.ReceivedData.Length > 6)
                        if (_interfaceComms.ReceivedData[5] == 32)
                    {
                        return true;
                    }
                    }

                    // On cancellation the routine is told to stop on all sensors, and false is
                    // returned without finishing the loop.
                    if (token.IsCancellationRequested)
                    {
                        Trace.WriteLine("Data Provider : Pair Sender 1324 - Call Routine Control - STOP, with cancellation token to skip 20 second wait.");
                        kLineMessageRoutines.RoutineControl(_interfaceComms, "1324",
                            KlineMessage.KlineRoutineControlTypes.StopAndCompleteOnAllSensors, token);
                        return false;
                    }
                } while (waitCounter++ < 100 && !token.IsCancellationRequested);

                
            }

            // Reached both when Initialise fails and when polling runs out, so this trace appears
            // in both cases.
            Trace.WriteLine("Data Provider : Pair Sender 1324 - False response from Routine Control cal");

            return false;
        }

        #endregion
    }
}
