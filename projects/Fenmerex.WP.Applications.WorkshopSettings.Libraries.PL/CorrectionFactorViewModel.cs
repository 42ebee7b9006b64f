/*
 * Wizard page that reads a decimal correction factor from an on-screen keypad and saves it through
 * the company-details model. The runtime type of the model's WorkshopSettingsProperty decides two
 * things: the keypad limits, chosen in the constructor, and how many decimals are stored on save.
 * On Enter, the text is parsed in the resource culture, formatted, written into the field being
 * edited, and saved. A successful save closes the sub-wizard and a failed one throws. Escape
 * finishes the wizard without saving, and text that does not parse only raises
 * ShowValidationError.
 */
using System.Diagnostics;
using System.Globalization;
using Caliburn.Micro;
using Fenmerex.WP.Applications.WorkshopSettings.BL.Interfaces.Models;
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Common.Controls.ControlsXCut.KeyBoardControl.Enums;
using Fenmerex.WP.Common.Controls.KeyboardControl.BL.Models;
using Fenmerex.WP.Common.Controls.KeyboardControl.PL.ViewModels;
using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Common.XCut.SyleliaExceptions;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.Messages;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.ViewModels.Pages.Generic;
using WPLanguageModel = Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.Interfaces.DataModels;
using WPRes = Fenmerex.WP.Resources;
using WPResUtils = Fenmerex.WP.Resources.Utils;

namespace Fenmerex.WP.Applications.WorkshopSettings.Libraries.PL.ViewModels.Pages
{
    public sealed class CorrectionFactorViewModel : PageViewModel
    {
        KeyboardShellViewModel      _numberPadVm;
        private readonly ICompanyDetailsUpdateModel _model;
        /// <summary>
        /// Only KeyboardEnterPressed sets this, to true, when the text fails to parse. Nothing in
        /// this class sets it back to false.
        /// </summary>
        private bool                _showValidationError = false;

        public CorrectionFactorViewModel(ICompanyDetailsUpdateModel model)
        {
            _model = model;

            Description = WPRes.Properties.WPResources.WPEnterCorrectionFactor;

            // Next stays disabled, so the page is left only through the messages that the Enter
            // and Escape handlers publish.
            CanNext = false;

            // MakeKeyboard reads _model, so it must run after _model is assigned above.
            NumberPadVm = MakeKeyboard();
        }

        public KeyboardShellViewModel NumberPadVm
        {
            get
            {
                return _numberPadVm;
            }
            set
            {
                _numberPadVm = value;
                NotifyOfPropertyChange(() => ShowValidationError);
            }
        }

        public bool ShowValidationError
        {
            get
            {
                return _showValidationError;
            }
            set
            {
                _showValidationError = value;
                NotifyOfPropertyChange(() => ShowValidationError);
            }
        }

        /// <summary>
        /// Builds the decimal pad, choosing its limits by the runtime type of
        /// WorkshopSettingsProperty, and subscribes this page to the pad's Enter and Escape events.
        /// </summary>
        private KeyboardShellViewModel MakeKeyboard()
        {
            ParameterEx parameterEx = new ParameterEx();

            // Linear factor: 0.100 to 99.999 with three decimals and an empty start. A length of 3
            // to 6 covers text such as 0.100 (5 characters) and 99.999 (6).
            if (_model.WorkshopSettingsProperty is IIxladexLinearFactor)
            {
                parameterEx.DataType = KeyboardDataType.Double;
                parameterEx.ParamIdentifier = WPRes.Properties.WPResources.WPIxladexLinearFactor;
                parameterEx.MinParamLength = 3;
                parameterEx.MaxParamLength = 6;
                parameterEx.MaxParamValue = 99.999;
                parameterEx.MinParamValue = 0.100;
                parameterEx.ParameterType = KeyboardInputType.Decimal;
                parameterEx.DefaultContent = string.Empty;
                parameterEx.AllowedPrecision = 3;
            }
            else
            {
                // Any other property: -5 to 5, with 3 to 4 characters so that 2.5 and -4.5 fit. It
                // starts from zero with one decimal in the resource culture, such as 0.0.
                parameterEx.DataType = KeyboardDataType.Double;
                parameterEx.ParamIdentifier = WPRes.Properties.WPResources.CorrectionFactor;
                parameterEx.MinParamLength = 3;
                parameterEx.MaxParamLength = 4;
                parameterEx.MaxParamValue = 5;
                parameterEx.MinParamValue = -5;
                parameterEx.ParameterType = KeyboardInputType.Decimal;
                parameterEx.DefaultContent = (0.0).ToString("N1", WPResUtils.CurrentCulture);
            }

            // The pad gets the resource culture's name, which is the same culture
            // KeyboardEnterPressed uses to parse the result.
            KeyboardShellViewModel keyboardShellViewModel = new KeyboardShellViewModel(KeyboardInputType.Decimal, parameterEx, WPResUtils.CurrentCulture.Name);
            keyboardShellViewModel.EnterPressed += this.KeyboardEnterPressed;
            keyboardShellViewModel.EscapePressed += this.KeyboardEscapePressed;

            return keyboardShellViewModel;
        }

        private void KeyboardEscapePressed(object sender, System.EventArgs e)
        {
            // CanFinish is set before WizardFinishedMessage goes out, and nothing is saved on this
            // path.
            CanFinish = true;
            EA.Publish(new WizardFinishedMessage());
        }

        private void KeyboardEnterPressed(string outputcontent)
        {
            decimal result;
        
            // NumberStyles.Any with the resource culture accepts that culture's decimal separator,
            // so under a comma culture 1,5 parses as 1.5.
            if (decimal.TryParse(outputcontent, NumberStyles.Any, WPResUtils.CurrentCulture, out result))
            {
                if (this.ValidateCorrectionFactor(result))
                {
                    string valueString = string.Empty;
                    // The same type test as in MakeKeyboard picks the stored precision: 2.5 is
                    // saved as 2.500 for a linear factor and as 2.5 otherwise.
                    if (_model.WorkshopSettingsProperty is IIxladexLinearFactor)
                    {
                        valueString = string.Format("{0:0.000}", result);
                    }
                    else
                    {
                        valueString = string.Format("{0:0.0}", result);
                    }
                    
                    // The formatted text is written into the field being edited before
                    // UpdateCompanyDetails is called, and it stays there even if the save fails.
                    ViewModelHelper.FieldToEdit.WorkshopSettingProperty.FieldValue = valueString;

                    // A true result closes the sub-wizard. False throws a communication exception
                    // that carries the formatted value as supporting data.
                    if (_model.UpdateCompanyDetails())
                    {
                        Trace.WriteLine(GetType().Name + " -> Publishing SubWizardDoneMessage.");
                        EA.Publish(new SubWizardDoneMessage());
                    }
                    else
                    {
                        const string message = @"Problem saving numeric value";
                        const EnumErrorCode errorCode = EnumErrorCode.Communication_FailedTo_ReceiveMessage;
                        var appExInfo = new SyleliaAppExtendedExceptionInfo {SupportingData = "Value = " + valueString};
                        throw new SyleliaCommunicationException(message, errorCode, appExInfo);
                    }
                }
            }
            else
            {
                ShowValidationError = true;
            }
        }

        private bool ValidateCorrectionFactor(decimal value)
        {
            return true;
        }

        /// <summary>
        /// Each time the view loads, a busy-indicator message is published with false as its first
        /// argument.
        /// </summary>
        protected override void OnViewLoaded(object view)
        {
            EA.Publish(new WizardContentBusyIndicatorMessage(false, null, false));
        }

       

    }
}
