/*
 * Runs the wizard page where the user types the track L factor on a numeric pad. The constructor
 * sets up a parameter of exactly 4 integer digits, limited to 1000 to 5000, and builds the pad
 * from it. Pad button events come back into one handler. Delete removes a character, Enter stores
 * the parsed value in the model's LFactorTrack and advances the wizard, and Escape finishes the
 * wizard. Before the view finishes loading, the EULA and calibration checks run, and either one
 * can throw instead.
 */
#region << Using >>

using System;
using System.Windows;
using System.Globalization;

using Fenmerex.WP.Common.Controls.KeyboardControl.BL.Interfaces;
using Fenmerex.WP.Common.Controls.KeyboardControl.PL.ViewModels;

using Fenmerex.WP.Applications.Taximeter.BL.Interfaces.Models;
using Fenmerex.WP.Applications.Taximeter.Libraries.PL.Interfaces.ViewModel;

using Fenmerex.WP.Common.Controls.KeyboardControl.BL.Models;

using Fenmerex.WP.Common.Controls.ControlsXCut.KeyBoardControl.Enums;


using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;

using Fenmerex.WP.Frameworks.WizardFramework.Contracts.Messages;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.UI.ViewContexts.Enums;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.ViewModels.Pages.Generic;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.Messages;

using Fenmerex.WP.Resources.Properties;

using Fenmerex.WP.Common.Utils;
using Fenmerex.WP.Common.XCut;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Common.XCut.SyleliaExceptions;
#endregion

namespace Fenmerex.WP.Applications.Taximeter.Libraries.PL.ViewModels.Pages
{
    public sealed class TaximeterEnterLFactorViewModel : PageViewModel, ITaximeterEnterLFactorViewModel
    {
        private NumPadViewModel keyboard;

        #region << Member variables >>

        private ITaximeterModel _model;
        /// <summary>
        /// The ShowKeyboard setter raises no change notification, unlike Keyboard. A bound view
        /// therefore picks up this value when it binds and not when it is set later.
        /// </summary>
        private Visibility showKeyboard = Visibility.Visible;
        #endregion

        #region << Properties >>

        public NumPadViewModel Keyboard
        {
            get { return keyboard; }
            set
            {
                keyboard = value;
                NotifyOfPropertyChange(() => Keyboard);
            }
        }

        public Visibility ShowKeyboard
        {
            get { return showKeyboard; }
            set { showKeyboard = value; }
        }
        #endregion

        #region << Constructor >>

        public TaximeterEnterLFactorViewModel(ITaximeterModel model)
        {
            HomeButtonAction = EnumHomeButtonAction.WizardHomeButton;
            _model = model;
            Description = WPResources.PleaseEnterLfactorTrack;
            this.CanPrevious = false;
            this.CanNext = false;
            this.CanFinish = true;
            this.CanHelp = false;

            Parameter parameter = new Parameter()
            {
                ParamIdentifier = WPResources.LFactorTrack,
                ParamContent = string.Empty,
                MinParamLength = 4,
                MaxParamLength = 4,
                MinParamValue = 1000,
                MaxParamValue = 5000,
                ParameterType = KeyboardInputType.Numeric,
                DataType = KeyboardDataType.Integer
            };
            // The pad is assigned through the Keyboard property, so a change notification is
            // raised for it.
            Keyboard = CreateKeyboard(parameter);
        }

        #endregion

        /// <summary>
        /// Both checks run before base.OnViewLoaded, and the EULA check runs first. If either
        /// fails, a SyleliaException carrying the matching error code is thrown and the base
        /// loading step is skipped.
        /// </summary>
        protected override void OnViewLoaded(object view)
        {
          if (!EULAValidation.AllowApplicationStart())
          {
            throw new SyleliaException("EULA validation failed", EnumErrorCode.Eula, new SyleliaAppExtendedExceptionInfo());
          }

          if (!_model.HasUnitBeenCalibrated)
          {
            throw new SyleliaException("Unit calibrated validation failed", EnumErrorCode.CalibrationError, new SyleliaAppExtendedExceptionInfo());
          }

          base.OnViewLoaded(view);
        }

        #region << Methods >>

        #region << Public Methods >>

        /// <summary>
        /// The ButtonPressed handler is attached before InitKeys, and the ready pad is returned to
        /// the caller.
        /// </summary>
        public NumPadViewModel CreateKeyboard(Parameter parameter)
        {
            NumPadViewModel keyboardModel = new NumPadViewModel(parameter, CultureInfo.CurrentCulture.Name);
            keyboardModel.ButtonPressed += new EventHandler<ButtonEventArgs>(keyboardViewModel_ButtonPressed);
            keyboardModel.InitKeys();
            return keyboardModel;
        }

        #endregion

        #region << Private Methods >>

        private void keyboardViewModel_ButtonPressed(object sender, ButtonEventArgs e)
        {
            // The sender must be an ActionButton; any other sender makes the cast throw
            // InvalidCastException.
            ActionButton keypadBtn = (ActionButton)sender;

            switch (keypadBtn.Action)
            {
                case BtnAction.Cancel_Delete:
                    Keyboard.Delete();
                    break;

                case BtnAction.Enter:
                    // The pad's output text is parsed as an unsigned 16-bit number, so "1234"
                    // becomes 1234. Empty text, non-digits or values above 65535 throw here, and
                    // the 1000 to 5000 range is enforced only by the pad parameter. CanNext is set
                    // before the advance message so the wizard can move on from a page that starts
                    // with Next disabled.
                    _model.LFactorTrack = UInt16.Parse(Keyboard.OutputContent);
                    CanNext = true;
                    EA.Publish(new AutoAdvanceWizardMessage());
                    break;

                case BtnAction.EscapeClose:
                    // Escape publishes WizardFinishedMessage to end the wizard. The VIN/VRN page
                    // publishes CloseWizardMessage instead.
                    EA.Publish(new WizardFinishedMessage());
                    break;

                default:
                    break;
            }
        }

        #endregion

        #endregion
    }
}
