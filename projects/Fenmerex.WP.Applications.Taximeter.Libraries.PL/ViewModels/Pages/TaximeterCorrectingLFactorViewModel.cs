/*
 * Runs the wizard page that measures the L factor on a rolling road and then corrects it. The
 * constructor shows the track L factor, subscribes to the event aggregator and starts the model's
 * speed and L-factor thread. StartLCalculation then moves the model on to measuring. Speed
 * messages refresh the displayed speed. The L-factor-calculated message either computes a
 * correction factor automatically or shows buttons for a manual choice, which is typed in through
 * a keyboard sub-wizard. Every path that sets a correction factor ends in
 * DisplayCorrectionResults, which applies the factor in the model and shows the corrected L
 * factor. SetTariffs then enables Next and asks the wizard to advance.
 */
#region << System >>

using System;
using System.Threading;
using System.Threading.Tasks;
using System.ComponentModel;
using System.Windows;

#endregion

#region << 3rd Party >>

using Caliburn.Micro;

#endregion

#region << SYLELIA >>

using Fenmerex.WP.Applications.Taximeter.BL.Interfaces.Models;
using Fenmerex.WP.Applications.Taximeter.BL.Interfaces.Models.Enums;
using Fenmerex.WP.Applications.Taximeter.BL.Interfaces.Models.Messages;
using Fenmerex.WP.Applications.Taximeter.Libraries.PL.Interfaces.ViewModel;
using Fenmerex.WP.Applications.Taximeter.Libraries.PL.Messages;

using Fenmerex.WP.Common.Controls.KeyboardControl.BL.Models;
using Fenmerex.WP.Common.Controls.KeyboardControl.PL.ViewModels;

using Fenmerex.WP.Common.Controls.ControlsXCut.KeyBoardControl.Enums;

using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;

using Fenmerex.WP.Frameworks.WizardFramework.Contracts.Messages;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.UI.ViewContexts.Enums;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.ViewModels.Pages.Generic;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.Messages;

using Fenmerex.WP.Resources.Properties;

using Fenmerex.WP.Common.XCut;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Common.XCut.SyleliaExceptions;

using Fenmerex.WP.Common.Utils;
#endregion

namespace Fenmerex.WP.Applications.Taximeter.Libraries.PL.ViewModels.Pages
{
    public sealed class TaximeterCorrectingLFactorViewModel : PageViewModel, ITaximeterCorrectingLFactorViewModel, IHandle<IRollingRoadSpeedMessage>, IHandle<IRollingRoadLFactorCalculatedMessage>
    {
        private ITaximeterModel _model;
        private string lFactorTrackText;
        private string driveAtMessage;
        private string speed;
        private string lFactorRollerText;
        private string correctionFactorText;
        private string correctedLFactorText;
        /// <summary>
        /// Starts true and is cleared by StartLCalculation. Nothing in this class sets it back, so
        /// the start button works once per page instance.
        /// </summary>
        private bool startButtonEnable = true;
        /// <summary>
        /// Stays hidden until DisplayCorrectionResults has shown a corrected L factor.
        /// </summary>
        private Visibility tariffsMessageVisibility = Visibility.Hidden;
        /// <summary>
        /// Becomes visible only when the roller L factor arrives and automatic correction is off.
        /// Either manual choice hides it again.
        /// </summary>
        private Visibility manualCorrectionFactorButtonsVisibility = Visibility.Hidden;

        #region << Constructor >>

        public TaximeterCorrectingLFactorViewModel(ITaximeterModel model) 
        {
            _model = model;
            LFactorTrackText = String.Format("{0}: {1}", WPResources.LFactorTrack, _model.LFactorTrack.ToString());
            // The 40 fills the placeholder of the PleaseDriveHoldSpeed format resource.
            DriveAtMessage = String.Format(WPResources.PleaseDriveHoldSpeed, 40);
            HomeButtonAction = EnumHomeButtonAction.WizardHomeButton;
            Description = WPResources.Taximeter;
            this.CanPrevious = true;
            // Next stays disabled until SetTariffs enables it.
            this.CanNext = false;
            this.CanFinish = true;
            this.CanHelp = false; 
            // Caliburn.Micro delivers messages only to subscribed handlers. Subscribing here,
            // before the model thread starts, lets both HandleAsync overloads receive the
            // rolling-road messages.
            EA.Subscribe(this);

            _model.StartSpeedAndLFactorThread();
        }       

        #endregion

        #region << Properties >>
       
        public string LFactorTrackText
        {
            get { return this.lFactorTrackText; }
            set
            {
                this.lFactorTrackText = value;
                this.NotifyOfPropertyChange(() => LFactorTrackText);
            }
        }

        public string DriveAtMessage
        {
            get { return this.driveAtMessage; }
            set 
            { 
                this.driveAtMessage = value; 
                this.NotifyOfPropertyChange(() => DriveAtMessage); 
            }
        }

        public string Speed
        {
            get { return this.speed; }
            set 
            { 
                this.speed = value;
                this.NotifyOfPropertyChange(() => Speed); 
            }
        }

        public string LFactorRollerText
        {
            get { return this.lFactorRollerText; }
            set
            {
                this.lFactorRollerText = value;
                this.NotifyOfPropertyChange(() => LFactorRollerText);
            }
        }

        public string CorrectionFactorText
        {
            get { return this.correctionFactorText; }
            set 
            { 
                this.correctionFactorText = value;
                this.NotifyOfPropertyChange(() => CorrectionFactorText);
            }
        }

        public string CorrectedLFactorText
        {
            get { return this.correctedLFactorText; }
            set
            {
                this.correctedLFactorText = value;
                this.NotifyOfPropertyChange(() => CorrectedLFactorText);
            }
        }

        public bool StartButtonEnable
        {
            get { return this.startButtonEnable; }
            set 
            { 
                this.startButtonEnable = value; 
                this.NotifyOfPropertyChange(() => StartButtonEnable); 
            }
        }

        public Visibility TariffsMessageVisibility
        {
            get { return this.tariffsMessageVisibility; }
            set 
            { 
                this.tariffsMessageVisibility = value; 
                this.NotifyOfPropertyChange(() => TariffsMessageVisibility); 
            }
        }

        public Visibility ManualCorrectionFactorButtonsVisibility
        {
            get { return this.manualCorrectionFactorButtonsVisibility; }
            set 
            { 
                this.manualCorrectionFactorButtonsVisibility = value; 
                this.NotifyOfPropertyChange(() => ManualCorrectionFactorButtonsVisibility); 
            }
        }

        #endregion

        #region << Methods >>

        #region << Public Methods >>

        /// <summary>
        /// Advances both the model's taximeter state and its thread state by one step. It then
        /// disables the start button so the step cannot be repeated from this page.
        /// </summary>
        public void StartLCalculation()
        {
            _model.CurrentTaximeterState += 1;
            _model.IncrementThreadState();     
            StartButtonEnable = false;
        }

        public void SetTariffs()
        {
            CanNext = true;
            EA.Publish(new AutoAdvanceWizardMessage());
        }

        /// <summary>
        /// Opens a full keyboard for a decimal of 3 to 4 characters, limited to -5 to 5.
        /// KvmEnterPressed receives the typed text and restores the Description changed here.
        /// </summary>
        public void ManualCorrectionFactorSelected()
        {
            Description = WPResources.WPEnterCorrectionFactor;
            var parameter = new ParameterEx() { PageTitle = WPResources.WPEnterCorrectionFactor, ParamIdentifier = WPResources.CorrectionFactor, ParamContent = string.Empty,
                                                DataType = KeyboardDataType.Decimal, MinParamValue = -5, MaxParamValue = 5, MinParamLength = 3, MaxParamLength = 4, 
                                                EnterPressed = KvmEnterPressed, KeyboardType = KeyboardInputType.FullKeyboard };
            EA.Publish(new InvokeKeyboardSubWizardMessage(parameter));
        }

        /// <summary>
        /// Uses a factor of 0 but still goes through DisplayCorrectionResults. The corrected L
        /// factor and the tariffs message therefore appear just as they do for a typed value.
        /// </summary>
        public void NoManualCorrectionFactorSelected()
        {
            _model.LFactorCorrectionFactor = 0;
            DisplayCorrectionResults();
            ManualCorrectionFactorButtonsVisibility = Visibility.Hidden;            
        }      

        #endregion

        #region << Private Methods >>

        private void KvmEnterPressed(string outputContent)
        {
            Description = WPResources.Taximeter;
            // Double.Parse reads the text with the current culture and throws on text it cannot
            // parse. The -5 to 5 limits come from the keyboard parameter and are not checked again
            // here.
            _model.LFactorCorrectionFactor = Double.Parse(outputContent);
            DisplayCorrectionResults();
            ManualCorrectionFactorButtonsVisibility = Visibility.Hidden;
        }

        /// <summary>
        /// The order matters: CorrectedLFactor is read only after ApplyCorrectionFactor, so the
        /// shown value includes the factor. The factor text uses Math.Round to one decimal, which
        /// rounds midpoints to even by default. For example, 2.25 shows as 2.2% and 2.36 as 2.4%.
        /// </summary>
        private void DisplayCorrectionResults()
        {
            CorrectionFactorText = String.Format(WPResources.CorrectionFactorEquals, Math.Round(_model.LFactorCorrectionFactor, 1)) + "%";
            _model.ApplyCorrectionFactor();
            CorrectedLFactorText = WPResources.FinalLFactor + " = " + _model.CorrectedLFactor;
            TariffsMessageVisibility = Visibility.Visible;
        }

        /// <summary>
        /// Shows the raw speed value as text. The work is synchronous, so an already completed task
        /// is returned.
        /// </summary>
        public Task HandleAsync(IRollingRoadSpeedMessage message, CancellationToken cancellationToken)
        {
            Speed = message.Speed.ToString();
            return Task.CompletedTask;
        }

        /// <summary>
        /// The roller L factor is read from the model, not from the message. The model's
        /// auto-correction setting picks between computing the factor now and waiting for the
        /// user's manual choice.
        /// </summary>
        public Task HandleAsync(IRollingRoadLFactorCalculatedMessage message, CancellationToken cancellationToken)
        {
            // The Mm unit resource is appended directly after the number, with no separator.
            LFactorRollerText = WPResources.LFactorRoller + ": " + _model.LFactorRoller.ToString() + WPResources.Mm;

            if (_model.GetAutoCorrectionFactorSetting)
            {
                _model.CalculateCorrectionFactor();
                DisplayCorrectionResults();
            }
            else
            {
                // In the manual branch CorrectionFactorText holds a prompt, and it is replaced
                // once a factor is chosen.
                CorrectionFactorText = WPResources.ApplyCorrectionFactor;
                ManualCorrectionFactorButtonsVisibility = Visibility.Visible;
            }

            return Task.CompletedTask;
        }

        #endregion

        #endregion
    }
}
