/*
 * Runs a rolling-road calibration page that measures the roller L factor, applies a tyre
 * correction factor to it and then scales the W factor before letting the wizard move on. The
 * constructor reads the track L factor from the model, decides from the model's tyre setting
 * whether the correction is typed in or computed, and builds the correction keypad; loading the
 * view starts comms and the test. Model messages then drive the flow: speed messages update
 * MySpeed, the L factor message either asks whether to apply a manual correction or computes one
 * automatically, and the W factor message writes the final W value and publishes an auto-advance
 * message. Each stage is shown by switching a fixed set of Visibility properties, and ThreadStates
 * lists are pushed to the model through UpdateStateModel at set points. CorrectionFactor, a
 * percentage, is the shared state read by both the L and the W calculation.
 */
using System;
using System.Windows;
using Caliburn.Micro;
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models;
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models.Messages;
using Fenmerex.WP.Applications.Programmer.Libraries.PL.Interfaces;
using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
using Fenmerex.WP.Common.Controls.ControlsXCut.KeyBoardControl.Enums;
using Fenmerex.WP.Common.Controls.KeyboardControl.BL.Models;
using Fenmerex.WP.Common.Controls.KeyboardControl.PL.ViewModels;
using Fenmerex.WP.Applications.Programmer.Libraries.PL.Interfaces.ViewContexts;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.ViewModels.Pages.Generic;
using System.Threading;
using System.Threading.Tasks;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.Messages;
using System.Globalization;
using Fenmerex.WP.Common.XCut.ThreadManager;
using System.Diagnostics;
using System.Collections.Generic;
using Fenmerex.WP.Resources.Properties;
using System.Windows.Forms;
using System.Windows.Threading;

namespace Fenmerex.WP.Applications.Programmer.Libraries.PL.ViewModels.Pages.MKIII
{
    /// <summary>
    /// Handles speed, L factor and W factor messages from the event aggregator; it subscribes in
    /// the constructor and unsubscribes in OnDeactivateAsync.
    /// </summary>
    public class FenmerexRollingRoadCalculatePortugueseViewModel : FenmerexRollingRoadCalculateViewModel, IFenmerexRollingRoadCalculatePortugueseViewModel,
        IHandle<IRollingRoadSpeedMessage>, IHandle<IRollingRoadLFactorCalculatedMessage>, IHandle<IRollingRoadWFactorCalculatedMessage>
    {
        #region Fields

        /// <summary>
        /// Each Visibility property raises a change notification on set; every backing field starts
        /// Collapsed, and the Set... display methods below switch them together.
        /// </summary>
        public Visibility ResultPannelVisibility
        {
            get { return resultPannelVisibility; }
            set { resultPannelVisibility = value; NotifyOfPropertyChange(() => ResultPannelVisibility); }
        }

        public Visibility KeyboardVisibility
        {
            get { return keyboardVisibility; }
            set { keyboardVisibility = value; NotifyOfPropertyChange(() => KeyboardVisibility); }
        }

        public Visibility RollingRoadVisibility
        {
            get { return rollingRoadVisibility; }
            set { rollingRoadVisibility = value; NotifyOfPropertyChange(() => RollingRoadVisibility); }
        }

        public Visibility CalculatingWFactorTextVisibility
        {
            get { return calculatingWFactorTextVisibility; }
            set { calculatingWFactorTextVisibility = value; NotifyOfPropertyChange(() => CalculatingWFactorTextVisibility); }
        }

        public Visibility LFactorRollerTextVisibility
        {
            get { return lFactorRollerTextVisibility; }
            set { lFactorRollerTextVisibility = value; NotifyOfPropertyChange(() => LFactorRollerTextVisibility); }
        }

        public Visibility ApplyManualCorrectionFactorVisibility
        {
            get { return applyManualCorrectionFactorVisibility; }
            set { applyManualCorrectionFactorVisibility = value; NotifyOfPropertyChange(() => ApplyManualCorrectionFactorVisibility); }
        }

        public Visibility DualAxleVehicleVisibility
        {
            get { return dualAxleVehicleVisibility; }
            set { dualAxleVehicleVisibility = value; NotifyOfPropertyChange(() => DualAxleVehicleVisibility); }
        }

        public string CorrectionFactorText
        {
            get { return correctionFactorText; }
            set { correctionFactorText = value; NotifyOfPropertyChange(() => CorrectionFactorText); }
        }

        /// <summary>
        /// Reference L factor taken from the model's LFactorCorrectionFactor in the constructor;
        /// the automatic correction is computed so that the corrected roller factor lands on this
        /// value.
        /// </summary>
        public double LFactorTrack
        {
            get
            {
                return lFactorTrack;
            }

            set
            {
                lFactorTrack = value;
                NotifyOfPropertyChange(() => LFactorTrack);
            }
        }

        /// <summary>
        /// Set from the L factor message; also notifies LFactorRollerText because that text is
        /// built from this value.
        /// </summary>
        public double LFactorRoller
        {
            get
            {
                return lFactorRoller;
            }

            set
            {
                lFactorRoller = value;
                NotifyOfPropertyChange(() => LFactorRoller);
                NotifyOfPropertyChange(() => LFactorRollerText);
            }
        }

        /// <summary>
        /// The resource format gets the speed "50" inserted as text.
        /// </summary>
        public string DriveAt50AndHoldSpeed
        {
            get
            {
                return String.Format(Resources.Properties.WPResources.PleaseDriveHoldSpeed, "50");
            }
        }

        /// <summary>
        /// Built on each read from the resource label and the value's ToString() in the current
        /// culture.
        /// </summary>
        public string LFactorTrackText
        {
            get { return Resources.Properties.WPResources.LFactorTrack + ": " + LFactorTrack.ToString(); }
        }

        public string LFactorRollerText
        {
            get { return Resources.Properties.WPResources.LFactorRoller + ": " + LFactorRoller.ToString(); }
        }

        public string ApplyCorrectionFactor
        {
            get { return Resources.Properties.WPResources.ApplyCorrectionFactor; }
        }

        public bool HoldSpeedButtonEnabled
        {
            get
            {
                return holdSpeedButtonEnabled;
            }

            set
            {
                holdSpeedButtonEnabled = value;
                NotifyOfPropertyChange(() => HoldSpeedButtonEnabled);
            }
        }

        public bool RequiresManualCorrectionFactor
        {
            get
            {
                return requiresManualCorrectionFactor;
            }

            set
            {
                requiresManualCorrectionFactor = value;
                NotifyOfPropertyChange(() => RequiresManualCorrectionFactor);
            }
        }



        public bool DualAxleButtonEnabled
        {
            get { return dualAxleButtonEnabled; }
            set
            {
                dualAxleButtonEnabled = value;
                NotifyOfPropertyChange(() => DualAxleButtonEnabled);
            }
        }

        public string FinalLFactorRollerText
        {
            get
            {
                return finalLFactorRollerText;
            }

            set
            {
                finalLFactorRollerText = value;
                NotifyOfPropertyChange(() => FinalLFactorRollerText);
            }
        }

        /// <summary>
        /// The setter rounds to a whole number with midpoints away from zero, so 7800.5 is stored
        /// as 7801 and -0.5 as -1; the later ushort casts therefore drop no fraction.
        /// </summary>
        public double FinalLFactorRoller
        {
            get
            {
                return finalLFactorRoller;
            }

            set
            {
                finalLFactorRoller = Math.Round(Convert.ToDouble(value), MidpointRounding.AwayFromZero);
                NotifyOfPropertyChange(() => FinalLFactorRoller);
            }
        }

        public string CalculatingWFactorText
        {
            get { return Resources.Properties.WPResources.CalculatingWFactor; }
        }

        /// <summary>
        /// Percentage text such as "2.5%", written by SetCorrectionFactor on both the manual and
        /// the automatic path.
        /// </summary>
        public string AutomaticCorrectionFactor
        {
            get
            {
                return automaticCorrectionFactor;
            }

            set
            {
                automaticCorrectionFactor = value;
                NotifyOfPropertyChange(() => AutomaticCorrectionFactor);
            }
        }

        /// <summary>
        /// Correction as a percentage: a positive value lowers the final L factor and raises the
        /// final W factor.
        /// </summary>
        protected double CorrectionFactor { get; set; }

        /// <summary>
        /// Speed text from the latest speed message.
        /// </summary>
        public string MySpeed
        {
            get { return speed1; }
            set
            {
                speed1 = value;
                NotifyOfPropertyChange(() => MySpeed);
            }
        }

        /// <summary>
        /// State lists pushed to the model: myStates in the constructor, on view load and after the
        /// L factor arrives; myStates1 by DoCalulations; calculateWFactor by the dual-axle methods.
        /// </summary>
        private readonly ThreadStates myStates = new ThreadStates(new List<int> { 6 });
        private readonly ThreadStates waitingForSpeedStopStates = new ThreadStates(new List<int> { 3 });
        private readonly ThreadStates calculateWFactor = new ThreadStates(new List<int> { 2 });
        private readonly ThreadStates myStates1 = new ThreadStates(new List<int> { 7 });
        private string speed1;
        #endregion
        #region Fields
        private Visibility resultPannelVisibility = Visibility.Collapsed;
        private Visibility keyboardVisibility = Visibility.Collapsed;
        private Visibility rollingRoadVisibility = Visibility.Collapsed;
        private Visibility calculatingWFactorTextVisibility = Visibility.Collapsed;
        private Visibility lFactorRollerTextVisibility = Visibility.Collapsed;
        private Visibility applyManualCorrectionFactorVisibility = Visibility.Collapsed;
        private Visibility dualAxleVehicleVisibility = Visibility.Collapsed;

        private string correctionFactorText;
        private double lFactorTrack;

        protected IFenmerexRollingRoadPortugueseModel RollingRoadModel;
        private double lFactorRoller;
        /// <summary>
        /// Starts enabled and is switched off once a dual-axle choice is made.
        /// </summary>
        private bool dualAxleButtonEnabled = true;
        private bool holdSpeedButtonEnabled;
        private bool requiresManualCorrectionFactor;
        private string finalLFactorRollerText;
        private double finalLFactorRoller;
        private string automaticCorrectionFactor;
        /// <summary>
        /// CreateKeyboard fills numPadViewModel once, and the constructor stores its result in
        /// keyboard, so both refer to the same keypad afterwards.
        /// </summary>
        private CorrectionFactorKeyPadViewModel numPadViewModel;
        private CorrectionFactorKeyPadViewModel keyboard;
        #endregion
        /// <summary>
        /// W factor multiplier; it defaults to 1, so the W value is unscaled unless DualAxleVehicle
        /// sets another value.
        /// </summary>
        private int dualAxleValue = 1;

        #region Constructor
        public FenmerexRollingRoadCalculatePortugueseViewModel(IFenmerexRollingRoadPortugueseModel model, IFenmerexRollingRoadCalculatePageViewContext pageViewContext)
            : base(model as IFenmerexRollingRoadModel, pageViewContext)
        {
            RollingRoadModel = model;

            // The track factor must be read before the model's LFactorCorrectionFactor is zeroed a
            // few lines below; reversing the order would leave LFactorTrack at 0.
            LFactorTrack = RollingRoadModel.LFactorCorrectionFactor;

            //Starting Stuff:
            HoldSpeedButtonEnabled = true;
            // First push of myStates; OnViewLoaded pushes it again.
            UpdateStateModel(myStates);

            // Next stays disabled until the W factor handler has run.
            CanNext = false;

            // Matched by the Unsubscribe in OnDeactivateAsync.
            EA.Subscribe(this);

            RollingRoadModel.LFactorCorrectionFactor = 0;
            // The tyre setting comes back as a string parsed as an integer: "0" gives false, so a
            // manual factor is required, while any other integer, e.g. "1", selects the automatic
            // path; text that is not an integer makes int.Parse throw FormatException.
            RequiresManualCorrectionFactor = !Convert.ToBoolean(int.Parse(RollingRoadModel.GetTyreCorrectionFactor()));

            // Keypad setup: a double between -5.0 and 5.0, 3 to 4 characters long, shown as 0.0 in
            // the app culture by default, with empty content.
            var param = new ParameterEx
            {
                DataType = KeyboardDataType.Double,
                ParamIdentifier = WPResources.CorrectionFactor,
                DefaultContent = 0.0.ToString("N1", Resources.Utils.CurrentCulture),
                MinParamValue = -5.0,
                MaxParamValue = 5.0,
                MinParamLength = 3,
                MaxParamLength = 4,
                PageTitle = Resources.Properties.WPResources.WPEnterCorrectionFactor,
                KeyboardType = KeyboardInputType.Simple,
                ParamContent = String.Empty
            };

            // Creating the keypad also wires its ButtonPressed and KeyPressed events to this
            // class.
            keyboard = CreateKeyboard(param);

        }
        #endregion


        #region Overrides of Screen

        /// <summary>
        /// Called when the view is loaded.
        /// </summary>
        /// <param name="view">The view.</param>
        protected override void OnViewLoaded(object view)
        {
            Trace.WriteLine("in Child OnViewLoaded");
            // Starts from the rolling-road-only display; comms are initiated before the states are
            // pushed and the test is started.
            SetStartStage();
            RollingRoadModel.InitiateComms();
            UpdateStateModel(myStates);

            RollingRoadModel.StartFenmerexRollingRoadPortugueseTest();
        }
        #endregion

        #region Manual Correction Factor
        public CorrectionFactorKeyPadViewModel Keyboard
        {
            get { return keyboard; }
            set
            {
                keyboard = value;
                NotifyOfPropertyChange(() => Keyboard);
            }
        }

        /// <summary>
        /// The keypad is built and its events hooked only on the first call; later calls reuse it
        /// and ignore the new parameter, but each call resets its fields.
        /// </summary>
        public CorrectionFactorKeyPadViewModel CreateKeyboard(ParameterEx parameter)
        {
            #region Keyboard View

            if (null == numPadViewModel)
            {
                numPadViewModel = new CorrectionFactorKeyPadViewModel(parameter, CultureInfo.CurrentCulture.Name);
                numPadViewModel.ButtonPressed += ButtonPressed;
                numPadViewModel.KeyPressed += KeyPressed;
                numPadViewModel.InitKeys();
            }
            #endregion 

            numPadViewModel.ResetFields();
            return numPadViewModel;
        }

        #region Event Handler

        private void KeyPressed(object sender, EventArgs e)
        {
            //Nothing to do yet!     
        }

        private void ButtonPressed(object sender, ButtonEventArgs e)
        {
            // The sender is cast straight to ActionButton; the three action checks below are
            // independent of one another.
            var actionButton = (ActionButton)sender;
            if (actionButton.Action == BtnAction.Ok)
            {
                // Parsed in the current culture; empty or non-numeric output throws
                // FormatException.
                var kb = Double.Parse(numPadViewModel.OutputContent);

                // The test is strict but the bounds are widened by 0.1, so the limits themselves
                // pass: with -5 and 5 (the limits given to the keypad here), -5.0 and 5.0 are
                // accepted and -5.1 is not. A value out of range stores nothing and leaves the
                // keypad showing.
                const double precision = 0.1;
                if (kb.InRange(numPadViewModel.MinNumericValue - precision, numPadViewModel.MaxNumericValue + precision))
                {
                    CorrectionFactor = kb;
                    SetCorrectionFactor(kb);
                    // Final = L * (1 - CF / 100): a roller factor of 8000 with 2.5 gives 8000 -
                    // 200 = 7800; the property setter then rounds it.
                    FinalLFactorRoller = LFactorRoller + ((LFactorRoller) * (-1.0 * (CorrectionFactor / 100.0))); //Tyre Correction Factor plus LFactorRoller
                    FinalLFactorRollerText = WPResources.FinalLFactor + " " + FinalLFactorRoller.ToString();

                    // The rounded whole number is sent to the model as a ushort.
                    RollingRoadModel.SetCorrectedLFactor((ushort)FinalLFactorRoller);

                    SetDiaplyStartAndLRollerFactorAndResults();
                }
            }
            if (actionButton.Action == BtnAction.Add)
            {
                // Add goes back to the apply-correction question without changing the correction
                // factor.
                SetDiaplyStartAndLRollerFactorAndApplyCorrectionFactorQuestion();
            }
            if (actionButton.Action == BtnAction.Delete)
            {
                numPadViewModel.Delete();
            }
        }

        private void SetCorrectionFactor(double kb)
        {
            AutomaticCorrectionFactor = kb.ToString(CultureInfo.InvariantCulture);
            // The number is formatted with N1 in the current culture and followed by a percent
            // sign, e.g. 2.5 becomes "2.5%"; this assignment replaces the invariant text set just
            // above.
            AutomaticCorrectionFactor = String.Format("{0:.#}%", kb.ToString("N1"));
            // The percentage text is inserted into the resource sentence shown in the results.
            CorrectionFactorText = String.Format(WPResources.CorrectionFactorEquals,
                AutomaticCorrectionFactor);
        }

        #endregion
        #endregion

        #region Handling Speed
        /// <summary>Gets the automatic correction factor.</summary>
        /// <param name="lTrack">The l track.</param>
        /// <param name="lRoller">The l roller.</param>
        public double GetAutomaticCorrectionFactor(double lTrack, double lRoller)
        {
            var automaticFactor = lTrack;
            var lRollerFactor = lRoller;
            // Returns the percentage that brings the roller factor onto the track factor, rounded
            // to 2 places: track 8100 and roller 8000 give -(100 * 100 / 8000) = -1.25, and the
            // final formula then gives 8000 - 8000 * (-0.0125) = 8100. A roller factor of 0 yields
            // infinity or NaN in double arithmetic rather than an exception.
            return -Math.Round((automaticFactor - lRollerFactor) * 100.0 / lRollerFactor, 2);
        }

        public void DualAxleVehicleStop()
        {
            // Pushes the W factor states without touching DualAxleValue, so the multiplier stays
            // at whatever was set before (1 by default).
            UpdateStateModel(calculateWFactor);
        }

        public void DualAxleVehicleTick()
        {
            // Only on the manual path does this swap the rolling-road panel for the keypad;
            // otherwise nothing changes.
            if (RequiresManualCorrectionFactor)
            {
                KeyboardVisibility = Visibility.Visible;
                RollingRoadVisibility = Visibility.Collapsed;
            }
        }

        #endregion

        #region State and States

        public void DoCalulations()
        {
            // The hold speed button is disabled before myStates1 is pushed to the model.
            HoldSpeedButtonEnabled = false;
            UpdateStateModel(myStates1);
        }

        private void AutomaticallyCalculateCorrectionFactor()
        {
            // Applies whatever CorrectionFactor already holds, so the caller must set it first, as
            // the L factor handler does.
            DontApplyCorrectionFactor();
        }

        public void UpdateStateModel(ThreadStates states)
        {
            RollingRoadModel.UpdateCustomStates(states);
        }

        public void DoApplyCorrectionFactor(int appyCorrectionFactor)
        {
            // 0 opens the keypad for manual entry; any other value applies no correction, so the
            // final L factor equals the roller factor.
            if ( appyCorrectionFactor == 0)
            {
                SetDisplayKeyboard();
            }
            else
            {
                //Don't Apply Correction Factor
                CorrectionFactor = 0; //No correction is being applied.     
                DontApplyCorrectionFactor();
            }
            Trace.WriteLine("in public void DontApplyCorrectionFactor()");
        }

        public void DontApplyCorrectionFactor()
        {
            // Uses the current CorrectionFactor, which is not necessarily zero: on the automatic
            // path it carries the computed percentage, and it follows the same formula as the
            // keypad's OK button.
            SetCorrectionFactor(CorrectionFactor);
            FinalLFactorRoller = LFactorRoller + ((LFactorRoller) * (-1.0 * (CorrectionFactor / 100.0))); //Tyre Correction Factor plus LFactorRoller
            FinalLFactorRollerText = WPResources.FinalLFactor + " " + FinalLFactorRoller.ToString();

            RollingRoadModel.SetCorrectedLFactor((ushort)FinalLFactorRoller);

            SetDiaplyStartAndLRollerFactorAndResults();
            Trace.WriteLine("in public void DontApplyCorrectionFactor()");
        }

        #endregion

        #region Display + Views

        /// <summary>
        /// Each display method sets all eight visibility flags, so the result does not depend on
        /// the previous stage; this one shows only the keypad.
        /// </summary>
        public void SetDisplayKeyboard()
        {
            ApplyManualCorrectionFactorVisibility = Visibility.Collapsed;
            ResultPannelVisibility = Visibility.Collapsed;
            DualAxleVehicleVisibility = Visibility.Collapsed;
            ResultPannelVisibility = Visibility.Collapsed;
            KeyboardVisibility = Visibility.Visible;
            RollingRoadVisibility = Visibility.Collapsed;
            CalculatingWFactorTextVisibility = Visibility.Collapsed;
            LFactorRollerTextVisibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Shows only the rolling-road panel.
        /// </summary>
        public void SetStartStage()
        {
            ApplyManualCorrectionFactorVisibility = Visibility.Collapsed;
            ResultPannelVisibility = Visibility.Collapsed;
            DualAxleVehicleVisibility = Visibility.Collapsed;
            ResultPannelVisibility = Visibility.Collapsed;
            KeyboardVisibility = Visibility.Collapsed;
            RollingRoadVisibility = Visibility.Visible;
            CalculatingWFactorTextVisibility = Visibility.Collapsed;
            LFactorRollerTextVisibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Shows the rolling-road panel with the roller L factor text.
        /// </summary>
        public void SetDiaplyStartAndLRollerFactor()
        {
            ApplyManualCorrectionFactorVisibility = Visibility.Collapsed;
            ResultPannelVisibility = Visibility.Collapsed;
            DualAxleVehicleVisibility = Visibility.Collapsed;
            ResultPannelVisibility = Visibility.Collapsed;
            KeyboardVisibility = Visibility.Collapsed;
            RollingRoadVisibility = Visibility.Visible;
            CalculatingWFactorTextVisibility = Visibility.Collapsed;
            LFactorRollerTextVisibility = Visibility.Visible;
        }

        /// <summary>
        /// Adds the result panel and the dual-axle choice to the rolling-road panel and the L
        /// factor text.
        /// </summary>
        public void SetDiaplyStartAndLRollerFactorAndResults()
        {
            ApplyManualCorrectionFactorVisibility = Visibility.Collapsed;
            ResultPannelVisibility = Visibility.Visible;
            DualAxleVehicleVisibility = Visibility.Visible;
            ResultPannelVisibility = Visibility.Visible;
            KeyboardVisibility = Visibility.Collapsed;
            RollingRoadVisibility = Visibility.Visible;
            CalculatingWFactorTextVisibility = Visibility.Collapsed;
            LFactorRollerTextVisibility = Visibility.Visible;
        }

        /// <summary>
        /// Shows the apply-correction question beside the rolling-road panel and the L factor text.
        /// </summary>
        public void SetDiaplyStartAndLRollerFactorAndApplyCorrectionFactorQuestion()
        {
            ApplyManualCorrectionFactorVisibility = Visibility.Visible;
            ResultPannelVisibility = Visibility.Collapsed;
            DualAxleVehicleVisibility = Visibility.Collapsed;
            ResultPannelVisibility = Visibility.Collapsed;
            KeyboardVisibility = Visibility.Collapsed;
            RollingRoadVisibility = Visibility.Visible;
            CalculatingWFactorTextVisibility = Visibility.Collapsed;
            LFactorRollerTextVisibility = Visibility.Visible;
        }
        #endregion

        /// <summary>
        /// Completes Action
        /// </summary>
        public void DualAxleVehicle(int dAxleValue)
        {
            DualAxleButtonEnabled = false;
            CalculatingWFactorTextVisibility = Visibility.Visible;
            // The multiplier is stored before the W factor states are pushed, so a W factor
            // message arriving after the push uses the new value.
            DualAxleValue = dAxleValue;
            UpdateStateModel(calculateWFactor);
        }

        protected int DualAxleValue
        {
            get { return dualAxleValue; }
            set
            {
                dualAxleValue = value;
            }
        }

        #region IHandle<IRollingRoadSpeedMessage>
        public Task HandleAsync(IRollingRoadSpeedMessage message, CancellationToken cancellationToken)
        {
            // Formatted with an invariant decimal point and no scaling: 39.6 shows as "39.6"
            // whatever the culture.
            MySpeed = message.Speed.ToString("0.0", CultureInfo.InvariantCulture);
            return Task.CompletedTask;
        }

        #endregion
        #region IHandle<IRollingRoadLFactorCalculatedMessage>

        public Task HandleAsync(IRollingRoadLFactorCalculatedMessage message, CancellationToken cancellationToken)
        {
            // Both branches below read the roller factor, so it is stored first.
            LFactorRoller = message.LFactor;
            UpdateStateModel(myStates);
            // Manual path: ask whether to apply a correction; automatic path: compute it from
            // track and roller and go straight to the results.
            if (RequiresManualCorrectionFactor)
            {
                SetDiaplyStartAndLRollerFactorAndApplyCorrectionFactorQuestion();
            }
            else
            {
                ApplyManualCorrectionFactorVisibility = Visibility.Collapsed;
                ResultPannelVisibility = Visibility.Visible;
                DualAxleVehicleVisibility = Visibility.Visible;

                // Computed from the measured value in the message together with the stored track
                // factor.
                CorrectionFactor = GetAutomaticCorrectionFactor(LFactorTrack, message.LFactor);
                SetCorrectionFactor(CorrectionFactor);
                AutomaticallyCalculateCorrectionFactor();
                RollingRoadModel.SetCorrectedLFactor((ushort)FinalLFactorRoller);
            }
            return Task.CompletedTask;
        }

        #endregion
        #region IHandle<IRollingRoadWFactorCalculatedMessage>

        public Task HandleAsync(IRollingRoadWFactorCalculatedMessage message, CancellationToken cancellationToken)
        {
            // W is multiplied by DualAxleValue and then by (1 + CF / 100), and the int cast
            // truncates: W 1000, multiplier 2 and CF 2.5 give 2000 + 50 = 2050, while CF -1.25
            // gives 2000 - 25 = 1975.
            var tyreCorrectionFactor = (float)(CorrectionFactor / 100.0);
            CalculatingWFactorTextVisibility = Visibility.Visible;
            var WValue = message.WFactor;
            var dualAxleFactorAddon = WValue * DualAxleValue;
            var correctionFactorAddOn = dualAxleFactorAddon * tyreCorrectionFactor;
            var WWithCorrectionFactor = dualAxleFactorAddon + correctionFactorAddOn;
            RollingRoadModel.SetWFactor((int)WWithCorrectionFactor);

            // CanNext is set before the auto-advance is published; it also tells OnDeactivateAsync
            // to keep the model.
            CanNext = true;
            EA.Publish(new AutoAdvanceWizardMessage());
            return Task.CompletedTask;
        }
        #endregion

        #region Overrides of PageViewModel
        public override bool Cancel()
        {
            // Comms are stopped only when a model is present; the base result decides the cancel.
            if (RollingRoadModel != null)
                RollingRoadModel.StopCommsResources();
            return base.Cancel();
        }
        #endregion

        #region Overrides of Screen

        protected override System.Threading.Tasks.Task OnDeactivateAsync(bool close, System.Threading.CancellationToken cancellationToken)
        {
            EA.Unsubscribe(this);
            // The model is disposed only when no W factor has been handled, i.e. when Next was
            // never enabled.
            if (!CanNext)
            {
                RollingRoadModel.Dispose();
            }
            return base.OnDeactivateAsync(close, cancellationToken);
        }
        #endregion

    }
}
