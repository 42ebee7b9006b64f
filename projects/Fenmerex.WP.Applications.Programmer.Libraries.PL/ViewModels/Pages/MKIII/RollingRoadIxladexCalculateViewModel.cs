/*
 * Runs the Ixladex rolling-road measurement page of a wizard. The user captures up to six W factor
 * runs and the L factors for the front axle and, optionally, the rear axle. On activation it
 * resets the display, starts comms and calculations in the model, and subscribes to the event
 * aggregator. The HandleAsync methods turn model messages for calculated values, speed, progress,
 * rear-roller detection and pulse detection into bindable text, visibilities, progress values and
 * brushes. The button actions copy the latest received values into model.WFactors and
 * model.LFactors, and CanNext is recomputed from the counts of those lists. Cancel, OnError and
 * moving forward all end the model's calculations.
 */
using Caliburn.Micro;
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models;
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models.Messages;
using Fenmerex.WP.Applications.Programmer.Libraries.PL.Interfaces;
using Fenmerex.WP.Applications.Programmer.Libraries.PL.ViewModelHelpers;
using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
using Fenmerex.WP.Common.XCut;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.ViewModels.Pages.Generic;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Enums;
using System;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Timers;
using System.Windows;

#region Aliases
using StWpResources = Fenmerex.WP.Resources;
using Resx = Fenmerex.WP.Resources.Properties.WPResources;
using System.ComponentModel;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.UI.ViewContexts.Enums;
using System.Windows.Media;
using Fenmerex.WP.Common.XCut.Enum;
#endregion

namespace Fenmerex.WP.Applications.Programmer.Libraries.PL.ViewModels.Pages.MKIII
{
    /// <summary>
    /// Receives the five message types only between EA.Subscribe in OnActivateAsync and
    /// EA.Unsubscribe in OnDeactivateAsync. It declares its own PropertyChanged event, which every
    /// bindable setter below raises through NotifyPropertyChanged with a hard-coded property name.
    /// </summary>
    public class RollingRoadIxladexCalculateViewModel : PageViewModel, IRollingRoadIxladexCalculateViewModel,
                                                         INotifyPropertyChanged,
                                                         IHandle<IRollingRoadIxladexCalculatedValuesMessage>,
                                                         IHandle<IRollingRoadSpeedMessage>,
                                                         IHandle<IRollingRoadIxladexProgressUpdateMessage>,
                                                         IHandle<IRollingRoadIxladexRearRollerDetectMessage>,
                                                         IHandle<IRollingRoadIxladexPulseStreamDetectMessage>
    {
        #region Fields
        /// <summary>
        /// Owns all measurement state. The W and L factor lists live in the model rather than here,
        /// so captured values stay there until CleanUpTest calls ClearCalculatedValues.
        /// </summary>
        private IRollingRoadIxladexModel model;

        /// <summary>
        /// Its indexers map model.TyreSize and model.VehicleWeight to display strings; a key
        /// missing from a lookup would throw from the indexer.
        /// </summary>
        private IxladexRollingRoadResourceHelper stringFinder;
        /// <summary>
        /// Latest W factor from a calculated-values message. Whichever W button is pressed stores
        /// this value, so a button records whatever value arrived last.
        /// </summary>
        private ushort currentWFactor;
        /// <summary>
        /// Latest front-wheel L factors, already axle-corrected when a rear roller is detected. The
        /// calculated-values handler writes them only while the front axle is selected, and
        /// LFrontButton stores them.
        /// </summary>
        private ushort currentLeftFrontLFactor;
        private ushort currentRightFrontLFactor;
        /// <summary>
        /// Rear counterparts of the front L factor fields. They are written only while the rear
        /// axle is selected and are stored by LRearButton.
        /// </summary>
        private ushort currentLeftRearLFactor;
        private ushort currentRightRearLFactor;
        /// <summary>
        /// Decides which wheel texts, progress values and L factor fields the incoming messages
        /// update.
        /// </summary>
        private EnumAxleSetting currentAxleSetting;
        /// <summary>
        /// Brush shown for a wheel or for the tachograph when the pulse-stream message reports no
        /// pulses.
        /// </summary>
        private System.Windows.Media.SolidColorBrush redWarningColor;
        private string tyreSizeText;
        private string speedText;
        private string frontLeftWheelText;
        private string frontRightWheelText;
        private string rearLeftWheelText;
        private string rearRightWheelText;
        private string wCurrentRunText;
        private string errorText;
        /// <summary>
        /// Enable flags for the six W run buttons. The first time a button appends a run it enables
        /// the next button, so runs are recorded in order.
        /// </summary>
        private bool w1ButtonIsEnabled;
        private bool w2ButtonIsEnabled;
        private bool w3ButtonIsEnabled;
        private bool w4ButtonIsEnabled;
        private bool w5ButtonIsEnabled;
        private bool w6ButtonIsEnabled;
        /// <summary>
        /// The front L button starts enabled; LFrontButton enables the rear L button.
        /// </summary>
        private bool lFrontButtonIsEnabled;
        private bool lRearButtonIsEnabled;
        private bool rearAxlebuttonIsEnabled;
        /// <summary>
        /// RearAxleButton reads this as its current-axle state: Visible means the rear axle is
        /// selected.
        /// </summary>
        private Visibility show2ndAxle;
        private Visibility showRearAxle;
        /// <summary>
        /// Visible means 6 km/h mode is checked. Several handlers test this visibility rather than
        /// model.LowSpeedMode to decide whether low-speed rules apply.
        /// </summary>
        private Visibility showLowSpeedOptions;
        private Visibility showErrorText;
        private Visibility lowSpeedVis;
        private Visibility showEjectPanel;
        private int wFactorProgress;
        /// <summary>
        /// Copied from the model on each activation, alongside the per-wheel pulse counts that
        /// progress messages supply.
        /// </summary>
        private uint wheelPulsesPerTest;
        private int frontLeftWheelProgress;
        private int frontRightWheelProgress;
        private int rearLeftWheelProgress;
        private int rearRightWheelProgress;
        private Brush lFrontLeftColor;
        private Brush lRearLeftColor;
        private Brush lFrontRightColor;
        private Brush lRearRightColor;
        private Brush wFactorColor;


        #endregion
        #region Properties

        public String Title { get; set; }
        /// <summary>
        /// One-shot timer started on each activation. Until it elapses, the unstable-speed and
        /// verify-wheel-size warnings are suppressed.
        /// </summary>
        private System.Timers.Timer warningEnableTimer = new System.Timers.Timer();
        /// <summary>
        /// Set by the timer's Elapsed handler, which System.Timers raises on a thread-pool thread
        /// when no SynchronizingObject is set. The message handlers read this flag.
        /// </summary>
        bool speedAndTyreWarningsEnabled = false;
        /// <summary>
        /// Measures how long the speed has stayed above 15 km/h while low-speed mode is on.
        /// </summary>
        private Stopwatch lowSpeedExceededTimer = new Stopwatch();
        /// <summary>
        /// Last value from the rear-roller message. It decides whether L factors pass through
        /// CorrectLFactorForSpecifiedAxle and which wheel brushes the pulse handler updates.
        /// Nothing resets it on activation.
        /// </summary>
        bool rearRollerDetected = false;
        /// <summary>
        /// Backing fields for FrontAxleColor and RearAxleColor. The pulse handler reuses whichever
        /// brush is current for a detected wheel, so a detected wheel shows its axle's present
        /// highlight.
        /// </summary>
        System.Windows.Media.Brush frontAxleColor = new SolidColorBrush((System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString("#FF0D87C9"));
        System.Windows.Media.Brush rearAxleColor = new SolidColorBrush((System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString("#996D6E71"));


        #endregion
        /// <summary>
        /// Throws ArgumentNullException for a null model. The Elapsed handler is attached once
        /// here, so restarting the timer on each activation does not add further handlers.
        /// </summary>
        public RollingRoadIxladexCalculateViewModel(IRollingRoadIxladexModel model)
        {
            Trace.WriteLine($"{this.GetType().Name} Constructor");
            if (model == null)
            {
                throw new ArgumentNullException(nameof(model));
            }
            this.model = model;

            this.stringFinder = new IxladexRollingRoadResourceHelper();

            Description = StWpResources.Utils.Translate("WPIxladexCalculate");
            HomeButtonAction = EnumHomeButtonAction.Cancel;

            // With AutoReset false the timer fires once per Start, which gives each activation one
            // 45-second grace period.
            this.warningEnableTimer.Interval = 45000; //45 seconds
            this.warningEnableTimer.AutoReset = false;
            this.warningEnableTimer.Elapsed += new ElapsedEventHandler(warningEnableTimer_Elapsed);
            
            // Converts the System.Drawing colour to a WPF colour component by component, because
            // WPF brushes need System.Windows.Media.Color.
            System.Drawing.Color colourConfirm = System.Drawing.ColorTranslator.FromHtml("#EE1C24"); //red
            this.redWarningColor = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(colourConfirm.A, colourConfirm.R, colourConfirm.G, colourConfirm.B));
        }

        #region Activate/Deactivate Functions
        /// <summary>
        /// On activate, reset the displayed values, subscribe to the event aggregator and start the rolling road calculations.
        /// </summary>
        /// <param name="cancellationToken"></param>
        /// <returns>Task</returns>
        protected override Task OnActivateAsync(CancellationToken cancellationToken)
        {
            Trace.WriteLine($"{GetType().Name} OnActivate()");
            // Make sure bottom next button is disabled until all WFactors and LFactors are selected by user
            CanNext = false;

            // Resets the enable flags, texts and progress before comms start, so values from the
            // new run land on a clean display. The model's factor lists are not cleared here.
            ClearDisplayedValues();

            model.InitiateComms();
            // if M1N1 tach let model handle SetM1N1M2M3AxleFlags
            if (model.CurrentTachographIsM1N1 == false)
            {
                model.RequestChangeOfMeasuredAxle(EnumAxleSetting.Front);
            }
            // The page always starts on the front axle. For an M1N1 tachograph the model is not
            // asked to change axle, but the local setting and colours still follow the front axle.
            currentAxleSetting = EnumAxleSetting.Front;
            FrontAxleColor = new SolidColorBrush((System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString("#FF0D87C9")); //blue
            RearAxleColor = new SolidColorBrush((System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString("#996D6E71")); //grey
            WFactorColor = new SolidColorBrush((System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString("#FF0D87C9"));

            // ClearDisplayedValues has just hidden the low-speed options, so this passes false.
            // rearRollerDetected keeps whatever value a previous activation left.
            model.SetIxladexSpecificFactor(ShowLowSpeedOptions == Visibility.Visible);
            model.SetIxladexSpecificFactorFromSelectedAxle(rearRollerDetected);

            // Single-axle tyre text. The rear-roller handler and the low-speed check later replace
            // it with the dual-axle text.
            TyreSizeText = stringFinder.TyreSizeResources[model.TyreSize];
            // Subscribing before StartRollingRoadCalculations lets the handlers receive the
            // messages the calculations publish from the start.
            EA.Subscribe(this);

            model.StartRollingRoadCalculations();
            // Re-arms the grace period: warnings stay off for 45 seconds after each activation.
            speedAndTyreWarningsEnabled = false;
            warningEnableTimer.Start();

            return base.OnActivateAsync(cancellationToken);
        }

        /// <summary>
        /// Cleans up the model's test before the base class decides the cancel result.
        /// </summary>
        public override bool Cancel()
        {
            Trace.WriteLine($"{GetType().Name}Cancel()");
            CleanUpTest();
            return base.Cancel();
        }

        /// <summary>
        /// Same model cleanup as Cancel, so an error leaves the model in the same state as a
        /// cancel.
        /// </summary>
        public override bool OnError()
        {
            Trace.WriteLine($"{GetType().Name}OnError()");
            CleanUpTest();
            return base.OnError();
        }
        /// <summary>
        /// On deactivate, unsubscribe from the event aggregator.
        /// </summary>
        /// <param name="cancellationToken"></param>
        /// <returns>Task</returns>
        protected override Task OnDeactivateAsync(bool close, CancellationToken cancellationToken)
        {
            Trace.WriteLine($"{GetType().Name}OnDeactivate()");
            Trace.WriteLine("close = " + close);
            // After this, aggregator messages no longer reach the handlers, so the display stops
            // updating.
            EA.Unsubscribe(this);
            return base.OnDeactivateAsync(close, cancellationToken);
        }

        /// <summary>
        /// Stops the calculations when the wizard asks whether it can advance. Unlike CleanUpTest,
        /// this keeps the captured W and L factors in the model.
        /// </summary>
        public override bool CanWizardMoveForward()
        {
            model.EndRollingRoadCalculations();
            return base.CanWizardMoveForward();
        }
        #endregion

        #region Functions
        /// <summary>
        /// Ends calculations, sends the eject message with false, and clears the model's calculated
        /// values, in that order.
        /// </summary>
        private void CleanUpTest()
        {
            model.EndRollingRoadCalculations();
            model.SendEjectVehicleMessage(false);
            model.ClearCalculatedValues();
        }

        /// <summary>
        /// Restores the start state: only W1 and the front L button are enabled, and the rest
        /// unlock in sequence as values are stored. Wheel texts read "label = 0" until the first
        /// calculated-values message arrives.
        /// </summary>
        private void ClearDisplayedValues()
        {
            W1ButtonIsEnabled = true;
            W2ButtonIsEnabled = false;
            W3ButtonIsEnabled = false;
            W4ButtonIsEnabled = false;
            W5ButtonIsEnabled = false;
            W6ButtonIsEnabled = false;

            LFrontButtonIsEnabled = true;
            LRearButtonIsEnabled = false;
            RearAxleButtonIsEnabled = false;

            Show2ndAxle = System.Windows.Visibility.Hidden;
            ShowLowSpeedOptions = System.Windows.Visibility.Hidden;

            ShowErrorText = System.Windows.Visibility.Collapsed;
            LowSpeedVis = System.Windows.Visibility.Hidden;
            ShowEjectPanel = System.Windows.Visibility.Collapsed;


            SpeedText = string.Empty;
            FrontLeftWheelText = Resx.WPIxladexLFrontLeftAve + " = " + 0;
            FrontRightWheelText = Resx.WPIxladexLFrontRightAve + " = " + 0;
            RearLeftWheelText = Resx.WPIxladexLRearLeftAve + " = " + 0;
            RearRightWheelText = Resx.WPIxladexLRearRightAve + " = " + 0;
            WCurrentRunText = string.Format(Resx.PrintWFactor, 0);
            ErrorText = string.Empty;

            // Taken from the model rather than from a message, so it reflects the model's setting
            // at activation time.
            WheelPulsesPerTest = model.WheelPulsesPerTest;
            FrontLeftWheelProgress = 0;
            FrontRightWheelProgress = 0;
            RearLeftWheelProgress = 0;
            RearRightWheelProgress = 0;

            // Refreshes through the base class so that bindings not covered by the individual
            // notifications are re-read.
            ParentRefresh();
        }
        #endregion
        #region Events
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The names passed here must match the bound property names exactly; a mismatch silently
        /// stops the view from updating.
        /// </summary>
        private void NotifyPropertyChanged(String info)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }

        /// <summary>
        /// Only flips the flag. The next message handler that reads the flag starts showing
        /// warnings.
        /// </summary>
        void warningEnableTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            speedAndTyreWarningsEnabled = true;
        }

        #endregion
        #region Rolling Road Interface

        /// <summary>
        /// Builds a new list on every get from model.WFactors. Row numbers are 1-based while
        /// CurrentRun is compared with the 0-based index, so CurrentRun = 1 marks the row labelled
        /// 2. The W buttons raise a change for this name so the view re-reads it.
        /// </summary>
        public System.Collections.Generic.List<IWFactorRunListViewModel> WFactorRunList
        {
            get
            {
                var runResults = model.WFactors;
                var currentRun = model.CurrentRun;
                var genericList = new System.Collections.Generic.List<IWFactorRunListViewModel>();

                for (int i = 0; i < runResults.Count; i++)
                {
                    genericList.Add(new IxladexWFactorRunListViewModel(i + 1, runResults[i], (i == currentRun)));
                }

                return genericList;
            }
        }

        /// <summary>
        /// Entries follow storage order: front-left, front-right, then rear-left, rear-right once
        /// LRearButton has run. The same CurrentRun index marks one of them as current.
        /// </summary>
        public System.Collections.Generic.List<IIxladexLFactorRunListViewModel> LFactorRunList
        {
            get
            {
                var runResults = model.LFactors;
                var currentRun = model.CurrentRun;
                var genericList = new System.Collections.Generic.List<IIxladexLFactorRunListViewModel>();

                for (int i = 0; i < runResults.Count; i++)
                {
                    genericList.Add(new IxladexLFactorRunListViewModel(i + 1, runResults[i], (i == currentRun)));
                }

                return genericList;
            }
        }

        /// <summary>
        /// Fixed resource strings; these labels raise no change notifications.
        /// </summary>
        public string SixKmhModeText
        {
            get
            {
                return Resx.WPIxladexMeasureLowSpeed;
            }
        }

        public string SaveValuesText
        {
            get
            {

                return Resx.WPIxladexSaveValues;
            }
        }

        public string EjectText
        {
            get
            {
                return Resx.WPIxladexEjectVehicleFromRollers + "?";
            }
        }

        #endregion
        #region View Model Properties
        /// <summary>
        /// Set on activation, when 6 km/h mode is checked and by the rear-roller handler.
        /// </summary>
        public string TyreSizeText
        {
            get
            {
                return this.tyreSizeText;
            }
            private set
            {
                this.tyreSizeText = value;
                NotifyPropertyChanged("TyreSizeText");
            }
        }

        /// <summary>
        /// Looked up again on every get and never notified, so the view shows the weight as it was
        /// when first bound.
        /// </summary>
        public string VehicleWeightText
        {
            get
            {
                return this.stringFinder.VehicleWeightResources[model.VehicleWeight];
            }
        }

        public string SpeedText
        {
            get { return this.speedText; }
            set
            {
                this.speedText = value;
                NotifyPropertyChanged("SpeedText");
            }
        }

        /// <summary>
        /// The four wheel texts are "label = value" strings built by ClearDisplayedValues and by
        /// the calculated-values handler.
        /// </summary>
        public string FrontLeftWheelText
        {
            get { return this.frontLeftWheelText; }
            set
            {
                this.frontLeftWheelText = value;
                NotifyPropertyChanged("FrontLeftWheelText");
            }
        }

        public string FrontRightWheelText
        {
            get { return this.frontRightWheelText; }
            set
            {
                this.frontRightWheelText = value;
                NotifyPropertyChanged("FrontRightWheelText");
            }
        }

        public string RearLeftWheelText
        {
            get { return this.rearLeftWheelText; }
            set
            {
                this.rearLeftWheelText = value;
                NotifyPropertyChanged("RearLeftWheelText");
            }
        }

        public string RearRightWheelText
        {
            get { return this.rearRightWheelText; }
            set
            {
                this.rearRightWheelText = value;
                NotifyPropertyChanged("RearRightWheelText");
            }
        }

        public string WCurrentRunText
        {
            get { return this.wCurrentRunText; }
            set
            {
                this.wCurrentRunText = value;
                NotifyPropertyChanged("WCurrentRunText");
            }
        }

        public string ErrorText
        {
            get
            {
                return this.errorText;
            }
            set
            {
                this.errorText = value;
                NotifyPropertyChanged("ErrorText");
            }
        }

        public bool W1ButtonIsEnabled
        {
            get
            {
                return this.w1ButtonIsEnabled;
            }
            set
            {
                this.w1ButtonIsEnabled = value;
                NotifyPropertyChanged("W1ButtonIsEnabled");
            }
        }

        public bool W2ButtonIsEnabled
        {
            get
            {
                return this.w2ButtonIsEnabled;
            }
            set
            {
                this.w2ButtonIsEnabled = value;
                NotifyPropertyChanged("W2ButtonIsEnabled");
            }
        }
        public bool W3ButtonIsEnabled
        {
            get
            {
                return this.w3ButtonIsEnabled;
            }
            set
            {
                this.w3ButtonIsEnabled = value;
                NotifyPropertyChanged("W3ButtonIsEnabled");
            }
        }

        public bool W4ButtonIsEnabled
        {
            get
            {
                return this.w4ButtonIsEnabled;
            }
            set
            {
                this.w4ButtonIsEnabled = value;
                NotifyPropertyChanged("W4ButtonIsEnabled");
            }
        }

        public bool W5ButtonIsEnabled
        {
            get
            {
                return this.w5ButtonIsEnabled;
            }
            set
            {
                this.w5ButtonIsEnabled = value;
                NotifyPropertyChanged("W5ButtonIsEnabled");
            }
        }

        public bool W6ButtonIsEnabled
        {
            get
            {
                return this.w6ButtonIsEnabled;
            }
            set
            {
                this.w6ButtonIsEnabled = value;
                NotifyPropertyChanged("W6ButtonIsEnabled");
            }
        }

        public bool LFrontButtonIsEnabled
        {
            get
            {
                return this.lFrontButtonIsEnabled;
            }
            set
            {
                this.lFrontButtonIsEnabled = value;
                NotifyPropertyChanged("LFrontButtonIsEnabled");
            }
        }

        public bool LRearButtonIsEnabled
        {
            get
            {
                return this.lRearButtonIsEnabled;
            }
            set
            {
                this.lRearButtonIsEnabled = value;
                NotifyPropertyChanged("LRearButtonIsEnabled");
            }
        }

        public bool RearAxleButtonIsEnabled
        {
            get
            {
                return this.rearAxlebuttonIsEnabled;
            }
            set
            {
                this.rearAxlebuttonIsEnabled = value;
                NotifyPropertyChanged("RearAxleButtonIsEnabled");
            }
        }

        /// <summary>
        /// Set only by ClearDisplayedValues and RearAxleButton.
        /// </summary>
        public Visibility Show2ndAxle
        {
            get
            {
                return this.show2ndAxle;
            }
            set
            {
                this.show2ndAxle = value;
                NotifyPropertyChanged("Show2ndAxle");
            }
        }

        public Visibility ShowRearAxle
        {
            get
            {
                return this.showRearAxle;
            }
            set
            {
                this.showRearAxle = value;
                NotifyPropertyChanged("ShowRearAxle");
            }
        }

        public Visibility ShowLowSpeedOptions
        {
            get
            {
                return this.showLowSpeedOptions;
            }
            set
            {
                this.showLowSpeedOptions = value;
                NotifyPropertyChanged("ShowLowSpeedOptions");
            }
        }

        public Visibility ShowErrorText
        {
            get
            {
                return this.showErrorText;
            }
            set
            {
                this.showErrorText = value;
                NotifyPropertyChanged("ShowErrorText");
            }
        }

        /// <summary>
        /// The speed handler sets this to Visible at 3 km/h or above and Hidden below that.
        /// </summary>
        public Visibility LowSpeedVis
        {
            get
            {
                return this.lowSpeedVis;
            }
            set
            {
                this.lowSpeedVis = value;
                NotifyPropertyChanged("LowSpeedVis");
            }
        }

        public Visibility ShowEjectPanel
        {
            get
            {
                return this.showEjectPanel;
            }
            set
            {
                this.showEjectPanel = value;
                NotifyPropertyChanged("ShowEjectPanel");
            }
        }

        /// <summary>
        /// Percentage taken directly from the progress message.
        /// </summary>
        public int WFactorProgress
        {
            get { return this.wFactorProgress; }
            set
            {
                this.wFactorProgress = value;
                NotifyPropertyChanged("WFactorProgress");
            }
        }

        public uint WheelPulsesPerTest
        {
            get { return this.wheelPulsesPerTest; }
            set
            {
                this.wheelPulsesPerTest = value;
                NotifyPropertyChanged("WheelPulsesPerTest");
            }
        }

        public int FrontLeftWheelProgress
        {
            get { return this.frontLeftWheelProgress; }
            set
            {
                this.frontLeftWheelProgress = value;
                NotifyPropertyChanged("FrontLeftWheelProgress");
            }
        }

        public int FrontRightWheelProgress
        {
            get { return this.frontRightWheelProgress; }
            set
            {
                this.frontRightWheelProgress = value;
                NotifyPropertyChanged("FrontRightWheelProgress");
            }
        }

        public int RearLeftWheelProgress
        {
            get { return this.rearLeftWheelProgress; }
            set
            {
                this.rearLeftWheelProgress = value;
                NotifyPropertyChanged("RearLeftWheelProgress");
            }
        }

        public int RearRightWheelProgress
        {
            get { return this.rearRightWheelProgress; }
            set
            {
                this.rearRightWheelProgress = value;
                NotifyPropertyChanged("RearRightWheelProgress");
            }
        }

        /// <summary>
        /// Raises no notification for itself. It copies the brush into both front wheel brushes,
        /// which do notify, so the view sees the change through them.
        /// </summary>
        public Brush FrontAxleColor
        {
            get
            {
                return this.frontAxleColor;
            }
            set
            {
                this.frontAxleColor = value;
                LFrontLeftColor = value;
                LFrontRightColor = value;
            }
        }

        /// <summary>
        /// Same fan-out as FrontAxleColor, applied to the two rear wheel brushes.
        /// </summary>
        public Brush RearAxleColor
        {
            get
            {
                return this.rearAxleColor;
            }
            set
            {
                this.rearAxleColor = value;
                LRearLeftColor = value;
                LRearRightColor = value;
            }
        }

        public Brush LFrontLeftColor
        {
            get
            {
                return this.lFrontLeftColor;
            }
            set
            {
                this.lFrontLeftColor = value;
                NotifyPropertyChanged("LFrontLeftColor");
            }
        }

        public Brush LRearLeftColor
        {
            get
            {
                return this.lRearLeftColor;
            }
            set
            {
                this.lRearLeftColor = value;
                NotifyPropertyChanged("LRearLeftColor");
            }
        }

        public Brush LFrontRightColor
        {
            get
            {
                return this.lFrontRightColor;
            }
            set
            {
                this.lFrontRightColor = value;
                NotifyPropertyChanged("LFrontRightColor");
            }
        }

        public Brush LRearRightColor
        {
            get
            {
                return this.lRearRightColor;
            }
            set
            {
                this.lRearRightColor = value;
                NotifyPropertyChanged("LRearRightColor");
            }
        }

        /// <summary>
        /// Blue while tachograph pulses are detected and red otherwise, as set by the pulse
        /// handler.
        /// </summary>
        public Brush WFactorColor
        {
            get
            {
                return this.wFactorColor;
            }
            set
            {
                this.wFactorColor = value;
                NotifyPropertyChanged("WFactorColor");
            }
        }
        #endregion
        #region View Model Button Actions
        /// <summary>
        /// The first press appends the left and then the right front value at indices 0 and 1, and
        /// later presses overwrite them in place. With two L factors now stored, Next can be
        /// enabled once 3 or 6 W runs exist.
        /// </summary>
        public void LFrontButton()
        {
            if (model.LFactors.Count == 0)
            {
                model.LFactors.Add(currentLeftFrontLFactor);
                model.LFactors.Add(currentRightFrontLFactor);
            }
            else
            {
                model.LFactors[0] = currentLeftFrontLFactor;
                model.LFactors[1] = currentRightFrontLFactor;
            }

            NotifyPropertyChanged("LFactorRunList");
            LRearButtonIsEnabled = true;
            CanNext = AllowCanNextButton();
            ParentRefresh();
        }

        /// <summary>
        /// Appends at indices 2 and 3 only when exactly the two front values exist, and then marks
        /// the rear axle as measured in the model. Otherwise it overwrites indices 2 and 3. This
        /// relies on LFrontButton having run first, which is what enables this button.
        /// </summary>
        public void LRearButton()
        {
            if (model.LFactors.Count == 2)
            {
                model.LFactors.Add(currentLeftRearLFactor);
                model.LFactors.Add(currentRightRearLFactor);
                model.RearAxleMeasured = true;
            }
            else
            {
                model.LFactors[2] = currentLeftRearLFactor;
                model.LFactors[3] = currentRightRearLFactor;
            }

            NotifyPropertyChanged("LFactorRunList");

            CanNext = AllowCanNextButton();

            ParentRefresh();
        }


        /// <summary>
        /// Each W button appends when the list length equals its own 0-based index and otherwise
        /// overwrites that index, so the list grows by one run per button. W1, W2 and W5 skip the
        /// CanNext update because appending from them gives counts 1, 2 or 5, and none of those
        /// enables Next.
        /// </summary>
        public void W1Button()
        {
            if (model.WFactors.Count == 0)
            {
                model.WFactors.Add(currentWFactor);
                W2ButtonIsEnabled = true;
            }
            else
            {
                model.WFactors[0] = currentWFactor;
            }
            NotifyPropertyChanged("WFactorRunList");
            CheckForWFactorDifferenceError();
        }
        public void W2Button()
        {
            if (model.WFactors.Count == 1)
            {
                model.WFactors.Add(currentWFactor);
                W3ButtonIsEnabled = true;
            }
            else
            {
                model.WFactors[1] = currentWFactor;
            }

            NotifyPropertyChanged("WFactorRunList");
            CheckForWFactorDifferenceError();
        }
        /// <summary>
        /// Appending run 3 completes the first set. AllowCanNextButton then returns true if the
        /// front L factors are already stored.
        /// </summary>
        public void W3Button()
        {
            if (model.WFactors.Count == 2)
            {
                model.WFactors.Add(currentWFactor);
                W4ButtonIsEnabled = true;
            }
            else
            {
                model.WFactors[2] = currentWFactor;
            }

            NotifyPropertyChanged("WFactorRunList");
            CanNext = AllowCanNextButton();
            CheckForWFactorDifferenceError();
            ParentRefresh();
        }
        /// <summary>
        /// Appending run 4 makes the count 4, so Next turns off again until run 6 is stored.
        /// </summary>
        public void W4Button()
        {
            if (model.WFactors.Count == 3)
            {
                model.WFactors.Add(currentWFactor);
                W5ButtonIsEnabled = true;
            }
            else
            {
                model.WFactors[3] = currentWFactor;
            }

            NotifyPropertyChanged("WFactorRunList");
            CanNext = AllowCanNextButton();
            CheckForWFactorDifferenceError();
            ParentRefresh();
        }
        public void W5Button()
        {
            if (model.WFactors.Count == 4)
            {
                model.WFactors.Add(currentWFactor);
                W6ButtonIsEnabled = true;
            }
            else
            {
                model.WFactors[4] = currentWFactor;
            }

            NotifyPropertyChanged("WFactorRunList");
            CheckForWFactorDifferenceError();
        }
        /// <summary>
        /// Last run, so there is no further button to enable. A count of 6 re-enables Next when the
        /// L factors are present.
        /// </summary>
        public void W6Button()
        {
            if (model.WFactors.Count == 5)
            {
                model.WFactors.Add(currentWFactor);
            }
            else
            {
                model.WFactors[5] = currentWFactor;
            }

            NotifyPropertyChanged("WFactorRunList");
            CanNext = AllowCanNextButton();
            CheckForWFactorDifferenceError();
            ParentRefresh();
        }


        /// <summary>
        /// With more than three runs, runs 1 to 3 and runs 4 onward are checked as separate sets;
        /// otherwise all runs are checked together. Each caller has just stored a run, so Min and
        /// Max never see an empty list. Only the first failing set writes the error, and closing it
        /// is left to ToggleErrorPanel.
        /// </summary>
        private void CheckForWFactorDifferenceError()
        {
            if (model.WFactors.Count > 3)
            {
                System.Collections.Generic.List<ushort> firstSubList = model.WFactors.GetRange(0, 3);
                System.Collections.Generic.List<ushort> secondSubList = model.WFactors.GetRange(3, model.WFactors.Count - 3);
                // The ushort values are widened to decimal so that multiplying by 1.0025 is exact.
                // For example, a minimum of 10000 gives a limit of 10025, so a maximum of 10026
                // raises the 0.25% error and 10025 does not.
                Decimal firstMin = firstSubList.Min();
                Decimal firstMax = firstSubList.Max();
                Decimal secondMin = secondSubList.Min();
                Decimal secondMax = secondSubList.Max();
                
                if (firstMax > firstMin * 1.0025m)
                {
                    ErrorText = Resx.WPIxladexWDifferenceMoreThan + " 0.25%";
                    ShowErrorText = System.Windows.Visibility.Visible;
                }
                else if (secondMax > secondMin * 1.0025m)
                {
                    ErrorText = Resx.WPIxladexWDifferenceMoreThan + " 0.25%";
                    ShowErrorText = System.Windows.Visibility.Visible;
                }
            }
            else
            {
                Decimal min = model.WFactors.Min();
                Decimal max = model.WFactors.Max();

                if (max > min * 1.0025m)
                {
                    ErrorText = Resx.WPIxladexWDifferenceMoreThan + " 0.25%";
                    ShowErrorText = System.Windows.Visibility.Visible;
                }
            }
        }
        /// <summary>
        /// Toggles the axle, using Show2ndAxle as the current state. In 6 km/h mode the model is
        /// not asked to switch axle and only the local setting and colours change.
        /// currentAxleSetting decides where later calculated-values and progress messages are
        /// written.
        /// </summary>
        public void RearAxleButton()
        {
            if (Show2ndAxle == System.Windows.Visibility.Visible)
            {
                Show2ndAxle = System.Windows.Visibility.Hidden;

                if(ShowLowSpeedOptions != System.Windows.Visibility.Visible)
                {
                    model.RequestChangeOfMeasuredAxle(EnumAxleSetting.Front);
                }
                currentAxleSetting = EnumAxleSetting.Front;
                FrontAxleColor = new SolidColorBrush((System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString("#FF0D87C9")); //blue
                RearAxleColor = new SolidColorBrush((System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString("#996D6E71")); //grey

            }
            else
            {
                Show2ndAxle = System.Windows.Visibility.Visible;

                if (ShowLowSpeedOptions != System.Windows.Visibility.Visible)
                {
                    model.RequestChangeOfMeasuredAxle(EnumAxleSetting.Rear);
                }
                currentAxleSetting = EnumAxleSetting.Rear;
                FrontAxleColor = new SolidColorBrush((System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString("#996D6E71")); //grey;
                RearAxleColor = new SolidColorBrush((System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString("#FF0D87C9")); //blue

            }

            CanNext = AllowCanNextButton();
            ParentRefresh();
        }

        /// <summary>
        /// ShowLowSpeedOptions is set first so that SetIxladexSpecificFactor receives true. The
        /// axle factor is passed false whether or not a rear roller was detected. The rear axle
        /// button stays disabled for an M1N1 tachograph.
        /// </summary>
        public void SixKmhModeChecked()
        {
            ShowLowSpeedOptions = System.Windows.Visibility.Visible;
            ShowRearAxle = System.Windows.Visibility.Visible;
            TyreSizeText = StWpResources.Utils.Translate("WPIxladexDualAxle");
            if (model.CurrentTachographIsM1N1 == false)
            {
                RearAxleButtonIsEnabled = true;
            }
            model.LowSpeedMode = true;
            model.SetIxladexSpecificFactor(ShowLowSpeedOptions == Visibility.Visible);
            model.SetIxladexSpecificFactorFromSelectedAxle(false);
        }
        /// <summary>
        /// Reverses the checked state and restores the axle factor from the last rear-roller
        /// detection. TyreSizeText keeps the dual-axle text until the rear-roller handler or the
        /// next activation sets it.
        /// </summary>
        public void SixKmhModeUnChecked()
        {
            ShowLowSpeedOptions = System.Windows.Visibility.Hidden;
            ShowRearAxle = System.Windows.Visibility.Hidden;
            RearAxleButtonIsEnabled = false;
            model.LowSpeedMode = false;
            model.SetIxladexSpecificFactor(ShowLowSpeedOptions == Visibility.Visible);
            model.SetIxladexSpecificFactorFromSelectedAxle(rearRollerDetected);
        }

        /// <summary>
        /// The eject message is sent only when the model reports that the rollers are not turning.
        /// Otherwise the stop-first text is shown through ToggleErrorPanel, which hides the panel
        /// instead if it was already visible.
        /// </summary>
        public void EjectVehicle()
        {
            if (model.FastCheckForRollersTurning(true) == false)
            {
                model.SendEjectVehicleMessage(true);
            }
            else
            {
                ErrorText = StWpResources.Utils.Translate("WPIxladexPleaseStopBeforeEject");
                ToggleErrorPanel();
            }
        }
        /// <summary>
        /// Reads the backing field, then sets the property so the change is notified.
        /// </summary>
        public void ToggleErrorPanel()
        {
            if(showErrorText == Visibility.Visible)
            {
                ShowErrorText = System.Windows.Visibility.Collapsed;
            }
            else
            {
                ShowErrorText = Visibility.Visible;
            }
        }

        public void DoNotEjectVehicleFromRollers()
        {
            ShowEjectPanel = System.Windows.Visibility.Collapsed;
        }

        /// <summary>
        /// Sends the eject message without the roller-turning check that EjectVehicle makes.
        /// </summary>
        public void EjectVehicleFromRollers()
        {
            model.SendEjectVehicleMessage(true);
            ShowEjectPanel = System.Windows.Visibility.Collapsed;
        }


        /// <summary>
        /// Next needs exactly 3 or 6 W runs plus at least the two front L factors. For example, W1
        /// to W3 plus a front L press gives true; pressing W4 makes the count 4 and gives false
        /// until W6 is stored.
        /// </summary>
        private bool AllowCanNextButton()
        {
            bool canNext = false;

            if ((model.WFactors.Count == 3) || (model.WFactors.Count == 6))
            {
                if (model.LFactors.Count >= 2)
                {
                    canNext = true;
                }
            }

            return canNext;
        }

        #endregion
        #region Handles

        public Task HandleAsync(IRollingRoadIxladexCalculatedValuesMessage message, CancellationToken cancellationToken)
        {
            // Used only for the tyre-size check; the per-wheel fields below are set separately.
            ushort currentLFactor = 0;

            Trace.WriteLine("Handling IxladexCalculatedValuesMessage");

            // The unstable-speed warning is shown only for messages that carry a calculated W
            // factor, and only after the 45-second grace period.
            if (message.WCalculated == true)
            {
                if ((message.SpeedStable == false) && (speedAndTyreWarningsEnabled == true))
                {
                    ErrorText = Resx.WPIxladexStabiliseTheSpeedMessage;
                    ShowErrorText = System.Windows.Visibility.Visible;
                }
            }

            // Averaging and the tyre-size check are skipped while either wheel reports zero.
            if ((message.LFactorLeft != 0) && (message.LFactorRight != 0))
            {
                // The ushort operands add as int, so the sum cannot wrap before halving. Left 1001
                // and right 1004 give 2005, and integer division gives 1002.
                currentLFactor = (ushort)((message.LFactorLeft + message.LFactorRight) / 2);
                // Both branches apply the axle correction only when a rear roller is present,
                // passing true for the rear axle and false for the front.
                if (currentAxleSetting == EnumAxleSetting.Front)
                {
                    if (rearRollerDetected == true)
                    {
                        currentLFactor = model.CorrectLFactorForSpecifiedAxle(false, currentLFactor);
                    } 
                }
                else
                {
                    if (rearRollerDetected == true)
                    {                      
                        currentLFactor = model.CorrectLFactorForSpecifiedAxle(true, currentLFactor);
                    } 
                }                

                if (model.CheckTyreSizeWithinSelectedLimits(currentLFactor) == false)
                {
                    if (speedAndTyreWarningsEnabled == true)
                    {
                        ErrorText = Resx.WPIxladexVerifyWheelSizeMessage;
                        ShowErrorText = System.Windows.Visibility.Visible;
                    }
                }
            }
            // Per-wheel values are stored and displayed even when one of them is zero, unlike the
            // averaged check above.
            if (currentAxleSetting == EnumAxleSetting.Front)
            {
                if (rearRollerDetected == true)
                {
                    currentLeftFrontLFactor = model.CorrectLFactorForSpecifiedAxle(false, message.LFactorLeft);
                    FrontLeftWheelText = Resx.WPIxladexLFrontLeftAve + " = " + currentLeftFrontLFactor.ToString();
                    currentRightFrontLFactor = model.CorrectLFactorForSpecifiedAxle(false, message.LFactorRight);
                    FrontRightWheelText = Resx.WPIxladexLFrontRightAve + " = " + currentRightFrontLFactor.ToString();
                }
                else
                {
                    currentLeftFrontLFactor = message.LFactorLeft;
                    FrontLeftWheelText = Resx.WPIxladexLFrontLeftAve + " = " + message.LFactorLeft.ToString();
                    currentRightFrontLFactor = message.LFactorRight;
                    FrontRightWheelText = Resx.WPIxladexLFrontRightAve + " = " + message.LFactorRight.ToString();
                }
            }
            else if (currentAxleSetting == EnumAxleSetting.Rear)
            {
                if (rearRollerDetected == true)
                {
                    currentLeftRearLFactor = model.CorrectLFactorForSpecifiedAxle(true, message.LFactorLeft);
                    RearLeftWheelText = Resx.WPIxladexLRearLeftAve + " = " + currentLeftRearLFactor.ToString();
                    currentRightRearLFactor = model.CorrectLFactorForSpecifiedAxle(true, message.LFactorRight);
                    RearRightWheelText = Resx.WPIxladexLRearRightAve + " = " + currentRightRearLFactor.ToString();
                }
                else
                {
                    currentLeftRearLFactor = message.LFactorLeft;
                    RearLeftWheelText = Resx.WPIxladexLRearLeftAve + " = " + message.LFactorLeft.ToString();
                    currentRightRearLFactor = message.LFactorRight;
                    RearRightWheelText = Resx.WPIxladexLRearRightAve + " = " + message.LFactorRight.ToString();
                }
            }
            // Stored on every message, including ones with WCalculated false, so a W button
            // records the most recent value either way.
            currentWFactor = message.WFactor;
            WCurrentRunText = string.Format(Resx.PrintWFactor, message.WFactor.ToString());
            return Task.CompletedTask;
        }

        public Task HandleAsync(IRollingRoadSpeedMessage message, CancellationToken cancellationToken)
        {
            Trace.WriteLine("Handling RollingRoadSpeedMessage");
            // message.Speed arrives in tenths: a value of 62 becomes 6.2 km/h, and 162 becomes
            // 16.2.
            double speedToDisplay = message.Speed / 10d;
            Trace.WriteLine("Speed = " + speedToDisplay);
            if (speedToDisplay >= 3)
            {
                LowSpeedVis = System.Windows.Visibility.Visible;
            }
            else
            {
                LowSpeedVis = System.Windows.Visibility.Hidden;
            }
            // In 6 km/h mode, the first message above 15 km/h starts the stopwatch and later ones
            // check its elapsed seconds against 30. Any message at or below 15 resets it. After
            // the warning, Reset stops and zeroes the stopwatch, so the next fast message starts a
            // new period.
            if (showLowSpeedOptions == System.Windows.Visibility.Visible)
            {
                if (speedToDisplay > 15)
                {
                    if (lowSpeedExceededTimer.IsRunning == false)
                    {
                        lowSpeedExceededTimer.Start();
                    }
                    else
                    {
                        if (lowSpeedExceededTimer.Elapsed.Seconds >= 30)
                        {
                            ErrorText = Resx.WPIxladexLowSpeedActiveWarningMessage;
                            ShowErrorText = System.Windows.Visibility.Visible;
                            lowSpeedExceededTimer.Reset();
                        }
                    }
                }
                else
                {
                    if (lowSpeedExceededTimer.IsRunning == true)
                    {
                        lowSpeedExceededTimer.Reset();
                    }
                }
            }

            // N1 formats with one decimal place using the current culture, for example 6.2.
            SpeedText = string.Format(Resx.SpeedEqualsKmPerH, speedToDisplay.ToString("N1"));
            return Task.CompletedTask;
        }

        public Task HandleAsync(IRollingRoadIxladexProgressUpdateMessage message, CancellationToken cancellationToken)
        {
            // Pulse counts go only to the selected axle's progress values, so the other axle keeps
            // its last counts.
            if (currentAxleSetting == EnumAxleSetting.Front)
            {
                FrontLeftWheelProgress = message.LeftWheelPulses;
                FrontRightWheelProgress = message.RightWheelPulses;
            }
            else
            {
                if (currentAxleSetting == EnumAxleSetting.Rear)
                {
                    RearLeftWheelProgress = message.LeftWheelPulses;
                    RearRightWheelProgress = message.RightWheelPulses;
                }
            }            

            Trace.WriteLine("Setting W Factor progress bar to " + message.PercentComplete + "%");
            WFactorProgress = message.PercentComplete;

            return Task.CompletedTask;
        }


        public Task HandleAsync(IRollingRoadIxladexRearRollerDetectMessage message, CancellationToken cancellationToken)
        {
            Trace.WriteLine("Handling RollingRoadIxladexRearRollerDetectMessage");
            // If in 6km/hr mode don't need to do anything
            if (ShowLowSpeedOptions != System.Windows.Visibility.Visible)
            {
                // The rear axle button follows rear-roller detection only outside 6 km/h mode and
                // never for an M1N1 tachograph.
                if (model.CurrentTachographIsM1N1 == false)
                {
                    RearAxleButtonIsEnabled = message.RearRollerDetected;
                }
            }

            // Stored after the button update but before the factor and tyre-text logic below,
            // which depend on it.
            rearRollerDetected = message.RearRollerDetected;
            if (ShowLowSpeedOptions != Visibility.Visible)
            {
                model.SetIxladexSpecificFactorFromSelectedAxle(rearRollerDetected);
            }

            // A detected rear roller or 6 km/h mode means two axles, so the dual-axle text
            // replaces the tyre size.
            if ((rearRollerDetected == true) || (ShowLowSpeedOptions == Visibility.Visible))
            {
                TyreSizeText = StWpResources.Utils.Translate("WPIxladexDualAxle");
            }
            else
            {
                TyreSizeText = stringFinder.TyreSizeResources[model.TyreSize];
            }

            // Only show the rear axle icon if low speed is enabled and M1/N1, or rear roller is detected
            if (rearAxlebuttonIsEnabled)
            {
                ShowRearAxle = System.Windows.Visibility.Visible;
            }
            else
            {
                if (ShowLowSpeedOptions != Visibility.Visible)
                {
                    ShowRearAxle = System.Windows.Visibility.Hidden;
                }
            }

            return Task.CompletedTask;
        }

        public Task HandleAsync(IRollingRoadIxladexPulseStreamDetectMessage message, CancellationToken cancellationToken)
        {
            Trace.WriteLine("Handling RollingRoadIxladexPulseStreamDetectMessage");

            // With a rear roller present, the selected axle's two wheels are coloured. Without
            // one, only the front wheels change, whichever axle is selected. A detected wheel
            // takes its axle's current brush and a missing one takes red.
            if (rearRollerDetected == true)
            {
                if (currentAxleSetting == EnumAxleSetting.Front)
                {
                    if (message.LeftWheelDetected == true)
                    {
                        LFrontLeftColor = frontAxleColor;
                    }
                    else
                    {
                        LFrontLeftColor = redWarningColor;
                    }

                    if (message.RightWheelDetected == true)
                    {
                        LFrontRightColor = frontAxleColor;
                    }
                    else
                    {
                        LFrontRightColor = redWarningColor;
                    }
                }
                else
                {
                    if (message.LeftWheelDetected == true)
                    {
                        LRearLeftColor = rearAxleColor;
                    }
                    else
                    {
                        LRearLeftColor = redWarningColor;
                    }

                    if (message.RightWheelDetected == true)
                    {
                        LRearRightColor = rearAxleColor;
                    }
                    else
                    {
                        LRearRightColor = redWarningColor;
                    }
                }
            }
            else
            {
                if (message.LeftWheelDetected == true)
                {
                    LFrontLeftColor = frontAxleColor;
                }
                else
                {
                    LFrontLeftColor = redWarningColor;
                }

                if (message.RightWheelDetected == true)
                {
                    LFrontRightColor = frontAxleColor;
                }
                else
                {
                    LFrontRightColor = redWarningColor;
                }
            }

            if (message.TachographPulsesDetected == true)
            {
                // Same blue as set on activation. A new brush is created on each message that
                // reports tachograph pulses.
                WFactorColor = new SolidColorBrush((System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString("#FF0D87C9")); 
            }
            else
            {
                WFactorColor = redWarningColor;
            }

            // Refreshes through the base class after the brush changes.
            ParentRefresh();
            return Task.CompletedTask;
        }

        #endregion

    }
}
