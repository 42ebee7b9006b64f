/*
 * Opens and closes K-line communications with the connected tachograph through the interface
 * board, taking a read path or a write path based on the shared tachograph information.
 * InitiateComms records whether the session was opened for writing, and StopCommsResources reads
 * that flag to choose the matching teardown, so both must be called on the same instance as a
 * pair. The tacho-side start and stop steps run only when the connected tacho reports K-line, but
 * StopCommsResources stops tester-present in every case. Each step checks the returned response
 * status and, on failure, throws a communication exception that carries the decoded K-line error
 * and the tacho id.
 */
#region References

using System;
using System.Diagnostics.CodeAnalysis;
using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
using Fenmerex.WP.Common.Services.Contracts.KLine.Messaging;
using Fenmerex.WP.Common.Services.Contracts.KLine.TachoProvider.DataModels;
using Fenmerex.WP.Common.Services.Contracts.KLine.TachoProvider.KLineProviders;
using Fenmerex.WP.Common.Services.Libraries.IFBoardComms;
using Fenmerex.WP.Common.Services.Libraries.KLine.Messaging;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Common.XCut.SyleliaExceptions;

#endregion

namespace Fenmerex.WP.Common.Services.Libraries.KLine.TachoProvider.KLineProviders
{
    //// ReSharper disable once StyleCop.SA1649

    public abstract class KLineCommsProviderBase : IKLineCommsProviderBase

    {
        public const int PulseCaptureMessageLength = 51;

        private const byte Digital_RDI_Response = 0x6e;
        private const byte Analogue_RDI_Response = 0x7B;
        private IKLineMessageRoutines _kline;
        private IInterfaceComms _boardComms;
        /// <summary>
        /// Resolved from the IoC container rather than injected, and read again on every call, so
        /// its KLine, TachoId and IsDigital values at call time decide the path taken.
        /// </summary>
        private ITachographInformation _connectedTacho;
        private IKLineFingerprint _fingerprint;
        /// <summary>
        /// Written by InitiateComms and read by StopCommsResources to pick the write or read
        /// teardown.
        /// </summary>
        private bool isCommsOpenForWriting;

        public KLineCommsProviderBase(
            IInterfaceComms boardComms,
            IKLineMessageRoutines klineMessageRoutines,
            IKLineFingerprint fingerprint)
        {
            // boardComms is stored without a null check, so a null value only shows up when a
            // start or stop method first uses it.
            _boardComms = boardComms;
            if (klineMessageRoutines == null)
            {
                throw new ArgumentNullException("klineMessageRoutines");
            }

            if (fingerprint == null)
            {
                throw new ArgumentNullException("fingerprint");
            }

            _kline = klineMessageRoutines;
            // Resolved at construction, so a registration for ITachographInformation must exist
            // before any provider is created.
            _connectedTacho = IoC.Get<ITachographInformation>();
            _fingerprint = fingerprint;
            isCommsOpenForWriting = false;
        }

        public void InitiateComms(bool openForWriting = false, bool tachoSwap = false)
        {
            // The flag is stored even when the tacho is not K-line and nothing is started, so a
            // later stop follows the same mode.
            isCommsOpenForWriting = openForWriting;
            if (_connectedTacho.KLine)
            {
                if (openForWriting)
                {
                    StartTachoWriteAndIBComms(tachoSwap);
                }
                else
                {
                    StartTachoReadAndIBComms();
                }
            }
        }

        public void StopCommsResources()
        {
            if (_connectedTacho.KLine)
            {
                if (isCommsOpenForWriting)
                {
                    StopTachoWriteAndIBComms();
                }
                else
                {
                    StopTachoReadAndIBComms();
                }
            }

            // Runs after the teardown and also when the tacho is not K-line.
            _kline.StopTesterPresent();
        }

        public void StartTachoReadAndIBComms()
        {
            // Passes 6000 as the start timeout, then pauses 20 on the board before the next
            // message.
            KlineHeader.responseMesssage klineResponse = _kline.StartKlineComms(_boardComms, 6000);
            _boardComms.Wait(20);

            if (klineResponse.status)
            {
                // Only this one model also opens a programming session on a read start; every
                // other model goes straight to tester-present once comms are up.
                if (_connectedTacho.TachoId == EnumSupportedTachographModel.Continental)
                {
                    klineResponse = _kline.StartKlineSession(_boardComms, (byte)KlineMessage.KlineMessageTypes.Programming, true);
                    if (!klineResponse.status)
                    {
                        // This error decode passes false for the digital flag, while the other
                        // failures pass IsDigital.
                        throw new SyleliaCommunicationException(
                            "Unable to start comms or open programming session",
                            _kline.DetermineKlineResponseError(klineResponse, false),
                            new SyleliaAppExtendedExceptionInfo() { TachoType = _connectedTacho.TachoId });
                    }
                }
            }
            else
            {
                throw new SyleliaCommunicationException(
                    "Could not start kline comms.",
                    _kline.DetermineKlineResponseError(klineResponse, _connectedTacho.IsDigital),
                    new SyleliaAppExtendedExceptionInfo() { TachoType = _connectedTacho.TachoId });
            }

            // The tester-present variant follows IsDigital and is started only after the start
            // steps have succeeded.
            if (_connectedTacho.IsDigital)
            {
                _kline.StartTesterPresent(_boardComms, KLineMessageRoutines.Test.Digital);
            }
            else
            {
                _kline.StartTesterPresent(_boardComms, KLineMessageRoutines.Test.Anolog);
            }

            _boardComms.Wait(50);
        }

        /// <summary>
        /// Write start runs comms start, programming session, security access, fingerprint write
        /// and tester-present in that order, each gated on the previous response, and throws with a
        /// message that names the stage that failed.
        /// </summary>
        public void StartTachoWriteAndIBComms(
            bool tachoSwap = false)
        {
            KlineHeader.responseMesssage klineResponse = _kline.StartKlineComms(_boardComms, 6000);
            _boardComms.Wait(20);

            if (klineResponse.status)
            {
                klineResponse =
                    _kline.StartKlineSession(_boardComms, (byte)KlineMessage.KlineMessageTypes.Programming, true);
                _boardComms.Wait(20);

                if (klineResponse.status)
                {
                    // The swap-specific security routine runs only when tachoSwap is true and the
                    // name id equals one of the two listed values; every other case uses
                    // SecurityProcess with the name id and an empty string.
                    if ((_connectedTacho.TachoNameId == "SE5000" || _connectedTacho.TachoNameId == "SE5000_Connekt")
                        && tachoSwap)
                    {
                        klineResponse = _kline.TachoDigitalSE5000CSSecurityAccess(_boardComms);
                    }
                    else
                    {
                        klineResponse = _kline.SecurityProcess(_boardComms, _connectedTacho.TachoNameId, string.Empty);
                    }

                    _boardComms.Wait(20);
                    if (klineResponse.status)
                    {
                        // The fingerprint is written only after security access has succeeded.
                        klineResponse = _kline.WriteFingerPrint(_boardComms, _connectedTacho.TachoNameId, _fingerprint);
                        _boardComms.Wait(20);
                        if (!klineResponse.status)
                        {
                            throw new SyleliaCommunicationException(
                                "Could not write fingerprint.",
                                _kline.DetermineKlineResponseError(klineResponse, _connectedTacho.IsDigital),
                                new SyleliaAppExtendedExceptionInfo() { TachoType = _connectedTacho.TachoId });
                        }

                        // Tester-present starts only once the fingerprint write has succeeded,
                        // because a failed write throws above.
                        if (_connectedTacho.IsDigital)
                        {
                            _kline.StartTesterPresent(_boardComms, KLineMessageRoutines.Test.Digital);
                        }
                        else
                        {
                            _kline.StartTesterPresent(_boardComms, KLineMessageRoutines.Test.Anolog);
                        }

                        _boardComms.Wait(50);
                    }
                    else
                    {
                        throw new SyleliaCommunicationException(
                            "Security process failed.",
                            _kline.DetermineKlineResponseError(klineResponse, _connectedTacho.IsDigital),
                            new SyleliaAppExtendedExceptionInfo() { TachoType = _connectedTacho.TachoId });
                    }
                }
                else
                {
                    throw new SyleliaCommunicationException(
                        "Could not start kline programming session.",
                        _kline.DetermineKlineResponseError(klineResponse, _connectedTacho.IsDigital),
                        new SyleliaAppExtendedExceptionInfo() { TachoType = _connectedTacho.TachoId });
                }
            }
            else
            {
                throw new SyleliaCommunicationException(
                    "Could not start kline comms.",
                    _kline.DetermineKlineResponseError(klineResponse, _connectedTacho.IsDigital),
                    new SyleliaAppExtendedExceptionInfo() { TachoType = _connectedTacho.TachoId });
            }
        }

        /// <summary>
        /// Read teardown mirrors the read start: the model that opened a programming session is
        /// first switched to an IdentifySupplier session before comms are stopped.
        /// </summary>
        public void StopTachoReadAndIBComms()
        {
            KlineHeader.responseMesssage klineResponse;

            if (_connectedTacho.TachoId == EnumSupportedTachographModel.Continental)
            {
                klineResponse =
                    _kline.StartKlineSession(_boardComms, (byte)KlineMessage.KlineMessageTypes.IdentifySupplier, true);
                if (!klineResponse.status)
                {
                    throw new SyleliaCommunicationException(
                        "1324 kLine read programming session could not be started",
                        _kline.DetermineKlineResponseError(klineResponse, _connectedTacho.IsDigital),
                        new SyleliaAppExtendedExceptionInfo() { TachoType = _connectedTacho.TachoId });
                }
            }

            klineResponse = _kline.StopKlineComms(_boardComms);

            if (!klineResponse.status)
            {
                throw new SyleliaCommunicationException(
                    "Could not stop kline comms.",
                    _kline.DetermineKlineResponseError(klineResponse, _connectedTacho.IsDigital),
                    new SyleliaAppExtendedExceptionInfo() { TachoType = _connectedTacho.TachoId });
            }
        }

        /// <summary>
        /// Write teardown switches every model to an IdentifySupplier session first; if that switch
        /// fails, comms are not stopped and an exception is thrown instead.
        /// </summary>
        public void StopTachoWriteAndIBComms()
        {
            KlineHeader.responseMesssage klineResponse = _kline.StartKlineSession(
                _boardComms,
                (byte)KlineMessage.KlineMessageTypes.IdentifySupplier,
                true);

            if (klineResponse.status)
            {
                klineResponse = _kline.StopKlineComms(_boardComms);
                if (!klineResponse.status)
                {
                    throw new SyleliaCommunicationException(
                        "Could not stop kline comms.",
                        _kline.DetermineKlineResponseError(klineResponse, _connectedTacho.IsDigital),
                        new SyleliaAppExtendedExceptionInfo() { TachoType = _connectedTacho.TachoId });
                }
            }
            else
            {
                throw new SyleliaCommunicationException(
                    "Could not start kline standard session.",
                    _kline.DetermineKlineResponseError(klineResponse, _connectedTacho.IsDigital),
                    new SyleliaAppExtendedExceptionInfo() { TachoType = _connectedTacho.TachoId });
            }
        }
    }
}
