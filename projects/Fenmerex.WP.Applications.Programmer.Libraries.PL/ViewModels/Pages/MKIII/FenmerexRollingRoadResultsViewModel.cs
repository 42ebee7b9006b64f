/*
 * Shows the results of the rolling road test and lets the user decide what to do with them. The
 * constructor reads the model to set the starting Next state and, when the W factor is zero, shows
 * a no-pulses notice. OnViewLoaded fills in the factor labels and stores the K factor for units
 * with DIL switches. It then picks which buttons and messages to show from the country, rolling
 * road type and tachograph model: it either shows the send and skip buttons, starts the model's
 * zero-speed wait, or reads VIN and ECU info for printing. The button methods set changingPage and
 * repeatingTest before publishing a navigation message. OnDeactivateAsync logs the factors to an
 * XML record and stops comms and disposes the model unless either flag is set.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Caliburn.Micro;
using DataCaptureForThirdParty;
using Fenmerex.WP.Applications.Programmer.BL.Interfaces;
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models;
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models.Enum;
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models.Messages;
using Fenmerex.WP.Applications.Programmer.Libraries.PL.Interfaces;
using Fenmerex.WP.Applications.Programmer.Libraries.PL.Interfaces.ViewContexts;
using Fenmerex.WP.Common.Annex1bDataDefinitions;
using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Common.XCut.SyleliaExceptions;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.Messages;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.ViewModels.Pages.Generic;
using Fenmerex.WP.Resources.Properties;
using System.Windows;

namespace Fenmerex.WP.Applications.Programmer.Libraries.PL.ViewModels.Pages.MKIII
{
    public class FenmerexRollingRoadResultsViewModel : PageViewModel, IFenmerexRollingRoadResultsViewModel, IHandle<IRollingRoadParametersSentMessage>
    {
        /// <summary>
        /// The buttons that navigate set this flag, and while it is true, deactivation leaves the
        /// model alive for the next page.
        /// </summary>
        private bool changingPage = false;
        /// <summary>
        /// Only the restart method sets this flag. It also skips teardown on deactivation, and
        /// Cancel clears it.
        /// </summary>
        private bool repeatingTest = false;

        private IFenmerexRollingRoadModel myModel;

        /// <summary>
        /// The page subscribes in its constructor, not on view load, and only Cancel unsubscribes
        /// it.
        /// </summary>
        public FenmerexRollingRoadResultsViewModel(
                                                     IFenmerexRollingRoadModel model)
        {
            myModel = model;
            Description = String.Format(WPResources.ParamRollingRoad, WPResources.WPFenmerex);
            // Next starts enabled only when printing is supported and the tachograph cannot be
            // updated. OnViewLoaded then disables it again.
            CanNext = myModel.CountrySupportsPrinting && !myModel.CurrentTachographCanBeUpdated;

            // A W factor of exactly zero shows the no-pulses notice and clears isWFactorNonZero.
            // That hides the print option and sends OnViewLoaded into its else branch. The
            // readonly field can still be assigned here because this is the constructor.
            if (myModel.GetCalculatedWFactor() == 0)
            {
                _noPulsesExceptionVisibility = Visibility.Visible;
                isWFactorNonZero = false;
            }
            
            EA.Subscribe(this);
        }

        protected override void OnViewLoaded(object view)
        {

            // The print option appears only when printing is supported, the W factor is non-zero
            // and the tachograph cannot be updated.
            ShowPrintOption = (myModel.CountrySupportsPrinting && isWFactorNonZero && !myModel.CurrentTachographCanBeUpdated ? Visibility.Visible : Visibility.Collapsed);

            WFactor = String.Format(WPResources.WEqualsParam, myModel.GetCalculatedWFactor());
            KFactor = "k = " + myModel.GetCalculatedKFactor();
            LFactor = "l = " + myModel.GetCalculatedLFactor();

            // Store Kfactor is now common for MK2 and 3
            if (myModel.CurrentTachographHasDilSwitches)
            {
                myModel.StoreCalculatedKFactor();
            }

            // Both navigation buttons are disabled here. Only the button methods or the
            // parameters-sent message enable Next again.
            CanNext = false;
            CanPrevious = false;
            ParentRefresh();
            // in Netherlands only for SRE 9600.
            ShowRepeatButton = (((myModel.MyCurrentCountryId == EnumSupportedCountry.Netherlands) && (myModel.MyRollingRoadType == "SRE 9600")) ? Visibility.Visible : Visibility.Collapsed);
            // The title and the repeat button never show together: the title is visible exactly
            // when the repeat button is collapsed.
            ShowTitle = (ShowRepeatButton == Visibility.Visible ? Visibility.Collapsed : Visibility.Visible);

            // Fenmerex do not want to show repeat button now - DCPRF-3383
            if (myModel.CurrentTacographTachoId == EnumSupportedTachographModel.MKIIILogic)
            {
                // For the MKIIILogic model this hides both, whatever country and rolling road type
                // gave the lines above.
                ShowRepeatButton = ShowTitle = Visibility.Collapsed;
            }

            // This branch needs an updatable tachograph and a non-zero W factor. For Italy or the
            // Netherlands with the checked rolling road type string, the user chooses from the
            // send buttons. Every other case hides the buttons and starts the model's zero-speed
            // wait.
            if (myModel.CurrentTachographCanBeUpdated && isWFactorNonZero)
            {
                // DCPRF-3199 and DCPRF-3865
                if (((myModel.MyCurrentCountryId == EnumSupportedCountry.Italy) || (myModel.MyCurrentCountryId == EnumSupportedCountry.Netherlands)) &&
                    (myModel.MyRollingRoadType == "SRE 9600"))
                {
                    ShowSendSettingsMessage = Visibility.Collapsed;
                    ShowSendToTachographButtons = Visibility.Visible;
                }
                else
                {
                    ShowSendToTachographButtons = Visibility.Collapsed;
                    myModel.StartFenmerexRollingRoadTestZeroSpeedWait();
                }
            }
            else
            {
                // Units with DIL switches and both MKIII models hide the send UI. Other models
                // keep the backing fields unchanged, and those default to Visible because Visible
                // is the zero value of Visibility.
                if (myModel.CurrentTachographHasDilSwitches || myModel.CurrentTacographTachoId == EnumSupportedTachographModel.MKIIILogic || myModel.CurrentTacographTachoId == EnumSupportedTachographModel.MKIIISmart)
                {
                    ShowSendToTachographButtons = Visibility.Collapsed;
                    ShowSendSettingsMessage = Visibility.Collapsed;
                }

                // Fenmerex V2: Read VIN and ECU info from Tachograph for printing purposes - DCPRF-2540
                if (myModel.CountrySupportsPrinting)
                {
                    // VIN and ECU info is read only when the country supports printing.
                    myModel.GetVINandECUInfoFromTachograph();
                }
            }
        }

        protected override Task OnDeactivateAsync(bool close, CancellationToken cancellationToken)
        {
            // Send Test details to Xml_Logger
            XmlBuilder.CreateNew(XmlBuilder.ProcessName.FenmerexRollingRoadTest);
            // The factors are written with current-culture ToString on every deactivation,
            // including a restart.
            XmlBuilder.AddParameter(XmlBuilder.ProcessName.FenmerexRollingRoadTest, "LFactor", myModel.GetCalculatedLFactor().ToString());
            XmlBuilder.AddParameter(XmlBuilder.ProcessName.FenmerexRollingRoadTest, "WFactor", myModel.GetCalculatedWFactor().ToString());
            XmlBuilder.AddParameter(XmlBuilder.ProcessName.FenmerexRollingRoadTest, "KFactor", myModel.GetCalculatedKFactor().ToString());

            // Both branches call the base deactivation. The only difference is that teardown runs
            // when neither repeatingTest nor changingPage is set.
            if (!repeatingTest)
            {
                if (!changingPage)
                {
                    myModel.StopCommsResources();
                    myModel.Dispose();
                }
                return base.OnDeactivateAsync(close, cancellationToken);
            }
            else
            {
                return base.OnDeactivateAsync(close, cancellationToken);
            }
        }

        public override bool Cancel()
        {
            System.Diagnostics.Trace.WriteLine(GetType().Name + "Cancel()");

            // Cancel always stops comms and disposes the model, whatever navigation flags were
            // set.
            repeatingTest = false;

            if (myModel != null)
            {
                myModel.StopCommsResources();
                myModel.Dispose();
            }
            // This is the only place the subscription made in the constructor is removed.
            EA.Unsubscribe(this);

            return base.Cancel();
        }

        /// <summary>
        /// Show the W factor property on the view
        /// </summary>
        public string WFactor
        {
            get
            {
                return wFactor;
            }
            set
            {
                wFactor = value;
                NotifyOfPropertyChange(() => WFactor);
            }
        }

        /// <summary>
        /// Show the K factor property on the view
        /// </summary>
        public string KFactor
        {
            get
            {
                return kFactor;
            }
            set
            {
                kFactor = value;
                NotifyOfPropertyChange(() => KFactor);
            }
        }

        public Visibility ShowKFactorText
        {
            get
            {
                // The value is read from the model each time and raises no change notification.
                return (myModel.CurrentTachographIsM1N1 ? Visibility.Collapsed : Visibility.Visible);
            }
        }

        /// <summary>
        /// Show the L factor property on the view
        /// </summary>
        public string LFactor
        {
            get
            {
                return lFactor;
            }
            set
            {
                lFactor = value;
                NotifyOfPropertyChange(() => LFactor);
            }
        }

        public Visibility ShowLFactorText
        {
            get
            {
                return (myModel.CurrentTachographIsM1N1 ? Visibility.Collapsed : Visibility.Visible);
            }
        }

        public Visibility NoPulsesExceptionVisibility
        {
            get
            {
                return _noPulsesExceptionVisibility;
            }
        }

        /// <summary>
        /// If the DIL switches exists show the new text/settings
        /// If the DIL switches do not exist, hide controls
        /// </summary>
        public Visibility ShowDilSettings
        {
            get
            {
                return myModel.CurrentTachographHasDilSwitches ? Visibility.Visible : Visibility.Collapsed;
            }
        }

        public Visibility ShowSendSettingsMessage
        {
            get
            {
                // While the no-pulses notice is visible, this always returns Collapsed, whatever
                // was assigned.
                return NoPulsesExceptionVisibility == Visibility.Visible ? Visibility.Collapsed : showSendSettingsMessage;
            }
            set
            {
                showSendSettingsMessage = value;
                NotifyOfPropertyChange(() => ShowSendSettingsMessage);
            }
        }

        public Visibility ShowSendToTachographButtons
        {
            get
            {
                // Like ShowSendSettingsMessage, the no-pulses notice overrides the stored value.
                return NoPulsesExceptionVisibility == Visibility.Visible ? Visibility.Collapsed : showSendToTachographButtons;
            }
            set
            {
                showSendToTachographButtons = value;
                NotifyOfPropertyChange(() => ShowSendToTachographButtons);
            }
        }

        public string SendSettingsMessageText
        {
            get
            {
                // The M1N1 check is made before the country and rolling road type check, so M1N1
                // units always get the first text.
                if (myModel.CurrentTachographIsM1N1)
                {
                    return WPResources.WPSettingWillBeSentToUnit;
                }
                // DCPRF-3649 - Have a different text in the box
                else if (((myModel.MyCurrentCountryId == EnumSupportedCountry.Italy) || (myModel.MyCurrentCountryId == EnumSupportedCountry.Netherlands)) &&
                    (myModel.MyRollingRoadType == "SRE 9600"))
                {
                    return WPResources.SendTheseSettingsToTheTachograph;
                }
                else
                    return WPResources.SettingsWillBeSentToTheTachograph;
            }

        }

        public Visibility ShowRepeatButton
        {
            get
            {
                return showRepeatButton;
            }
            set
            {
                showRepeatButton = value;
                NotifyOfPropertyChange(() => ShowRepeatButton);
            }
        }

        public Visibility ShowTitle
        {
            get
            {
                return showTitle;
            }
            set
            {
                showTitle = value;
                NotifyOfPropertyChange(() => ShowTitle);
            }
        }

        public Visibility ShowPrintOption
        {
            get
            {
                return showPrintOption;
            }
            set
            {
                showPrintOption = value;
                NotifyOfPropertyChange(() => ShowPrintOption);
            }
        }

        public void PrintButton()
        {
            // Setting changingPage keeps the model alive through the deactivation that follows the
            // advance.
            CanNext = true;
            changingPage = true;
            // Auto advance the wizard
            EA.Publish(new AutoAdvanceWizardMessage());
        }

        #region Private Members
        private Visibility showSendToTachographButtons;
        private Visibility showSendSettingsMessage;
        private string wFactor;
        private string kFactor;
        private string lFactor;
        private Visibility showRepeatButton;
        private Visibility showTitle;
        private Visibility showPrintOption;
        private bool isWFactorNonZero = true;
        private readonly Visibility _noPulsesExceptionVisibility = Visibility.Collapsed;

        /// <summary>
        /// Return the settings string of the dil switches
        /// </summary>
        public string DilSwitchText
        {
            get
            {
                bool[] dsSettings = myModel.GetDilSwitchSettings();
                string dsSettingsAsAString = "";
                // Each switch is shown as its index when on and as an underscore when off. For
                // example, [true, false, true] gives " 0  _  2 ", and an empty array gives an
                // empty string inside the resource format.
                for (int ii = 0; ii < dsSettings.Length; ii++)
                {
                    dsSettingsAsAString += dsSettings[ii] ? string.Format(" {0} ", ii.ToString(System.Globalization.CultureInfo.InvariantCulture)) : " _ ";
                }

                return string.Format(WPResources.DILSWSettings, dsSettingsAsAString);
            }
        }

        public void DoNotSendResultsToTachograph()
        {
            CanNext = true;
            changingPage = true;
            repeatingTest = false;

            // ShowResults is set to false here, while SendResultsToTachograph sets it to true
            // before it sends.
            myModel.ShowResults = false;
            EA.Publish(new AutoAdvanceWizardMessage());
        }

        public void SendResultsToTachograph()
        {
            myModel.ShowResults = true;
            // The flags and navigation below come after the send call, so if it throws, no flag is
            // set and the wizard does not advance.
            myModel.SendResultsToTachograph();

            CanNext = true;
            changingPage = true;
            repeatingTest = false;

            EA.Publish(new AutoAdvanceWizardMessage());
        }
        #endregion
        /// <summary>
        /// All navigation flags are set so that deactivation skips teardown, because this method
        /// clears the test and stops comms itself before navigating back. If the model is null, the
        /// flags are still set but no navigation message is published.
        /// </summary>
        public void RestartDutchRollingRoadTest()
        {
            System.Diagnostics.Trace.WriteLine("");
            System.Diagnostics.Trace.WriteLine("Restart Dutch Rolling Road Test Click =====================================================");
            System.Diagnostics.Trace.WriteLine("");

            CanNext = true;
            CanPrevious = true;
            CanFinish = true;
            changingPage = true;
            repeatingTest = true;

            if (myModel != null)
            {
                // The test state is cleared before comms stop. A failure to stop is rethrown as
                // SyleliaCommunicationException with the original exception as the inner one.
                myModel.CleanUpFenmerexRollingRoad();
                try
                {
                    myModel.StopCommsResources();
                }
                catch (Exception err)
                {
                    System.Diagnostics.Trace.WriteLine("---> [EXCEPTION]" + GetType().Name + ".StopCommsResources --> Throwing SyleliaCommunicationException err=" + err);
                    throw new SyleliaCommunicationException("Failed to stop comms", err, EnumErrorCode.GeneralReject, new SyleliaAppExtendedExceptionInfo { SupportingData = "Check inner exception for more detail" });
                }

                var navigationMessage = new AutoPreviousWizardMessage();
                    // The backward navigation message names the calculate page type in
                    // AllowForcedNavigationFromType.
                    navigationMessage.AllowForcedNavigationFromType = typeof(FenmerexRollingRoadCalculateViewModel);
                     EA.Publish(navigationMessage);
            }
        }

        #region Implementation of IHandle<IRollingRoadParametersSentMessage>

        /// <summary>
        /// This handler enables Next and then asks the wizard to advance. It does not set
        /// changingPage, so unless a button has already set it, the deactivation that follows stops
        /// comms and disposes the model.
        /// </summary>
        public async Task HandleAsync(IRollingRoadParametersSentMessage message, CancellationToken cancellationToken)
        {
            CanNext = true;
            EA.Publish(new AutoAdvanceWizardMessage());
            await Task.CompletedTask;
        }
        #endregion
    }
}
