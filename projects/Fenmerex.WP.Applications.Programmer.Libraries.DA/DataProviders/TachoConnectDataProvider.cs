/*
 * Opens, tracks and closes a K-line session with a tachograph over a supplied IInterfaceComms, and
 * uses a short read-only session to identify the tacho type. CommsState records whether a session
 * is open: opening is skipped while it is set, and closing does nothing unless it is set. Opening
 * stores the start response, may switch session, run security and write the fingerprint, then
 * starts tester-present. Closing stops tester-present, returns to Eol if needed and stops comms.
 * Any failed K-line step during opening throws SyleliaCommunicationException.
 */
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Common.Services.Libraries.ResourceDisposal;
using System.Threading;
using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
using Fenmerex.WP.Common.XCut.SyleliaExceptions;
using Fenmerex.WP.Common.Services.Libraries.IFBoardComms;
using Fenmerex.WP.Common.Services.Libraries.KLine;
using Fenmerex.WP.Common.Services.Libraries.KLine.Messaging;
using Fenmerex.WP.Common.Services.Contracts.KLine.Messaging;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.Messages;
using System;
using KlineHeader = Fenmerex.WP.Common.Services.Libraries.KLine.KlineHeader;
using KlineMessage = Fenmerex.WP.Common.Services.Libraries.KLine.KlineMessage;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataProviders;

namespace Fenmerex.WP.Applications.Programmer.Libraries.DA.DataProviders
{
    /// <summary>
    /// Tacho connect data provider
    /// </summary>
    public class TachoConnectDataProvider : CommsDisposableObject,ITachoConnectDataProvider 
    {

        #region private variables

        /// <summary>
        /// True from a successful open until a stop that reports success;
        /// DetermineConnectedTachoType also overwrites it with the StartComms result.
        /// </summary>
        internal bool CommsState { get; set; }

        /// <summary>
        /// Response from the last StartKlineComms, passed later to DetermineTachoType.
        /// </summary>
        private KlineHeader.responseMesssage _startResponse;

        /// <summary>
        /// A single routines instance used by open, close and detection, so the tester-present
        /// started on open is stopped on this same object.
        /// </summary>
        internal IKLineMessageRoutines _kLine = new KLineMessageRoutines();

        private readonly IKLineFingerprint _fingerprint;
			
        /// <summary>
        /// Filled by DetermineTachoType and passed to SecurityProcess and WriteFingerPrint, so
        /// those steps use the name from the last detection; each detection resets it to empty
        /// first.
        /// </summary>
        internal string _currentTachoName = string.Empty;

        /// <summary>
        /// Set to Eol once comms start and to the requested session after a switch; closing uses it
        /// to decide whether to return to Eol first.
        /// </summary>
        private KlineMessage.KlineMessageTypes currentSessionType;

        #endregion private variables

        #region public properties

        public KlineMessage.KlineMessageTypes CurrentSessionType
        {
            get
            {
                return this.currentSessionType;
            }
            set
            {
                this.currentSessionType = value;
            }
        }

        #endregion public properties

        #region public methods
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="fingerprint"></param>
        public TachoConnectDataProvider(IKLineFingerprint fingerprint)
        {
            // OpenComms passes the fingerprint to WriteFingerPrint without checking it, so a null
            // is rejected here instead.
            if (fingerprint == null)
            {
                throw new ArgumentNullException("fingerprint");
            }
            _fingerprint = fingerprint;
        }

        /// <summary>
        /// Start Comms
        /// </summary>
        public bool StartComms(IInterfaceComms interfaceComms, KlineMessage.KlineMessageTypes sessionType, bool readOnly, bool fingerPrint, bool isDigital, int timeOut)
        {
            return (OpenComms(interfaceComms, readOnly, sessionType, fingerPrint, isDigital, timeOut));
        }

        /// <summary>
        /// Close comms
        /// </summary>
        public bool CloseComms(IInterfaceComms interfaceComms)
        {
            // Returns false without touching the link when no session is open; otherwise returns
            // the result of the full close sequence.
            bool status = false;
                if (this.CommsState)
                {
                    status = (this.CommsState && this.CloseComms(ref interfaceComms, ref this._kLine));
                }
            return status;
        }

        #endregion public methods

        #region private methods  

        /// <summary>
        /// An already open session is left as it is and reported as true, so in that case the new
        /// session type, security and fingerprint arguments are ignored.
        /// </summary>
        private bool OpenComms(IInterfaceComms interfaceComms, bool readOnly, KlineMessage.KlineMessageTypes sessionType, bool fingerPrint, bool isDigital, int timeOut = 6000)
        {
            bool status = false;
            if (!CommsState)
            {
                if (OpenComms(ref interfaceComms, ref _kLine, readOnly, sessionType, fingerPrint, isDigital, timeOut))
                {
                    CommsState = true;
                    status = true;
                }
                else
                {
                    CommsState = false;
                }
            }
            else
            {
                status = true;
            }
            return status;
        }

        /// <summary>
        /// Close Comms
        /// </summary>
        /// <param name="interfaceComms"></param>
        /// <param name="kLineMessageRoutines"></param>
        /// <returns></returns>
        public bool CloseComms(ref IInterfaceComms interfaceComms, ref IKLineMessageRoutines kLineMessageRoutines)
        {
            // Stops tester-present on the _kLine field rather than the passed routines, switches
            // back to Eol if another session is active, then stops comms. Only a successful stop
            // clears CommsState, so a failed stop leaves the session counted as open.
            KlineHeader.responseMesssage response = new KlineHeader.responseMesssage();

            interfaceComms.ReceivedMessageType = MessageTypes.NoMessage;

            this._kLine.StopTesterPresent();
            interfaceComms.Wait(50);
            if (this.currentSessionType != KlineMessage.KlineMessageTypes.Eol)
            {
                response = kLineMessageRoutines.StartKlineSession(interfaceComms, (byte)KlineMessage.KlineMessageTypes.Eol, true);
                interfaceComms.Wait(20);
            }
            response = kLineMessageRoutines.StopKlineComms(interfaceComms);
            interfaceComms.Wait(200);
            if (response.status) CommsState = false;
            return response.status;
        }
        /// <summary>
        /// Open Comms
        /// </summary>
        /// <param name="interfaceComms"></param>
        /// <param name="kLineMessageRoutines"></param>
        /// <param name="readOnly"></param>
        /// <param name="fingerPrint"></param>
        public bool OpenComms(ref IInterfaceComms interfaceComms, ref IKLineMessageRoutines kLineMessageRoutines, bool readOnly, KlineMessage.KlineMessageTypes sessionType, bool fingerPrint, bool isDigital, int timeout)
        {

            // Every response is checked with CheckForBadResponse, which throws on failure, so a
            // normal return always carries true.
            KlineHeader.responseMesssage response = kLineMessageRoutines.StartKlineComms(interfaceComms, timeout);
            interfaceComms.Wait(20);
            CheckForBadResponse(response);
            if (response.status)
            {
                this.currentSessionType = KlineMessage.KlineMessageTypes.Eol;
            }
            // Stored before any session change, so detection works from the comms start response
            // rather than a later one.
            _startResponse = response;

            // For Eol, no session switch, security or fingerprint step runs, even when readOnly is
            // false or fingerPrint is true.
            if (sessionType != KlineMessage.KlineMessageTypes.Eol)
            {
                response = kLineMessageRoutines.StartKlineSession(interfaceComms, (byte)sessionType, true);
                interfaceComms.Wait(20);
                CheckForBadResponse(response);
                this.currentSessionType = sessionType;
                if (!readOnly)
                {
                    response = kLineMessageRoutines.SecurityProcess(interfaceComms, _currentTachoName, string.Empty);
                    interfaceComms.Wait(20);
                    CheckForBadResponse(response);
                }
                if (fingerPrint)
                {
                    response = kLineMessageRoutines.WriteFingerPrint(interfaceComms, _currentTachoName, _fingerprint);
                    interfaceComms.Wait(20);
                    CheckForBadResponse(response);
                }
            }

            if (isDigital)
            {
                this._kLine.StartTesterPresent(interfaceComms, KLineMessageRoutines.Test.NoReadJobs);
            }
            else
            {
                this._kLine.StartTesterPresent(interfaceComms, KLineMessageRoutines.Test.ReadJobs);
            }
            interfaceComms.Wait(50);
            return response.status;
        }

        /// <summary>
        /// Turns a failed response into SyleliaCommunicationException carrying the code from
        /// DetermineKlineResponseError, so callers see failures only as exceptions.
        /// </summary>
        private void CheckForBadResponse(KlineHeader.responseMesssage response)
        {

            if (!(response.status))
                throw new SyleliaCommunicationException("responseMessage.status = false", _kLine.DetermineKlineResponseError(response, true), new SyleliaAppExtendedExceptionInfo());
        }

        /// <summary>
        /// DetermineConnectedTachoType
        /// </summary>
        public string DetermineConnectedTachoType(IInterfaceComms interfaceComms, CancellationTokenSource token)
        {
            // Cleared first, so a cancelled or failed attempt returns empty rather than the
            // previous tacho's name.
            _currentTachoName = string.Empty;

            if (token.IsCancellationRequested)
            {
                return string.Empty;
            }
            // Opens read-only in Eol without a fingerprint, as a digital tacho, with timeout 1000.
            // If StartComms throws, neither the error publish nor the close below runs.
            this.CommsState = StartComms(interfaceComms, KlineMessage.KlineMessageTypes.Eol,true,false,true, 1000);

            if (this.CommsState)
            {
                if (token.IsCancellationRequested)
                {
                    CloseComms(interfaceComms);
                    return string.Empty;
                }

                _kLine.DetermineTachoType(interfaceComms, ref _currentTachoName, _startResponse);
            }
            else
            {
                EA.Publish(new ErrorDescriptionMessage(new Exception(@"TachoConnectDataProvider : DetermineConnectedTachoType : Could not Start Comms")));
            }

            // Runs on every path that reaches here, and does nothing when CommsState is false.
            CloseComms(interfaceComms);
            return _currentTachoName;
        }

        /// <summary>
        /// DetermineConnectedTachoType
        /// </summary>
        public string DetermineConnectedTachoType(IInterfaceComms interfaceComms, CancellationTokenSource token, ref bool isRtcFitted, ref string version, ref byte customerType, ref byte softwareBuildVersion)
        {
            // Works like the other overload but with timeout 500, and also copies the RTC flag,
            // version, customer type and build version from the detection response. If comms fail
            // to start, the ref arguments keep their incoming values.
            _currentTachoName = string.Empty;

            if (token.IsCancellationRequested)
            {
                return string.Empty;
            }
            this.CommsState = StartComms(interfaceComms, KlineMessage.KlineMessageTypes.Eol, true, false, true, 500);

            if (this.CommsState)
            {
                if (token.IsCancellationRequested)
                {
                    CloseComms(interfaceComms);
                    return string.Empty;
                }

                KlineHeader.responseMesssage value = _kLine.DetermineTachoType(interfaceComms, ref _currentTachoName, _startResponse);

                isRtcFitted = value.tachoDetails.rtcFitted;
                version = value.tachoDetails.versionNumber;
                customerType = value.tachoDetails.customerType;
                softwareBuildVersion = value.tachoDetails.softwareBuldVersion;
            }
            else
            {
                EA.Publish(new ErrorDescriptionMessage(new Exception(@"TachoConnectDataProvider : DetermineConnectedTachoType : Could not Start Comms")));
            }

            CloseComms(interfaceComms);
            return _currentTachoName;
        }
        /// <summary>
        /// Determines if there is a Tachograph Connected
        /// </summary>
        /// <returns></returns>
        public bool IsTachoConnected()
        {
            // Reports only whether this provider currently has a session open; it does not check
            // the device again.
            return CommsState;
        }

        #endregion private methods

        #region AutoGenerated ResourceDisposal code
        /// <summary>
        /// This method performs the actual closing and releasing of all managed objects
        /// </summary>
        protected override void DisposeOfManagedObjects()
        {
            base.DisposeOfManagedObjects();
        }

        /// <summary>
        /// This method performs the actual closing and releasing of all unmanaged objects
        /// </summary>
        protected override void DisposeOfUnmanagedObjects()
        {
            base.DisposeOfUnmanagedObjects();
        }
        #endregion
    }
}
