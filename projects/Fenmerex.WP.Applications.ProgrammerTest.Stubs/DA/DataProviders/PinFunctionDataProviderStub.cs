namespace Fenmerex.WP.Applications.ProgrammerTest.Stubs.DA.DataProviders
{
    using System.Collections.Generic;
    using System.Diagnostics;
    using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataProviders;
    using Fenmerex.WP.Common.Services.Libraries.KLine;
    using Fenmerex.WP.Common.Services.Libraries.KLine.Messaging;
    using Fenmerex.WP.Common.Utils;
    using Fenmerex.WP.Common.XCut.Enum;
    using Fenmerex.WP.Common.XCut.SyleliaExceptions;
    using Fenmerex.WP.Common.Services.Libraries.IFBoardComms;
    using Fenmerex.WP.Common.Services.Libraries.ResourceDisposal;

    /// <summary>
    /// PinFunctionDataProvider class
    /// </summary>
    public class PinFunctionDataProviderStub : CommsDisposableObject, IPinFunctionDataProvider
    {
        #region Private Members

        /// <summary>
        /// communication object
        /// </summary>
        private IInterfaceComms _interfaceComms;

        /// <summary>
        /// Kline messge object instance
        /// </summary>
        private readonly IKLineMessageRoutines _kLineMessageRoutines = new KLineMessageRoutines();

        /// <summary>
        /// Variable to monitor the verify pin process;
        /// </summary>
        private bool _stopVerifyPin;

        #endregion

        #region Properties

        /// <summary>
        /// Tachograph inserted card type
        /// </summary>
        public bool CheckCardInsertedInProgress { get; set; }

        #endregion

        /// <summary>
        /// constructor
        /// </summary>
        public PinFunctionDataProviderStub()
        {
            _interfaceComms = CommsAllocationManager.RequestComPort(this);
        }

        /// <summary>
        /// Start the kline comms and do the security Process, which
        /// includes calling security functions that allows the programmer to 
        /// unlock the PIN function in the tacho.
        /// </summary>
        /// <param name="pinNumber">Pin number entered by the operator</param>
        /// <returns></returns>
        public bool VerifyPin(string pinNumber)
        {
            Trace.WriteLine("--> PinFunctionDataProvider.VerifyPin() - Entered.");

            KlineHeader.responseMesssage responseMesssage = new KlineHeader.responseMesssage();

            // Once StopVerifyPin has been called, no start is attempted; only a stop is sent.
            if (!_stopVerifyPin)
            {
                responseMesssage = StartKLine();
            }
            else
            {
                responseMesssage = StopKLine();
            }

            if (responseMesssage.status && (!_stopVerifyPin))
            {
                responseMesssage = SecurityProcess(pinNumber);
                // The line is stopped on a security error, but responseMesssage still holds the
                // failed security result, so the later stop below is skipped.
                if (responseMesssage.errorCode != 0)
                {
                    StopKLine();
                }
            }

            if (responseMesssage.status && (!_stopVerifyPin))
            {
                responseMesssage = StopKLine();
            }

            // Comms are disposed only after a successful run, so one instance verifies a PIN at
            // most once. A failed run keeps the port open for a retry.
            if (responseMesssage.status)
            {
                CancelComms();
            }
            return responseMesssage.status;

        }

        /// <summary>
        /// CancelComms CommsDisposableObject interface method to support force
        /// comms cancel/disconnect requests.
        /// </summary>
        public void CancelComms()
        {
            Trace.WriteLine("--> PinFunctionDataProvider.CancelComms() - entered.");

            // Request this object dispose of itself which will will terminate the 
            // IFBoardComms comms thread and close the serial port.
            this.Dispose();

        }

        /// <summary>
        /// Stops the verify pin process
        /// </summary>
        public void StopVerifyPin()
        {
            // EmergencyStop is set first so a K-line exchange already in progress can end early.
            // The flag only takes effect at the next check inside VerifyPin.
            if (_kLineMessageRoutines != null)
            {
                _kLineMessageRoutines.EmergencyStop = true;
            }

            _stopVerifyPin = true;
        }

        /// <summary>
        /// Start the K-Line to communicate with the tacho.
        /// </summary>
        /// <returns></returns>
        private KlineHeader.responseMesssage StartKLine()
        {
            KlineHeader.responseMesssage responseMesssage = _kLineMessageRoutines.StartKlineComms(_interfaceComms, 6000);
            // The 100 ms waits give the tacho time to settle between messages; the DTC stub uses
            // 20 ms.
            _interfaceComms.Wait(100);
            return responseMesssage;
        }

        /// <summary>
        /// Security function to verify the Pin.
        /// </summary>
        /// <returns></returns>
        private KlineHeader.responseMesssage SecurityProcess(string pinNumber)
        {
            // The security process is always run with the SE5000 identity, whatever tacho is
            // connected.
            KlineHeader.responseMesssage responseMesssage = _kLineMessageRoutines.SecurityProcess(_interfaceComms, "SE5000", pinNumber);
            _interfaceComms.Wait(100);
            return responseMesssage;
        }

        /// <summary>
        /// Stop the K-Line comms to the Tachograph
        /// </summary>
        /// <returns></returns>
        private KlineHeader.responseMesssage StopKLine()
        {
            return _kLineMessageRoutines.StopKlineComms(_interfaceComms);
        }

        /// <summary>
        /// Checks whether a card is inserted into the tacho.
        /// In case of exceptions, the program will log the exceptions and throw SyleliaExceptions.
        /// </summary>
        /// <returns>Card is inserted or not</returns>
        public TachoInsertedCardType CheckCardInserted(TachoInsertedCardType requiredCardType,
            string tachoNameId)
        {
            //we've recevied a request to dispose before we've even started??

            if (Disposing)
                return TachoInsertedCardType.TCTNone;
            else
            {
                // The flag is set here but never cleared in this class.
                CheckCardInsertedInProgress = true;

                KlineHeader.responseMesssage responseMesssage;
                IList<TachoInsertedCardType> cardTypes = new List<TachoInsertedCardType>();

                responseMesssage = StartKLine();
                if (responseMesssage.status)
                {
                    cardTypes.Add(KLineCheckInsertedTachoCardType(KlineMessage.KlineDigitalRDITypes.RDICh1CardInserted, tachoNameId));
                    cardTypes.Add(KLineCheckInsertedTachoCardType(KlineMessage.KlineDigitalRDITypes.RDICh2CardInserted, tachoNameId));
                    // The line is stopped only after both slots have been read; a failed slot read
                    // stops it inside KLineCheckInsertedTachoCardType before throwing.
                    StopKLine();

                    // A match in either slot wins. Otherwise both slots empty gives TCTNone, and
                    // any other mix counts as a third-party card.
                    if (cardTypes.IndexOf(requiredCardType) >= 0)
                    {
                        return requiredCardType;
                    }
                    else if ((cardTypes[0] == TachoInsertedCardType.TCTNone) && (cardTypes[1] == TachoInsertedCardType.TCTNone))
                    {
                        return TachoInsertedCardType.TCTNone;
                    }
                    else
                        return TachoInsertedCardType.TCTThirdPartyCard;
                }
                else
                {
                    Trace.WriteLine("--> PinFunctionDataProvider.CheckCardInserted() : throwing SyleliaCommunicationException for comms or kLine exception.");
                    throw new SyleliaCommunicationException(_kLineMessageRoutines.DetermineKlineResponseError(responseMesssage, true));
                }
            }
        }

        /// <summary>
        /// Read the Inserted card type.
        /// </summary>
        /// <param name="cardSlot"></param>
        /// <returns>Type of card inserted into the tacho.{Workshop,Driver,incorrectCard}</returns>
        private TachoInsertedCardType KLineCheckInsertedTachoCardType(KlineMessage.KlineDigitalRDITypes cardSlot, string tachoNameId)
        {
            KlineHeader.responseMesssage responseMesssage = _kLineMessageRoutines.ReadData(_interfaceComms, cardSlot);

            if ((responseMesssage.status))
            {
                    // Byte 7 of the read response holds the card type: 0 is no card, 2 is a
                    // workshop card, and any other value is treated as an incorrect card.
                    switch (responseMesssage.receivedData[7])
                    {
                        case 0:
                            Trace.WriteLine("No card in slot.");
                            return TachoInsertedCardType.TCTNone;

                        case 2:
                            Trace.WriteLine("Workshop card in slot.");
                            return TachoInsertedCardType.TCTSpecificCardType;

                        default:
                            Trace.WriteLine("Incorrect card type in slot.");
                            return TachoInsertedCardType.TCTThirdPartyCard;

                    }
            }
            else
            {
                StopKLine();
                Trace.WriteLine("--> PinFunctionDataProvider.CheckCardInserted() : throwing SyleliaCommunicationException for comms or kLine exception.");
                throw new SyleliaCommunicationException(_kLineMessageRoutines.DetermineKlineResponseError(responseMesssage, true));
            }
        }



        /// <summary>
        /// Disposes of the managed objects
        /// </summary>

        protected override void DisposeOfManagedObjects()
        {
            // CommsDisposableObject tidyup
            base.DisposeOfManagedObjects();

        } // DisposeOfManagedObjects 

        protected override void DisposeOfUnmanagedObjects()
        {
            // CommsDisposableObject tidyup
            base.DisposeOfUnmanagedObjects();

        } // DisposeOfUnmanagedObjects

        bool IPinFunctionDataProvider.Disposing => base.Disposing;
    }
}
