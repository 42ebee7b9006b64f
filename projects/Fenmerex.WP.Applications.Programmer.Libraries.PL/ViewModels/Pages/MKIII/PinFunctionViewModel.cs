/*
 * Runs the workshop card PIN entry page for a tacho: on activation it checks the tacho type,
 * rebuilds the background worker and a one-second timer, locks wizard navigation and shows a
 * numeric keypad for a PIN of 4 to 8 characters. When Ok is pressed with a valid length, it starts
 * the timeout timer, enables Next, publishes an auto-advance and runs verification on the worker.
 * When the worker completes, it stops the timer and publishes either a PIN error that navigates
 * back or a TachoPinAcceptedMessage. Cancel sets commsCancelled first so that the completion
 * handler publishes neither. ConfigureBackgroundProcess must run before ConfigureTimer, because it
 * creates the timer that ConfigureTimer wires.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Threading;
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models;
using Fenmerex.WP.Applications.Programmer.Libraries.BL.Models.Messages;
using Fenmerex.WP.Applications.Programmer.Libraries.PL.Interfaces;
using Fenmerex.WP.Common.Controls.ControlsXCut.KeyBoardControl.Enums;
using Fenmerex.WP.Common.Controls.KeyboardControl.BL.Models;
using Fenmerex.WP.Common.Controls.KeyboardControl.PL.ViewModels;
using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Common.XCut.Messages;
using Fenmerex.WP.Common.XCut.SyleliaExceptions;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.UI.ViewContexts;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.UI.ViewContexts.Enums;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.Messages;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.ViewModels.Pages.Generic;
using Fenmerex.WP.Resources;
using Fenmerex.WP.Resources.Properties;

namespace Fenmerex.WP.Applications.Programmer.Libraries.PL.ViewModels.Pages.MKIII
{
    public sealed class PinFunctionViewModel : PageViewModel, IPinFunctionViewModel
    {
        public KeyboardViewModel SyleliaKeyboard
        {
            get
            {
                return _syleliaKeyboard;
            }
            set
            {
                _syleliaKeyboard = value;
                NotifyOfPropertyChange(() => SyleliaKeyboard);
            }
        }

        private KeyboardViewModel numPadViewModel;
        private KeyboardViewModel _syleliaKeyboard;
        private string _pinEntered;
        private readonly IPinFunctionModel pinFunctionModel;
        private bool pinOk;
        private const string ItemVisible    = "Visible";
        private const string ItemHidden     = "Hidden";
        private string waitMessage          = Utils.Translate("PleaseWait");
        private BackgroundWorker _validatePinBkgdWorker;
        private DispatcherTimer _dispatcherTimer;
        private TimeSpan pairingDuration;
        /// <summary>
        /// The verification timeout is 120 seconds, which DispatcherTimerTick compares with
        /// pairingDuration.
        /// </summary>
        private TimeSpan timeout            = new TimeSpan(0, 0, 0, 120);
        private string errorMessage         = string.Empty;
        private bool commsCancelled;

        public PinFunctionViewModel(IPinFunctionModel model, IPageViewContext pageViewContext)
        {
            pinFunctionModel     = model;
            Description          = pageViewContext.Description;
            HomeButtonAction     = EnumHomeButtonAction.AlwaysHidden; //We need to ensure that there is only one way forward in this page.


            CanNext              = false;
            CanPrevious          = false;

            // Needed to prevent the wizard content pre-loader from displaying behind the keyboard control
            EA.Publish(new WizardContentBusyIndicatorMessage(false) { ActiveItemZIndex = 0 });

        }

        protected override Task OnActivateAsync(CancellationToken cancellationToken)
        {
            // The tacho type is checked before any worker, timer or keyboard is set up, so a wrong
            // tacho throws without starting anything.
            if(!pinFunctionModel.ValidateTachoType())
            {
                throw new SyleliaException("Incorrect Tacho Connected", EnumErrorCode.IncorrectTachoType, new SyleliaAppExtendedExceptionInfo());
            }

            _pinEntered = string.Empty;

            ConfigureBackgroundProcess();

            ConfigureTimer();

            ConfigureWizard();

            var parameter = new Parameter
            {
                ParamIdentifier = WPResources.WPWorkshopCardPin,
                ParamContent    = string.Empty,
                MinParamLength  = 4,
                MaxParamLength  = 8,
                MaxParamValue   = 99999999,
                MinParamValue   = 0
            };

            // CreateKeyboard reuses the same keyboard on later activations and only resets its
            // fields, so the min and max in this parameter apply only to the first build.
            this.SyleliaKeyboard = CreateKeyboard(parameter);

            return base.OnActivateAsync(cancellationToken);
        }

        /// <summary>
        /// Collects typed characters into _pinEntered, but the Ok handler replaces that value with
        /// the keyboard's OutputContent before validating.
        /// </summary>
        private void KeyPressed(object sender, EventArgs e)
        {
            var buttonObj    = (KeypadBtnBase)sender;

            // Once eight characters have been collected, further key presses are ignored.
            if (_pinEntered != null && (_pinEntered.Length >= 8)) 
            {
                return;
            }

            SyleliaKeyboard.ErrorMessage = string.Empty;

            _pinEntered += buttonObj.CurrentContent;

            SyleliaKeyboard.ErrorMessage = string.Empty;
        }

        private void ButtonPressed(object sender, ButtonEventArgs e)
        {
            var buttonObj    = (ActionButton)sender;

            if (buttonObj.Action == BtnAction.Ok)
            {
                // The keyboard's own output is the source of truth for the PIN when Ok is pressed.
                _pinEntered          = numPadViewModel.OutputContent;

                // Accepted lengths are 4 to 8 inclusive: "123" shows the incorrect PIN message,
                // while "12345" starts verification.
                if (_pinEntered == null || ((_pinEntered.Length >= 4) && (_pinEntered.Length <= 8)))
                {
                    // The timeout clock starts before the worker runs, so the time spent verifying
                    // is counted from the press of Ok.
                    _dispatcherTimer.Start();

                    Trace.WriteLine("PIN Entered, advancing to Comms Progress Page.");

                    // Next is enabled so that the auto-advance published next can leave this page,
                    // which the constructor and ConfigureWizard had locked.
                    CanNext          = true;

                    EA.Publish(new AutoAdvanceWizardMessage());

                    _validatePinBkgdWorker.RunWorkerAsync();

                    Trace.WriteLine("Background worker thread is sending PIN to tacho.");
                }
                else
                {
                    SyleliaKeyboard.ErrorMessage = WPResources.WPIncorrectPinErrMessage;
                }
            }

            if (buttonObj.Action == BtnAction.Cancel)
            {
                // Next is enabled on cancel as well, so the auto-advance after Cancel() can move
                // the wizard on.
                CanNext          = true;

                Cancel();
                
                EA.Publish(new AutoAdvanceWizardMessage());
            }

            if (buttonObj.Action == BtnAction.Function)
            {
                numPadViewModel.Toggle();
            }
            else if (buttonObj.Action == BtnAction.Shift)
            {
                numPadViewModel.Shift();
            }
            else if (buttonObj.Action == BtnAction.CapsLock)
            {
                numPadViewModel.CapsLock();
            }
            else if (buttonObj.Action == BtnAction.Delete)
            {
                numPadViewModel.Delete();
                // After a delete, _pinEntered is re-read from the keyboard so the two stay in
                // step.
                _pinEntered  = numPadViewModel.OutputContent;
            }
            else
            {
                // Any action not handled above, including Ok and Cancel, returns here unless this
                // condition lets it through.
                if (_pinEntered == null || (buttonObj.Action != BtnAction.Delete || _pinEntered.Length <= 0)) return;

                if (_pinEntered.Length < 8)
                {
                    SyleliaKeyboard.ErrorMessage = string.Empty;
                }
            }
        }

        private void ConfigureWizard()
        {
            CanNext     = false;
            CanPrevious = false;

            ParentRefresh();
        }

        private void ConfigureTimer()
        {
            // The tick handler is attached to the timer instance that ConfigureBackgroundProcess
            // has just created.
            this._dispatcherTimer.Tick     += DispatcherTimerTick;
            this._dispatcherTimer.Interval  = TimeSpan.FromMilliseconds(1000);
        }

        /// <summary>
        /// Each tick adds one second to pairingDuration. The timer is stopped on entry and started
        /// again at the end, so a tick that throws leaves it stopped.
        /// </summary>
        private void DispatcherTimerTick(object sender, EventArgs e)
        {
            _dispatcherTimer.Stop();

            pairingDuration = pairingDuration.Add(new TimeSpan(0, 0, 0, 0, 1000));

            // The check is strictly greater, so the timeout fires on the tick that takes
            // pairingDuration to 121 seconds, provided it started at zero.
            if (pairingDuration.TotalSeconds > timeout.TotalSeconds)
            {
                // On timeout the worker and the tacho comms are both cancelled before the
                // communication exception is thrown.
                _validatePinBkgdWorker.CancelAsync();

                pinFunctionModel.CancelComms();

                throw new SyleliaCommunicationException("Timeout while verifying pin number", EnumErrorCode.TimeOut, new SyleliaAppExtendedExceptionInfo());
            }

            _dispatcherTimer.Start();
        }

        /// <summary>
        /// Disposes any earlier worker and creates a fresh worker and timer on every activation, so
        /// handlers from a previous visit are not carried over.
        /// </summary>
        private void ConfigureBackgroundProcess()
        {
            if (_validatePinBkgdWorker != null)
            {
                _validatePinBkgdWorker.Dispose();
                _validatePinBkgdWorker  = null;
            }

            _dispatcherTimer     = null;
            _validatePinBkgdWorker  = new BackgroundWorker();
            _dispatcherTimer     = new DispatcherTimer();

            _validatePinBkgdWorker.WorkerSupportsCancellation = true;
            _validatePinBkgdWorker.DoWork                    += ValidatePinBkgdWorkerDoWork;
            _validatePinBkgdWorker.RunWorkerCompleted        += ValidatePinBkgdWorkerRunWorkerCompleted;
        }

        /// <summary>
        /// Keyboard handlers are subscribed only when the keyboard is first built, so repeated
        /// activations don't subscribe them twice.
        /// </summary>
        public KeyboardViewModel CreateKeyboard(Parameter parameter)
        {
            if (numPadViewModel == null)
            {
                numPadViewModel = new KeyboardViewModel(parameter, CultureInfo.CurrentCulture.Name, KeyboardInputType.Numeric);
                numPadViewModel.ButtonPressed += ButtonPressed;
                numPadViewModel.KeyPressed    += KeyPressed;

                numPadViewModel.InitKeys();
            }

            numPadViewModel.ResetFields();

            return numPadViewModel;
        }
       
        private void CheckPinNumber()
        {
            Trace.WriteLine("--> PinFunctionVewModel.CheckPinNumber() - Entered.");

            // pinOk is cleared first, so if VerifyPin throws, a true value left from an earlier
            // attempt cannot be reported as success.
            pinOk = false;

            // The PIN is padded with spaces and cut to exactly eight characters: "1234" becomes
            // "1234" followed by four spaces.
            _pinEntered += "        ";
            _pinEntered  = _pinEntered.Substring(0, 8);

            try
            {
                pinOk = pinFunctionModel.VerifyPin(_pinEntered);
            }
            catch (Exception ex)
            {
                Trace.WriteLine("--> Exception caught:");
                Trace.WriteLine("Message=" + ex.Message);
                Trace.WriteLine("Inner Exception Message=" + ex.InnerException?.Message);
                pinFunctionModel.CancelComms();

                EA.Publish(new ThreadingExceptionMessage(this, ex));
            }
        }

        #region Asynch Helpers

        private void ValidatePinBkgdWorkerDoWork(object sender, DoWorkEventArgs e)
        {
            CheckPinNumber();
        }

        private void ValidatePinBkgdWorkerRunWorkerCompleted( object sender, RunWorkerCompletedEventArgs e)
        {
            // Completion of the worker ends the timeout clock, whatever the result.
            _dispatcherTimer.Stop();

            // A cancelled session must not go back with a PIN error, so commsCancelled is checked
            // with pinOk. A cancel publishes neither message.
            if (pinOk == false && commsCancelled == false)
            {
                Trace.WriteLine("--> PIN incorrect returned by Tacho. Returning to PIN entry page and showing error.");

                EA.Publish(new WizardContentBusyIndicatorMessage(false) { ActiveItemZIndex = 0 });

                SyleliaKeyboard.ErrorMessage = WPResources.WPIncorrectPinErrMessage;

                AutoPreviousWizardMessage wm = new AutoPreviousWizardMessage();
                // Navigation back is forced from the comms progress page, which the earlier
                // auto-advance moved to.
                wm.AllowForcedNavigationFromType = typeof(TachoCommsProgressViewModel);
                EA.Publish(wm);
            }
            else if (commsCancelled == false)
            {
                Trace.WriteLine("--> PIN correct. Publishing TachoPinAcceptedMessage to trigger advance to success page.");
                EA.Publish(new TachoPinAcceptedMessage());
            }
        }

        #endregion

        /// <summary>
        /// commsCancelled is set before anything else, so a worker that completes after this point
        /// publishes nothing. The model is disposed here after its verification has been stopped.
        /// </summary>
        public override bool Cancel()
        {
            commsCancelled = true;

            _dispatcherTimer.Stop();
            
            pinFunctionModel.StopVerifyPin();
            _validatePinBkgdWorker.CancelAsync();
            pinFunctionModel.Dispose();

            return true;
        }
    }
}
