/*
 * Runs a K-Line session over a COM port, taken from CommsAllocationManager at construction, to
 * verify a PIN and to check which tachograph cards are inserted. VerifyPin and CheckCardInserted
 * each open the session with StartKLine, send their requests through the shared
 * KLineMessageRoutines instance and close it with StopKLine. StopVerifyPin sets a flag that
 * VerifyPin checks between its steps, and it also sets the routines' EmergencyStop. A verification
 * that ends with a true status disposes the provider through CancelComms. Once disposing has
 * started, CheckCardInserted reports no card.
 */
using System;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataProviders;
using Fenmerex.WP.Common.Services.Contracts.KLine;
using Fenmerex.WP.Common.Services.Libraries.IFBoardComms;
using Fenmerex.WP.Common.Services.Libraries.KLine;
using Fenmerex.WP.Common.Services.Libraries.KLine.Messaging;
using Fenmerex.WP.Common.Services.Libraries.ResourceDisposal;
using Fenmerex.WP.Common.XCut;
using Fenmerex.WP.Common.XCut.SyleliaExceptions;
using System.Collections.Generic;
using static Fenmerex.WP.Common.Services.Libraries.KLine.KlineHeader;
using System.Diagnostics;
using static Fenmerex.WP.Common.Services.Libraries.KLine.KlineMessage;
using Fenmerex.WP.Common.XCut.Enum;

namespace Fenmerex.WP.Applications.Programmer.Libraries.DA.DataProviders
{
    public class PinFunctionDataProvider : CommsDisposableObject, IPinFunctionDataProvider
    {
        /// <summary>
        /// The port handle is requested once in the constructor, and every K-Line request in this
        /// class is sent through it.
        /// </summary>
        private IInterfaceComms _interfaceComms;

        /// <summary>
        /// Only StopVerifyPin sets this, and nothing here clears it, so after that every VerifyPin
        /// call only closes the session.
        /// </summary>
        private bool _stopVerifyPin = false;
        private readonly IKLineMessageRoutines _kLineMessageRoutines = new KLineMessageRoutines();

        /// <summary>
        /// CheckCardInserted raises this once it gets past its disposal check.
        /// </summary>
        public bool CheckCardInsertedInProgress { get; set; }

        public PinFunctionDataProvider()
        {
            _interfaceComms = CommsAllocationManager.RequestComPort(this);
        }

        public bool VerifyPin(string pinNumber)
        {
            Trace.WriteLine("--> PinFunctionDataProvider.VerifyPin() - Entered.");

            KlineHeader.responseMesssage result = new KlineHeader.responseMesssage();

            // if entered from screen will not have been stopped yet
            if (!_stopVerifyPin)
            {
                result = StartKLine();
            }
            else
            {
                // After StopVerifyPin the call only closes the session, and the later status
                // checks then skip the PIN exchange.
                result = StopKLine();
            }

            if (result.status && !_stopVerifyPin)
            {
                result = SecurityProcess(pinNumber);

                // errors occur because on start up there is already an error stop if error
                if (result.errorCode != 0)
                {
                    // The session is stopped on a PIN error, but result still holds the
                    // SecurityProcess reply, so that reply's status decides whether the later
                    // steps run.
                    StopKLine();
                }
            }

            if (result.status && !_stopVerifyPin)
            {
                // Closing the session replaces result, so a failed stop makes VerifyPin return
                // false even after the PIN was accepted.
                result = StopKLine();
            }

            if (result.status)
            {
                // This is also reached after StopVerifyPin when the stop succeeds, so a cancelled
                // verification disposes the provider as well. On failure nothing is disposed here.
                CancelComms();
            }

            return result.status;
        }

        public void CancelComms()
        {
            Trace.WriteLine("--> PinFunctionDataProvider.CancelComms() - entered.");

            Dispose();
        }

        public void StopVerifyPin()
        {
            if (_kLineMessageRoutines != null)
            {
                // The shared routines object is signalled, as well as the flag that VerifyPin
                // checks between steps.
                _kLineMessageRoutines.EmergencyStop = true;
            }

            _stopVerifyPin = true;
        }




        #region Private Methods

        /// <summary>
        ///     StartKline
        /// </summary>
        /// <returns>response message containing any errors or data</returns>
        private KlineHeader.responseMesssage StartKLine()
        {
            // 6000 is passed to StartKlineComms unchanged. The Wait(100) that follows pauses on
            // the port before the next request goes out.
            KlineHeader.responseMesssage messageResponse = _kLineMessageRoutines.StartKlineComms(_interfaceComms, 6000);
            _interfaceComms.Wait(100);
            return messageResponse;
        }

        /// <summary>
        ///     Verifiy PIN
        /// </summary>
        private KlineHeader.responseMesssage SecurityProcess(string pinNumber)
        {
            KlineHeader.responseMesssage messageResponse = _kLineMessageRoutines.SecurityProcess(_interfaceComms, "SE5000",
                pinNumber);
            // As in StartKLine, the code pauses on the port after the reply, so the next request
            // is not sent straight away.
            _interfaceComms.Wait(100);
            return messageResponse;
        }

        /// <summary>
        ///     StopKline
        /// </summary>
        /// <returns>response message containing any errors or data</returns>
        private KlineHeader.responseMesssage StopKLine()
        {
            return _kLineMessageRoutines.StopKlineComms(_interfaceComms);
        }

        #endregion


        public TachoInsertedCardType CheckCardInserted(TachoInsertedCardType requiredCardType, string tachoNameId)
        {
            // A provider that is already being disposed reports no card and does not touch the
            // port.
            if (Disposing)
                return TachoInsertedCardType.None;

            CheckCardInsertedInProgress = true;


            KlineHeader.responseMesssage responseMessage;
            IList<TachoInsertedCardType> cardInfoResults = new List<TachoInsertedCardType>();

            #region KLine Comms

            responseMessage = StartKLine();

            if (responseMessage.status)
            {
                // check slot1 (card1) for inserted card
                cardInfoResults.Add(KLineCheckInsertedTachoCardType(KlineDigitalRDITypes.Card_1, tachoNameId));

                // check slot2 (card2) for inserted card
                cardInfoResults.Add(KLineCheckInsertedTachoCardType(KlineDigitalRDITypes.Card_2_disconnect, tachoNameId));

                // The session is stopped before the results are judged. If a slot read fails,
                // KLineCheckInsertedTachoCardType stops the session itself and throws, so this
                // line is never reached.
                StopKLine();

                // A match in either slot wins. For example, required Workshop with slot 1 None and
                // slot 2 Workshop returns Workshop. If requiredCardType is None, any empty slot
                // matches.
                if (cardInfoResults.IndexOf(requiredCardType) >= 0)
                {
                    return requiredCardType;
                }

                // Otherwise, two empty slots give None. Anything else, such as slot 1 Incorrect
                // and slot 2 None, gives Incorrect.
                if (cardInfoResults[0] == TachoInsertedCardType.None && cardInfoResults[1] == TachoInsertedCardType.None)
                {
                    return TachoInsertedCardType.None;
                }

                return TachoInsertedCardType.Incorrect;
            }

            else
            {
                Trace.WriteLine("--> PinFunctionDataProvider.CheckCardInserted() : throwing SyleliaCommunicationException for comms or kLine exception.");

                // DetermineKlineResponseError turns the failed start reply into the error code the
                // exception carries. No StopKLine is sent on this path.
                throw new SyleliaCommunicationException("response message signals an error",
                    _kLineMessageRoutines.DetermineKlineResponseError(responseMessage, true), new SyleliaAppExtendedExceptionInfo());
            }

            #endregion
        }

        private TachoInsertedCardType KLineCheckInsertedTachoCardType(KlineDigitalRDITypes cardSlot, string tachoNameId)
        {
            KlineHeader.responseMesssage responseMessage = _kLineMessageRoutines.ReadData(_interfaceComms, cardSlot);

            if (responseMessage.status)
            {

                // Byte 7 of the reply holds the card code. 0 means an empty slot, 2 means a
                // workshop card, and any other value is reported as Incorrect.
                switch (responseMessage.receivedData[7])
                {
                    case 0:
                        Trace.WriteLine("No card in slot.");
                        return TachoInsertedCardType.None;
                    case 2:
                        Trace.WriteLine("Workshop card in slot.");
                        return TachoInsertedCardType.Workshop;
                    default:
                        // will end up here if card temporarily removed
                        Trace.WriteLine("Incorrect card type in slot.");
                        return TachoInsertedCardType.Incorrect;
                }
            }

            #region error section
            // definitely an error otherwise it would have gone positive
            StopKLine();

            Trace.WriteLine("--> PinFunctionDataProvider.CheckCardInserted() : throwing SyleliaCommunicationException for comms or kLine exception.");
            throw new SyleliaCommunicationException("response message signals an error",
                _kLineMessageRoutines.DetermineKlineResponseError(responseMessage, true), new SyleliaAppExtendedExceptionInfo());
            #endregion

        }





        #region Handle dispose

        protected override void DisposeOfManagedObjects()
        {
            base.DisposeOfManagedObjects();
        }

        protected override void DisposeOfUnmanagedObjects()
        {
            base.DisposeOfUnmanagedObjects();

        }

        /// <summary>
        /// This explicit interface member exposes the inherited Disposing flag, the same flag
        /// CheckCardInserted checks before using the port.
        /// </summary>
        bool IPinFunctionDataProvider.Disposing
        {
            get
            {
                return Disposing;
            }
        }

        #endregion

    }
}
