/*
 * Keeps one K-line connection for identifying and driving a tacho, with _commsState recording
 * whether comms are open, so a repeated open returns true without reconnecting and a close does
 * nothing when nothing is open. The private OpenComms checks that state, then the ref overload
 * runs comms start, session, optional security and fingerprint, and tester-present, and closes
 * again if a later step fails. DetermineConnectedTachoType opens a read-only IdentifySupplier
 * session, has the message routines fill in the tacho name from the stored start response, then
 * closes. The detected name is kept and passed to later security and fingerprint steps.
 */
#region References

using System;
using System.Diagnostics.CodeAnalysis;
using System.Threading;
using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
using Fenmerex.WP.Common.Services.Contracts.KLine.Messaging;
using Fenmerex.WP.Common.Services.Contracts.KLine.TachoProvider.KLineProviders;
using Fenmerex.WP.Common.Services.Libraries.IFBoardComms;
using Fenmerex.WP.Common.Services.Libraries.KLine.Messaging;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.Messages;

#endregion

// ReSharper disable CheckNamespace
namespace Fenmerex.WP.Common.Services.Libraries.KLine.TachoProvider.KLineProviders
// ReSharper restore CheckNamespace
{
    public class TachoConnectKLineProvider : ITachoConnectKLineProvider
    {
        /// <summary>
        /// Set true by a successful open and cleared only by a close whose stop succeeds.
        /// </summary>
        internal bool _commsState;
        /// <summary>
        /// Created inline and passed by ref into the open and close overloads.
        /// </summary>
        internal IKLineMessageRoutines _kLine = new KLineMessageRoutines();
        /// <summary>
        /// Filled only by DetermineConnectedTachoType, so a write open before detection passes an
        /// empty name to the security and fingerprint calls.
        /// </summary>
        private string _currentTachoName = string.Empty;
        /// <summary>
        /// Holds the comms-start response separately because the local response is overwritten by
        /// later steps, and both the close-on-failure check and tacho detection need the start
        /// result.
        /// </summary>
        private KlineHeader.responseMesssage _startResponse;
        private readonly IKLineFingerprint _fingerprint;

        public TachoConnectKLineProvider(IKLineFingerprint fingerprint)
        {
            if (fingerprint == null) throw new ArgumentNullException("fingerprint");
            _fingerprint = fingerprint;
        }

        public bool StartComms(
            IInterfaceComms interfaceComms,
            KlineMessage.KlineMessageTypes sessionType,
            bool readOnly,
            bool fingerPrint,
            bool isDigital,
            int timeOut)
        {
            // Note the reordered arguments: the private overload takes readOnly before
            // sessionType.
            return OpenComms(interfaceComms, readOnly, sessionType, fingerPrint, isDigital, timeOut);
        }

        public bool CloseComms(IInterfaceComms interfaceComms)
        {
            // A false result means either that nothing was open or that the stop failed.
            bool returnValue = false;
            if (_commsState)
            {
                returnValue = !_commsState || CloseComms(ref interfaceComms, ref _kLine);
            }

            return returnValue;
        }

        private bool OpenComms(
            IInterfaceComms interfaceComms,
            bool readOnly,
            KlineMessage.KlineMessageTypes sessionType,
            bool fingerPrint,
            bool isDigital,
            int timeOut = 10 * 1000)
        {
            bool returnValue = false;

            // When comms are already open this returns true without using the new session type,
            // mode or timeout.
            if (!_commsState)
            {
                if (OpenComms(ref interfaceComms, ref _kLine, readOnly, sessionType, fingerPrint, isDigital, timeOut))
                {
                    _commsState = true;
                    returnValue = true;
                }
                else
                {
                    _commsState = false;
                }
            }
            else
            {
                returnValue = true;
            }

            return returnValue;
        }

        public bool CloseComms(
            ref IInterfaceComms interfaceComms,
            ref IKLineMessageRoutines kLineMessageRoutines)
        {
            // Teardown order is clear the received message type, stop tester-present, switch to an
            // IdentifySupplier session, then stop comms; only the stop response decides the
            // result.
            interfaceComms.ReceivedMessageType = MessageTypes.None;
            kLineMessageRoutines.StopTesterPresent();
            interfaceComms.Wait(50);

            KlineHeader.responseMesssage response = kLineMessageRoutines.StartKlineSession(
                interfaceComms,
                (byte)KlineMessage.KlineMessageTypes.IdentifySupplier,
                true);
            interfaceComms.Wait(20);

            response = kLineMessageRoutines.StopKlineComms(interfaceComms);

            interfaceComms.Wait(200);

            // A failed stop leaves the state flag set, so the provider still reports comms as
            // open.
            if (response.status) _commsState = false;

            return response.status;
        }

        public bool OpenComms(
            ref IInterfaceComms interfaceComms,
            ref IKLineMessageRoutines kLineMessageRoutines,
            bool readOnly,
            KlineMessage.KlineMessageTypes sessionType,
            bool fingerPrint,
            bool isDigital,
            int timeout)
        {
            KlineHeader.responseMesssage response = kLineMessageRoutines.StartKlineComms(interfaceComms, timeout);
            interfaceComms.Wait(20);
            _startResponse = response;

            if (response.status)
            {
                response = kLineMessageRoutines.StartKlineSession(interfaceComms, (byte)sessionType, true);
                interfaceComms.Wait(20);
                // In read-only mode security, fingerprint and tester-present are all skipped, and
                // the result is the session response.
                if (response.status && !readOnly)
                {
                    response = kLineMessageRoutines.SecurityProcess(interfaceComms, _currentTachoName, string.Empty);
                    interfaceComms.Wait(20);
                    if (response.status)
                    {
                        // With fingerPrint false the result stays the security response.
                        if (fingerPrint)
                        {
                            response = kLineMessageRoutines.WriteFingerPrint(
                                interfaceComms, _currentTachoName, _fingerprint);
                            interfaceComms.Wait(20);
                        }

                        if (isDigital)
                        {
                            kLineMessageRoutines.StartTesterPresent(interfaceComms, KLineMessageRoutines.Test.Digital);
                        }
                        else
                            kLineMessageRoutines.StartTesterPresent(interfaceComms, KLineMessageRoutines.Test.Anolog);

                        interfaceComms.Wait(50);
                    }
                }
            }

            // Closes only when the start succeeded but a later step failed. For example, start
            // succeeds and security fails: comms are closed and false is returned. If the start
            // itself failed there is nothing to close.
            if (_startResponse.status && !response.status)
            {
                CloseComms(ref interfaceComms, ref kLineMessageRoutines);
            }

            return response.status;
        }

        public string DetermineConnectedTachoType(IInterfaceComms interfaceComms, CancellationTokenSource token)
        {
            // Cleared first so that a cancelled or failed detection returns an empty name.
            _currentTachoName = string.Empty;

            if (token.IsCancellationRequested) return string.Empty;
            //// KLine Pickup Start Comms
            _commsState = StartComms(interfaceComms, KlineMessage.KlineMessageTypes.IdentifySupplier, true, false, true, 6000);

            //// Check if the comms is open before trying to determine the connected tacho type 
            if (_commsState)
            {
                // A cancel seen between opening and detection closes the comms before returning.
                if (token.IsCancellationRequested)
                {
                    CloseComms(interfaceComms);
                    return string.Empty;
                }

                // Fills the name by ref, using the start response saved during the open.
                _kLine.DetermineTachoType(interfaceComms, ref _currentTachoName, _startResponse);
            }
            else
            {
                // A failed start is reported by publishing an error message through EA rather than
                // by throwing, and the method still returns an empty name.
                EA.Publish(new ErrorDescriptionMessage(new Exception("TachoConnectKLineProvider : DetermineConnectedTachoType : Could not Start Comms")));
            }

            // Runs on both the success and failure paths; when comms never opened, CloseComms
            // returns false without sending anything.
            CloseComms(interfaceComms);
            return _currentTachoName;
        }

        /// <summary>
        /// Reports the stored flag only and does not probe the line.
        /// </summary>
        public bool IsTachoConnected()
        {
            return _commsState;
        }
    }
}
