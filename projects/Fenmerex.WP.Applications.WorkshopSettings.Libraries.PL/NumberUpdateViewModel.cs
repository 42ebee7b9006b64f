/*
 * Lets the user edit a numeric workshop setting on a wizard page with a number pad. The
 * constructor takes the setting from ViewModelHelper.FieldToEdit, clears its value, and picks
 * value and length limits by testing which settings type the property is, the first match in the
 * chain winning. Each key press copies the pad's output into the model, and each activation copies
 * the model's value back into the pad. Save validates and then persists; Back skips saving; both
 * end the sub-wizard with a message chosen by the setting's update type.
 */
namespace Fenmerex.WP.Applications.WorkshopSettings.Libraries.PL.ViewModels.Pages
{
    using System;
    using System.Diagnostics;

    using Interfaces;

    using Fenmerex.WP.Applications.WorkshopSettings.BL.Interfaces.Models;
    using Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.DataModels;

    using Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.Interfaces.DataModels;
    using Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.Interfaces.Enums;
    using Fenmerex.WP.Applications.WorkshopSettings.Libraries.PL.ViewModels;
    using Fenmerex.WP.Applications.WorkshopSettings.Libraries.PL.ViewModels.Pages;
    using Fenmerex.WP.Common.Controls.ControlsXCut.KeyBoardControl.Enums;
    using Fenmerex.WP.Common.Controls.KeyboardControl.BL.Models;
    using Fenmerex.WP.Common.Controls.KeyboardControl.PL.ViewModels;
    using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
    using Fenmerex.WP.Common.XCut.Enum;
    using Fenmerex.WP.Common.XCut.SyleliaExceptions;
    using Fenmerex.WP.Frameworks.WizardFramework.Libraries.Messages;
    using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.ViewModels.Pages.Generic;
    using Fenmerex.WP.Resources;
    using Fenmerex.WP.Resources.Properties;

    public class NumberUpdateViewModel : PageViewModel, INumberUpdateViewModel
    {
        /// <summary>
        /// Shared with the wizard; KeyPressed keeps its FieldValue in step with the pad, and Save
        /// persists it.
        /// </summary>
        private readonly ICompanyDetailsUpdateModel _companyDetailsUpdateModel;

        /// <summary>
        /// Cache for the one pad built by CreateKeyboard; after the constructor it is the same
        /// instance as Keyboard.
        /// </summary>
        private NumPadViewModel numPadViewModel;

        private NumPadViewModel keyboard;

        private readonly ILanguage language;

        /// <summary>
        /// ViewModelHelper.FieldToEdit must be set before construction, since the edited property
        /// and the pad label both come from it.
        /// </summary>
        public NumberUpdateViewModel(ICompanyDetailsUpdateModel companyDetailsUpdateModel, ILanguageModel languageModel)
        {
            this._companyDetailsUpdateModel = companyDetailsUpdateModel;

            // Set the property that is selected for editing.
            companyDetailsUpdateModel.WorkshopSettingsProperty = ViewModelHelper.FieldToEdit.WorkshopSettingProperty;

            // Setup configuration parameters for the value keyboard (based upon the selected property setting).
            companyDetailsUpdateModel.WorkshopSettingsProperty.FieldValue = string.Empty;
            this.language = languageModel.ReturnSelectedLanguage();

            // The model's property is assigned and its value cleared first, because
            // DetermineParameterSettings tests that property's type and the pad starts from the
            // empty value.
            Parameter numPadParameterSettings = this.DetermineParameterSettings();

            this.Keyboard = this.CreateKeyboard(numPadParameterSettings);
            // The Next button stays disabled; this page leaves only through the done messages sent
            // on Save or Back.
            this.CanNext = false;
        }

        public NumPadViewModel Keyboard
        {
            get
            {
                return this.keyboard;
            }

            set
            {
                this.keyboard = value;

                this.NotifyOfPropertyChange(() => this.Keyboard);
            }
        }

        public NumPadViewModel CreateKeyboard(Parameter parameter)
        {
            // Only the first call builds a pad; later calls return the cached one and ignore their
            // parameter, so handlers are attached once.
            if (this.numPadViewModel == null)
            {
                this.numPadViewModel = new NumPadViewModel(parameter, this.language.Culture);
                this.numPadViewModel.ButtonPressed += this.ButtonPressed;
                // KeyPressed copies each change of the pad's output into the model, so Save sees
                // what is on screen.
                this.numPadViewModel.KeyPressed += this.KeyPressed;
                this.numPadViewModel.InitKeys();
            }

            return this.numPadViewModel;
        }

        /// <summary>
        /// Each activation pushes the model's value into the pad: the first shows an empty value
        /// because the constructor cleared it, later ones show the last keyed value.
        /// </summary>
        protected override async System.Threading.Tasks.Task OnActivateAsync(System.Threading.CancellationToken cancellationToken)
        {
            this.numPadViewModel.Parameter.ParamContent = this._companyDetailsUpdateModel.WorkshopSettingsProperty.FieldValue;
            this.numPadViewModel.OutputContent = this._companyDetailsUpdateModel.WorkshopSettingsProperty.FieldValue;
        }

        private void KeyPressed(object sender, EventArgs e)
        {
            this._companyDetailsUpdateModel.WorkshopSettingsProperty.FieldValue = this.numPadViewModel.OutputContent;
        }

        private void ButtonPressed(object sender, ButtonEventArgs e)
        {
            var btn = (ActionButton)sender;

            // Unlike the date page, the model is not written here; it follows the pad only through
            // KeyPressed.
            if (btn.Action == BtnAction.Delete)
            {
                this.numPadViewModel.Delete();
            }

            if (btn.Action == BtnAction.Save)
            {
                // If validation fails nothing else happens and the page stays open for correction.
                if (this._companyDetailsUpdateModel.ValidatePropertyForSave())
                {
                    if (this._companyDetailsUpdateModel.UpdateCompanyDetails())
                    {
                        NextPage();
                    }
                    else
                    {
                        // The exception carries no supporting data, unlike the date page.
                        throw new SyleliaCommunicationException("Problem saving numeric value", EnumErrorCode.ErrorCodeDatabaseUpdateError, new SyleliaAppExtendedExceptionInfo());
                    }
                }
            }

            // Back ends the sub-wizard without validating or saving; the model may still hold the
            // keyed value.
            if (btn.Action == BtnAction.Back)
            {
                NextPage();
            }
        }

        private void UpdateDisplay()
        {
            this._companyDetailsUpdateModel.WorkshopSettingsProperty.FieldValue = this.numPadViewModel.OutputContent;
        }

        /// <summary>
        /// Static, so it reads the shared FieldToEdit rather than this page's model to pick the
        /// message.
        /// </summary>
        private static void NextPage()
        {
            // Rolling-road calibration settings finish a nested sub-wizard; every other type
            // finishes the ordinary sub-wizard.
            if (ViewModelHelper.FieldToEdit.WorkshopSettingProperty.SettingsUpdateType == WorkshopSettingsUpdateTypeEnum.RollingRoadCalibration)
            {
                Trace.WriteLine("NumberUpdateViewModel -> FieldToEdit.WorkshopSettingProperty.SettingsUpdateType == WorkshopSettingsUpdateTypeEnum.RollingRoadCalibration.");
                Trace.WriteLine("NumberUpdateViewModel -> Publishing NestedSubWizardDoneMessage.");
                EA.Publish(new NestedSubWizardDoneMessage());
            }
            else
            {
                Trace.WriteLine("NumberUpdateViewModel -> Publishing SubWizardDoneMessage.");
                EA.Publish(new SubWizardDoneMessage());
            }
        }

        private Parameter DetermineParameterSettings()
        {
            // Start with all limits at zero and integer input; each branch below overrides only
            // some of them, so the rest stay zero.
            var result = new Parameter
                             {
                                 ParamContent = string.Empty,
                                 ParamIdentifier = Utils.Translate(ViewModelHelper.FieldToEdit.WorkshopSettingProperty.RetrieveResourceId()),
                                 MinParamLength = 0,
                                 MaxParamLength = 0,
                                 MaxParamValue = 0,
                                 MinParamValue = 0,
                                 DataType = KeyboardDataType.Number
                             };

            // The type tests run in order and the first match wins, so a property of more than one
            // of these types gets the earlier branch's limits.
            if (this._companyDetailsUpdateModel.WorkshopSettingsProperty is IWarningCalibrationDue)
            {
                result.MaxParamValue = 365;
                result.MinParamValue = 5;
                result.MaxParamLength = 3;
                result.MinParamLength = 1;
            }
            else if (this._companyDetailsUpdateModel.WorkshopSettingsProperty is IFixedDistanceLength)
            {
                result.MinParamValue = 20;
                result.MaxParamValue = 1000;
                result.MinParamLength = 2;
                result.MaxParamLength = 4;
            }
            else if (this._companyDetailsUpdateModel.WorkshopSettingsProperty is IFixedDistanceRunTolerance)
            {
                // Decimal input of exactly three characters, e.g. "1.5" fits 0.1 to 2.0, while
                // "2.00" is too long.
                result.MinParamValue = 0.1;
                result.MaxParamValue = 2.0;
                result.MinParamLength = 3;
                result.MaxParamLength = 3;
                result.DataType = KeyboardDataType.Decimal;
            }
            else if (this._companyDetailsUpdateModel.WorkshopSettingsProperty is IFixedDistanceRuns1 || this._companyDetailsUpdateModel.WorkshopSettingsProperty is IFixedDistanceRuns2)
            {
                // MinParamValue stays 0, giving a single digit from 0 to 8 for either runs
                // setting.
                result.MaxParamValue = 8;
                result.MaxParamLength = 1;
                result.MinParamLength = 1;
            }
            else if (this._companyDetailsUpdateModel.WorkshopSettingsProperty is IMaximumDiscard)
            {
                result.MaxParamValue = 100;
                result.MaxParamLength = 3;
                result.MinParamLength = 1;
            }
            else if (this._companyDetailsUpdateModel.WorkshopSettingsProperty is IMaxLFactorError)
            {
                result.MaxParamValue = 999;
                result.MaxParamLength = 3;
                result.MinParamLength = 1;
            }
            else if (this._companyDetailsUpdateModel.WorkshopSettingsProperty is IKFactor)
            {
                // Seven digits match the maximum, e.g. 9999999 is the largest value that fits both
                // limits.
                result.MaxParamValue = 9999999;
                result.MaxParamLength = 7;
                result.MinParamLength = 1;
            }
            else if (this._companyDetailsUpdateModel.WorkshopSettingsProperty is INumberLMeasurements)
            {
                result.MaxParamValue = 99;
                result.MaxParamLength = 2;
                result.MinParamLength = 1;
            }
            else if (this._companyDetailsUpdateModel.WorkshopSettingsProperty is IManualRollingRoadSpeed)
            {
                result.MaxParamValue = 99;
                result.MaxParamLength = 2;
                result.MinParamLength = 1;
            }
            else if (this._companyDetailsUpdateModel.WorkshopSettingsProperty is LFactorAutoCorrectionThreshold)
            {
                // Tested against the LFactorAutoCorrectionThreshold type itself; exactly four
                // digits between 1500 and 2500, and this branch also sets the page description.
                result.MaxParamValue = 2500;
                result.MaxParamLength = 4;
                result.MinParamValue = 1500;
                result.MinParamLength = 4;
                result.IsMinMaxShareResource = true;
                this.Description = WPResources.PlsEntLFactThreshold;
            }
            else if (this._companyDetailsUpdateModel.WorkshopSettingsProperty is IMultiplicationFactor)
            {
                // One digit from 1 to 9, with its own page description as in the threshold branch.
                result.MaxParamValue = 9;
                result.MaxParamLength = 1;
                result.MinParamValue = 1;
                result.MinParamLength = 1;
                result.IsMinMaxShareResource = true;
                this.Description = WPResources.WPMultiFactor;
            }
            else if (this._companyDetailsUpdateModel.WorkshopSettingsProperty is IIxladexGlobalFactor)
            {
                result.MaxParamLength = 7;
                result.MaxParamValue = 9999999;
                result.MinParamLength = 1;
                result.MinParamValue = 1;
            }
            else if (this._companyDetailsUpdateModel.WorkshopSettingsProperty is ICurrentMaintenance)
            {
                // MinParamValue stays 0 as well, so min and max value are both 0 with one digit.
                result.MaxParamValue = 0;
                result.MaxParamLength = 1;
                result.MinParamLength = 1;
            }
            else if (this._companyDetailsUpdateModel.WorkshopSettingsProperty is ITotalMaintenance)
            {
                result.MaxParamValue = 99999999;
                result.MaxParamLength = 8;
                result.MinParamLength = 1;
            }
            else if (this._companyDetailsUpdateModel.WorkshopSettingsProperty is IWebServicePort)
            {
                // Ports take one to four digits, from 1 to 9999; the server-port branch below uses
                // the same limits.
                result.MaxParamLength = 4;
                result.MaxParamValue = 9999;
                result.MinParamLength = 1;
                result.MinParamValue = 1;
            }
            else if (this._companyDetailsUpdateModel.WorkshopSettingsProperty is IDsrcServerPort)
            {
                result.MaxParamLength = 4;
                result.MaxParamValue = 9999;
                result.MinParamLength = 1;
                result.MinParamValue = 1;
            }

            // A property matching no branch gets the zero limits and integer type set above.
            return result;
        }
    }
}
