/*
 * Drives the live W factor measuring page of the French rolling road flow. It updates itself from
 * three event aggregator messages: state changes, speed readings and a W-factor-calculated notice.
 * The constructor picks the starting layout from the model's current state, builds the run list
 * and subscribes. From then on, the user's vehicle confirmation and the incoming messages move the
 * page through confirm, calculate and finished. The page advances by setting CanNext and
 * publishing an auto-advance message. Deactivation unsubscribes, and it disposes the model only
 * when the page is left without having advanced.
 */
#region -----i n c l u d e s-----
using Fenmerex.WP.Applications.Programmer.Libraries.PL.Interfaces;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Diagnostics;
using System.Windows;
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models;
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models.Messages;
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models.Enum;
using System.Threading.Tasks;
using System.Threading;
using Caliburn.Micro;
using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.ViewModels.Pages.Generic;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.UI.ViewContexts.Enums;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.Messages;
using Fenmerex.WP.Resources.Properties;
using DataCaptureForThirdParty;
#endregion
#region -----d e f i n i t i o n-----
namespace Fenmerex.WP.Applications.Programmer.Libraries.PL.ViewModels.Pages.MKIII
{
    public class RollingRoadFrenchCalculateViewModel : PageViewModel, IRollingRoadFrenchCalculateViewModel,
        IHandle<IRollingRoadFrenchStateMessage>,
        IHandle<IRollingRoadSpeedMessage>,
        IHandle<IRollingRoadWFactorCalculatedMessage>
    {
        #region -----f i e l d s-----
        /// <summary>
        /// Also serves as the source of Description, the run list and the L factor and speed texts.
        /// </summary>
        IRollingRoadFrenchModel myModel;
        
        private string myCalculatingWFactor;
        /// <summary>
        /// Starts as the bare speed label, so the view has text to show before the first speed
        /// message arrives.
        /// </summary>
        private string mySpeed = WPResources.SpeedEquals;
        private string mySpeedError;
        private bool myConfirmVehicleOnRoadIsEnabled = true;
        /// <summary>
        /// Left at the default Visibility value, which is Visible, unless the constructor picks a
        /// state below.
        /// </summary>
        private Visibility myConfirmVehicleOnRoadVisibility;
        private Visibility myLFactorVisibility = Visibility.Visible;
        private bool myWFactorTestIsEnabled = true;
        private bool myCalculatingWFactorIsEnabled = false;
        private Visibility mySpeedErrorVisibility = Visibility.Collapsed;
        private List<IWFactorRunListViewModel> myWFactorRunList;
        #endregion
        #region -----m e t h o d s-----
        #region -----p u b l i c-----

        public RollingRoadFrenchCalculateViewModel(IRollingRoadFrenchModel model)
        {
            myModel = model;
            Description = myModel.Description;

            // Awaiting confirmation that the vehicle is on the road: show the confirm button and
            // hide the L factor. In the calculate request state the reverse holds. Any other state
            // keeps the field defaults, with the button visible and enabled and the L factor
            // visible.
            if (myModel.CurrentState == EnumRollingRoadFrenchState.RequestIfVehicleIsOnRoadIfWFactor)
            {
                myConfirmVehicleOnRoadIsEnabled = true;
                myConfirmVehicleOnRoadVisibility = Visibility.Visible;
                myLFactorVisibility = Visibility.Collapsed;
            }
            else if (myModel.CurrentState == EnumRollingRoadFrenchState.RequestCalculateIfWFactor)
            {
                myConfirmVehicleOnRoadIsEnabled = false;
                myConfirmVehicleOnRoadVisibility = Visibility.Collapsed;
                myLFactorVisibility = Visibility.Visible;
            }

            myWFactorRunList = GetWFactorRunList();

            CanNext = false;
            // Subscribing only after the fields are set means messages never arrive on a
            // half-built page.
            EA.Subscribe(this);

            HomeButtonAction = EnumHomeButtonAction.AttemptCancelWizard;
        }
        /// <summary>
        /// Releases the comms resources and returns the photocell to idle. Disposal is left to
        /// OnDeactivateAsync.
        /// </summary>
        public override bool Cancel()
        {

            myModel.StopCommsResources();
            myModel.SetPhotocellToIdleMode();
            return base.Cancel();
        }
        protected override async Task OnDeactivateAsync(bool close, CancellationToken cancellationToken)
        {
            // Unsubscribes first so that no message is handled while the model is being disposed.
            EA.Unsubscribe(this);

            // CanNext is true only after the finished state or the W-factor-calculated message. In
            // that case the model is left undisposed when the wizard moves on.
            if (CanNext == false)
            {
                myModel.Dispose();
            }

            await base.OnDeactivateAsync(close, cancellationToken);
        }
        #endregion
        #endregion
        #region -----p r o p e r t i e s-----
        #region -----p u b l i c-----

        #region --UI--

        public Visibility ConfirmVehicleOnRoadVisibility
        {
            get { return myConfirmVehicleOnRoadVisibility; }
            set
            {
                myConfirmVehicleOnRoadVisibility = value;
                NotifyOfPropertyChange(() => ConfirmVehicleOnRoadVisibility);
            }
        }

        public bool ConfirmVehicleOnRoadIsEnabled
        {
            get { return myConfirmVehicleOnRoadIsEnabled; }
            set
            {
                myConfirmVehicleOnRoadIsEnabled = value;
                NotifyOfPropertyChange(() => ConfirmVehicleOnRoadIsEnabled);
            }
        }

        public Visibility LFactorVisibility
        {
            get { return myLFactorVisibility; }
            set
            {
                myLFactorVisibility = value;
                NotifyOfPropertyChange(() => LFactorVisibility);
            }
        }

        public bool WFactorTestIsEnabled
        {
            get { return myWFactorTestIsEnabled; }
            set
            {
                myWFactorTestIsEnabled = value;
                NotifyOfPropertyChange(() => WFactorTestIsEnabled);
            }
        }

        public bool CalculatingWFactorIsEnabled
        {
            get { return myCalculatingWFactorIsEnabled; }
            set
            {
                myCalculatingWFactorIsEnabled = value;
                NotifyOfPropertyChange(() => CalculatingWFactorIsEnabled);
            }
        }

        /// <summary>
        /// Stored in the field named for the speed error, and set by the speed message handler.
        /// </summary>
        public Visibility WFactorErrorVisibility
        {
            get { return mySpeedErrorVisibility; }
            set
            {
                mySpeedErrorVisibility = value;
                NotifyOfPropertyChange(() => WFactorErrorVisibility);
            }
        }

        #endregion
        #region --Backing Variables--

        /// <summary>
        /// Builds the text by plain concatenation and then passes it through Format with no
        /// arguments.
        /// </summary>
        public string LFactor => string.Format(WPResources.WPLFactor + " = " + myModel.LFactor.ToString() + WPResources.Mm, Array.Empty<object>());
        /// <summary>
        /// Fills the resource text with the target test speed and the allowed deviation from the
        /// model.
        /// </summary>
        public string DriveAt => string.Format(WPResources.DriveAtPlusPerKmPerH, myModel.CurrentRollingRoadTestSpeed, myModel.SpeedDeviation);

        public string Speed
        {
            get { return mySpeed; }
            set
            {
                mySpeed = value;
                NotifyOfPropertyChange(() => Speed);
            }
        }
        public string CalculatingWFactor
        {
            get { return myCalculatingWFactor; }
            set
            {
                myCalculatingWFactor = value;
                NotifyOfPropertyChange(() => CalculatingWFactor);
            }
        }
        public string SpeedError
        {
            get { return mySpeedError; }
            set
            {
                mySpeedError = value;
                NotifyOfPropertyChange(() => SpeedError);
            }
        }
        public List<IWFactorRunListViewModel> WFactorRunList
        {
            get { return myWFactorRunList; }
            set
            {
                myWFactorRunList = value;
                NotifyOfPropertyChange(() => WFactorRunList);
            }
        }



        #endregion

        #endregion
        #endregion
        #region -----m e t h o d s-----
        #region -----i n t e r f a c e-----

        /// <summary>
        /// Reports the confirmation to the model and disables the button so it cannot be sent
        /// twice. The layout change itself waits for the resulting state message.
        /// </summary>
        public void VehicleConfirmed()
        {
            Trace.WriteLine("[STATE]" + GetType().Name + ".VehicleConfirmed().");
            myModel.WFactorVehicleConfirmed();
            ConfirmVehicleOnRoadIsEnabled = false;
        }
        #endregion
        #region -----p r i v a t e-----

        /// <summary>
        /// Builds one row per W factor entry with a 1-based run number and marks the model's
        /// current run. When the list's last entry is not -1, it also records the L factor and
        /// every run value through XmlBuilder. For example, [812, 815, -1] with CurrentRun 2 gives
        /// three rows with row 3 marked and records nothing. [812, 815, 818] records "LFactor
        /// Average" and "WFactor Run1" to "Run3". An empty list gives no rows and records nothing.
        /// Each call that sees a final value other than -1 adds the parameters again.
        /// </summary>
        private List<IWFactorRunListViewModel> GetWFactorRunList()
        {

            var wFactorRuns = myModel.WFactors;
            var currentRunIndex = myModel.CurrentRun;
            var results = new List<IWFactorRunListViewModel>();

            for (int i = 0; i < wFactorRuns.Count; i++)
            {
                var item = wFactorRuns[i];

                results.Add(new WFactorRunListViewModel(i + 1, wFactorRuns[i], i == currentRunIndex));

                if (i == wFactorRuns.Count - 1)
                {
                    if (item != -1)
                    {
                        XmlBuilder.AddParameter(XmlBuilder.ProcessName.WFactor, "LFactor Average", myModel.LFactor.ToString());
                        for (int run = 0; run < wFactorRuns.Count; run++)
                            XmlBuilder.AddParameter(XmlBuilder.ProcessName.WFactor, string.Format("WFactor Run{0}", (run + 1).ToString()), wFactorRuns[run].ToString());
                    }

                }
            }

            return results;
        }

        public Task HandleAsync(IRollingRoadFrenchStateMessage message, CancellationToken cancellationToken)
        {
            // Only these three states are handled. Any other state throws
            // InvalidOperationException.
            switch (message.State)
            {
                case EnumRollingRoadFrenchState.RequestCalculateIfWFactor:
                    {
                        ConfirmVehicleOnRoadIsEnabled = false;
                        WFactorTestIsEnabled = true;
                        break;
                    }
                case EnumRollingRoadFrenchState.CalculatingIfWFactor:
                    {
                        ConfirmVehicleOnRoadVisibility = Visibility.Collapsed;
                        LFactorVisibility = Visibility.Visible;
                        CalculatingWFactorIsEnabled = true;
                        CalculatingWFactor = string.Format(WPResources.CalculatingFactorProcess, "W");
                        // Rebuilds the list so the view picks up the new run values and the new
                        // current run marker.
                        WFactorRunList = GetWFactorRunList();
                        break;
                    }
                case EnumRollingRoadFrenchState.RollingRoadFinished:
                    {
                        CanNext = true;
                        // Unsubscribes before publishing the advance, so no later message reaches
                        // a page that is leaving.
                        EA.Unsubscribe(this);
                        EA.Publish(new AutoAdvanceWizardMessage());
                        break;
                    }
                default:
                    throw new InvalidOperationException("Given RollingRoadFrenchState is not valid for RollingRoadFrenchAcceptLFactorViewModel");
            }

            return Task.CompletedTask;
        }

        /// <summary>
        /// Advances as soon as the model reports the calculation done, whatever the message holds.
        /// </summary>
        public Task HandleAsync(IRollingRoadWFactorCalculatedMessage message, CancellationToken cancellationToken)
        {
            CanNext = true;
            EA.Publish(new AutoAdvanceWizardMessage());
            return Task.CompletedTask;

        }

        public Task HandleAsync(IRollingRoadSpeedMessage message, CancellationToken cancellationToken)
        {
            Trace.WriteLine(
                "--->" + GetType().Name + ".Handle(IRollingRoadSpeedMessage message) : speed=" +
                message.Speed.ToString() + " Speed In Range=" + message.WithinRange.ToString());

            // BelowRangeError equal to true means the speed is too low. Any other value is
            // reported as too high.
            if (!message.WithinRange)
            {
                Trace.WriteLine("--->" + GetType().Name + ".Handle(IRollingRoadSpeedMessage message) :  SpeedRangeError=" + (message.BelowRangeError == true ? WPResources.SpeedIsTooLow : WPResources.SpeedIsTooHigh));
            }

            WFactorErrorVisibility = message.WithinRange == true ? Visibility.Collapsed : Visibility.Visible;

            // An out-of-range reading shows the speed error and marks the calculation aborted. An
            // in-range reading restores the in-progress text, so the abort notice clears once the
            // speed recovers.
            if (!message.WithinRange)
            {
                SpeedError = (message.BelowRangeError == true ? WPResources.SpeedIsTooLow : WPResources.SpeedIsTooHigh);
                CalculatingWFactor = string.Format(WPResources.CalculatingFactor, "W", WPResources.Aborted);
            }
            else
            {
                CalculatingWFactor = string.Format(WPResources.CalculatingFactorProcess, "W");
            }

            // Rounds to one decimal place, so a speed of 79.96 shows as 80.0.
            Speed = string.Format(WPResources.SpeedEqualsKmPerH, message.Speed.ToString("0.0"));
            return Task.CompletedTask;
        }

        #endregion
        #endregion
    }
}
#endregion
