using System;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataProviders;
using Fenmerex.WP.Common.Services.Contracts.KLine.Messaging;
using Fenmerex.WP.Common.Services.Libraries.IFBoardComms;
using static Fenmerex.WP.Common.Services.Libraries.KLine.KlineMessage;
using Fenmerex.WP.Common.Services.Libraries.KLine.Messaging;
using System.Threading;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Common.XCut.SyleliaExceptions;


namespace Fenmerex.WP.Applications.Programmer.Libraries.DA.DataProviders
{
    /// <summary>
    /// Sensor Pairing Data provider
    /// </summary>
    public class SensorPair1324DataProvider : SensorCommonComms, ISensorPair1324DataProvider, ISensorPairDataProvider
    {

        #region Fields

        private IInterfaceComms _interfaceComms;
        private bool _commsOpen;
        private readonly IKLineFingerprint _fingerprint;
        private IKLineMessageRoutines kLineMessageRoutines = new KLineMessageRoutines();


        private bool _closingkLineWriteComms;
        private bool _kLineWriteCommsClosed;
        private bool _pairingExceptionPending;
        private bool _sensorPairingHasTimedOut;
        private CancellationToken _pairingTaskCancellationToken;

        /// <summary>
        /// The lock is static, so close calls from every instance share it, not only those from the
        /// same instance.
        /// </summary>
        private static Object _lock = new Object();

        #endregion Fields

        #region Constructors

        /// <summary>
        /// Default constructor
        /// </summary>
        public SensorPair1324DataProvider(IKLineFingerprint fingerprint, IInterfaceComms interfaceComms)
        {
            if (fingerprint == null) throw new ArgumentNullException("fingerprint");
            _fingerprint = fingerprint;
            _interfaceComms = interfaceComms;
        }

        #endregion Constructors

        #region Properties

        /// <summary>
        ///     Indicates if the Kline Write comms is being closed.
        /// </summary>
        public bool ClosingkLineWriteComms
        {
            get { return _closingkLineWriteComms; }
            set { _closingkLineWriteComms = value; }
        }

        /// <summary>
        ///     Kline Write comms have been closed.
        /// </summary>
        public bool KLineWriteCommsClosed
        {
            get { return _kLineWriteCommsClosed; }
            set { _kLineWriteCommsClosed = value; }
        }

        /// <summary>
        ///     A Sensor pairing exception is pending and Kline comms errors should be swallowed.
        /// </summary>
        public bool PairingExceptionPending
        {
            get { return _pairingExceptionPending; }
            set { _pairingExceptionPending = value; }
        }

        /// <summary>
        ///     Sensor pairing has irreversibly timed out and Kline comms errors should be swallowed.
        /// </summary>
        public bool SensorPairingHasTimedOut
        {
            get { return _sensorPairingHasTimedOut; }
            set { _sensorPairingHasTimedOut = value; }
        }

        #endregion Properties

        /// <summary>
        /// Method that send the comms start message
        /// </summary>
        public bool StartComms(string tacho)
        {
            _interfaceComms.Wait(300);
            return OpenComms();
        }

        public bool StartCommsSession(string tacho)
        {
            return OpenSession(tacho, ref _interfaceComms, ref kLineMessageRoutines, _fingerprint);
        }

        /// <summary>
        /// Method that close comms
        /// </summary>
        public bool CloseComms()
        {


            // thread sync race condition fixes.   Sometime CloseComms() are colliding and casuing exceptions on the kline port which could cause the interface board to hang. 
            lock (_lock)
            {
                System.Diagnostics.Trace.WriteLine("----------------------------------------------------------");
                System.Diagnostics.Trace.WriteLine("----->" + GetType().Name + ".CloseComms entered.");
                System.Diagnostics.Trace.WriteLine("----------------------------------------------------------");
                System.Diagnostics.Trace.WriteLine("----->_closingkLineWriteComms=" + _closingkLineWriteComms);
                System.Diagnostics.Trace.WriteLine("----->_kLineWriteCommsClosed=" + _kLineWriteCommsClosed);
                System.Diagnostics.Trace.WriteLine("----->_sensorPairingHasTimedOut=" + _sensorPairingHasTimedOut);
                System.Diagnostics.Trace.WriteLine("----->_pairingExceptionPending=" + _pairingExceptionPending);
                System.Diagnostics.Trace.WriteLine("----->_pairingTaskCancellationToken.IsCancellationRequested=" + _pairingTaskCancellationToken.IsCancellationRequested);

                bool _CloseCommsSucceeded = false;
                // Pattern to prevent race condition
                if (!_closingkLineWriteComms && !_kLineWriteCommsClosed)
                {
                    _closingkLineWriteComms = true;
                    System.Diagnostics.Trace.WriteLine("----->" + GetType().Name + " closing comms.");
                    try
                    {
                        _CloseCommsSucceeded = !_commsOpen || CloseComms("1324", ref _interfaceComms, ref kLineMessageRoutines);
                    }
                    catch (SyleliaCommunicationException ex)
                    {
                        //if a pairing exception is pending or has failed then the comms are probably broken too, therefore realing 
                        //   on a failed comms handshake can lead to a comms exception. 
                        // The SyleliaCommunicationException is difficult to programmatically differentiate as the exception raised by various failed closed comms
                        //   return the same Error code.  The _pairingExceptionPending flag is being used here as an extra boolean check 
                        if ((_sensorPairingHasTimedOut || _pairingExceptionPending|| _pairingTaskCancellationToken.IsCancellationRequested) && 
                            (ex.ErrorCode == EnumErrorCode.DisplayUnitIndicatesWrongPassword ||
                            ex.ErrorCode == EnumErrorCode.DisplayUnitIndicatesIncorrectPasswordSupplied))
                        {
                            System.Diagnostics.Trace.WriteLine(GetType().Name + " call to SensorCommonComms.CloseComms() : SWALLOWING COMMS " + ex.ErrorCode + " Exception : Either pairing exception is already being handled or sensor pairing has alread failed.");
                            //swallow the SyleliaCommunication exception
                        }
                        else
                        {
                            System.Diagnostics.Trace.WriteLine(GetType().Name + " call to SensorCommonComms.CloseComms() failed, rethrowing SyleliaCommunicationException.");
                            throw;
                        }
                    }
                    catch (Exception ex)
                    {
                        System.Diagnostics.Trace.WriteLine(GetType().Name + " call to SensorCommonComms.CloseComms() failed, wrapping exception in SyleliaCommunicationException and throwing as new.");
                        throw new SyleliaCommunicationException("SensorCommonComms.CloseComms() failed",
                                                     ex,
                                                     EnumErrorCode.Undefined,
                                                     new SyleliaAppExtendedExceptionInfo());
                    }
                    finally
                    {
                        // The open flag is always cleared, so a later StartComms will try to open
                        // again.
                        _commsOpen = false;
                        _closingkLineWriteComms = false;
                    }
                    _kLineWriteCommsClosed = true;
                }
                else
                {
                    System.Diagnostics.Trace.WriteLine(GetType().Name + ".CloseComms() : NO ACTION TAKEN : kLine comms either closed or closing, returning true.");
                    _CloseCommsSucceeded = true;
                }
                System.Diagnostics.Trace.WriteLine("----->" + GetType().Name + " : end of comms closed method");
                return _CloseCommsSucceeded;
            }
        }

        /// <summary>
        /// Method that open comms
        /// </summary>
        private bool OpenComms()
        {
            bool succeeded = false;
            System.Diagnostics.Trace.WriteLine("1324 pair Data provider : open comm procedure");
            if (!_commsOpen)
            {
                System.Diagnostics.Trace.WriteLine("1324 pair Data provider : comms state false so opening comms");
                if (OpenComms("1324", ref _interfaceComms, ref kLineMessageRoutines, _fingerprint))
                {
                    _commsOpen = true;
                    succeeded = true;

                }
                else
                {
                    _commsOpen = false;
                }
            }
            else
            {
                System.Diagnostics.Trace.WriteLine("1324 pair Data provider : comms state true so NOT opening comms");
                succeeded = true;
            }
            return succeeded;
        }



        /// <summary>
        /// Method that send the pairing routine message
        /// </summary>
        public bool PairSender(CancellationToken token)
        {
            // Assigns the argument to edit on the cancel options commands
            _pairingTaskCancellationToken = token;
            // Cleared for each new pairing so that a failure from a previous run does not hide a
            // close error in this one.
            _pairingExceptionPending = false;

            // The result is ignored because a failed session start throws.
            StartCommsSession("1324"); //kickoff the diagnostic session - If this method fails it throws, so we're deliberately not checking the KlineHeader result status
            return PairSender1324(token);
        }

        /// <summary>
        /// Method that send the pairing routine message 
        /// </summary>
        private bool PairSender1324(CancellationToken token)
        {
            _interfaceComms.ReceivedMessageType = MessageTypes.Undefined;
            System.Diagnostics.Trace.WriteLine("Data Provider : Pair Sender 1324 - Call Routine Control - START");
            var _ResponseOfRoutineControlStartPairing = kLineMessageRoutines.RoutineControl(_interfaceComms, "1324", KlineRoutineControlTypes.PairSensors);
            if (_ResponseOfRoutineControlStartPairing.status)
            {
                System.Diagnostics.Trace.WriteLine("Data Provider : Pair Sender 1324 - TRUE response from Routine Control");
                // Polls every 320 ms or so, and the tries++ < 100 check allows 101 polls, which is
                // about 32 seconds.
                byte tries = 0;
                do
                {
                    _interfaceComms.Wait(300);
                    _interfaceComms.ReceivedMessageType = MessageTypes.Undefined;
                    _interfaceComms.Wait(20);
                    System.Diagnostics.Trace.WriteLine("Data Provider : Pair Sender 1324 - Another call to check how the paring is going");

                    // Need to check here that the cancel button hasn't been pushed because the paring is complete so it will line up with the progress bar
                    //if its not pressed then send the request like before
                    if (!token.IsCancellationRequested)
                    {
                        _ResponseOfRoutineControlStartPairing = kLineMessageRoutines.RoutineControl(_interfaceComms, "1324", KlineRoutineControlTypes.GetPairingStatus, token);
                    }

                    // Index 5 of the reply equal to 0x20 means the pairing has finished. The
                    // length check prevents reading past the end of a short reply.
                    if (_ResponseOfRoutineControlStartPairing.status && _interfaceComms.ReceivedData.Length > 6 && _interfaceComms.ReceivedData[5] == 0x20)
                    {
                        return true;
                    }
                    else
                    {
                        if (token.IsCancellationRequested)
                        {
                            System.Diagnostics.Trace.WriteLine("Data Provider : Pair Sender 1324 - Call Routine Control - STOP, with cancellation token to skip 20 second wait.");
                            // The stop request carries the token so that it skips the long wait.
                            kLineMessageRoutines.RoutineControl(_interfaceComms, "1324", KlineRoutineControlTypes.RoutineControlStop, token);
                            return false;
                        }
                    }
                } while (((tries++) < 100));
            }
            // Reached both when the start request is refused and when polling runs out without
            // success.
            System.Diagnostics.Trace.WriteLine("Data Provider : Pair Sender 1324 - False response from Routine Control cal");
            return false;
        }
    }
}
