/*
 * Lets the user edit a date-valued workshop setting on a wizard page with a date pad, then stores
 * it through the company-details model. The constructor binds the model to the setting held in
 * ViewModelHelper.FieldToEdit, applies the selected language's culture and builds a single date
 * pad seeded with the setting's current value. Each pad button press first rebuilds the field
 * value from the pad's year, month and day, then deletes, saves or goes back. A successful save or
 * Back sets CanNext and publishes an auto-advance message; a failed save throws.
 */
namespace Fenmerex.WP.Applications.WorkshopSettings.Libraries.PL.ViewModels.Pages
{
    using System;

    using Interfaces;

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
    using Fenmerex.WP.Resources;

    public class DateUpdateViewModel : PageViewModel, IDateUpdateViewModel
    {
        /// <summary>
        /// Shared with the wizard: its WorkshopSettingsProperty is the setting edited here, and
        /// UpdateCompanyDetails persists whatever FieldValue holds.
        /// </summary>
        private readonly ICompanyDetailsUpdateModel companyDetailsUpdateModel;

        /// <summary>
        /// Cache for the one pad built by CreateKeyboard; after the constructor it is the same
        /// instance as the Keyboard property.
        /// </summary>
        private DatePadViewModel datePadViewModel;

        private DatePadViewModel keyboard;

        private readonly ILanguage language;

        public DateUpdateViewModel(ICompanyDetailsUpdateModel companyDetailsUpdateModel, ILanguageModel languageModel)
        {
            this.companyDetailsUpdateModel = companyDetailsUpdateModel;
            // ViewModelHelper.FieldToEdit must already be set before this page is built, because
            // it is read here and again for the pad label.
            companyDetailsUpdateModel.WorkshopSettingsProperty = ViewModelHelper.FieldToEdit.WorkshopSettingProperty;

            this.language = languageModel.ReturnSelectedLanguage();
            // The culture is set before Utils.Translate builds the pad label, and the same culture
            // is handed to the pad.
            Utils.SetCulture(this.language.Culture);

            //Set the keyboard for the date value.
            var numPadParameterSettings = new Parameter
                                              {
                                                  ParameterType = KeyboardInputType.UpdateEntry,
                                                  DataType = KeyboardDataType.Number,
                                                  DefaultContent = companyDetailsUpdateModel.WorkshopSettingsProperty.FieldValue,
                                                  ParamIdentifier = Utils.Translate(ViewModelHelper.FieldToEdit.WorkshopSettingProperty.RetrieveResourceId()),
                                                  MinParamLength = 10,
                                                  MaxParamLength = 10
                                              };

            // Min and max length are both 10, so the pad takes exactly ten characters, seeded with
            // the setting's stored value.
            this.Keyboard = this.CreateKeyboard(numPadParameterSettings);
        }

        #region IDateUpdateViewModel Implementation

        public DatePadViewModel Keyboard
        {
            get
            {
                return this.keyboard;
            }

            set
            {
                this.keyboard = value;
                NotifyOfPropertyChange(() => this.Keyboard);
            }
        }

        public DatePadViewModel CreateKeyboard(Parameter parameter)
        {
            // Only the first call builds a pad; later calls return the cached one and ignore their
            // parameter, so the handler is never attached twice.
            if (this.datePadViewModel == null)
            {
                this.datePadViewModel = new DatePadViewModel(parameter, this.language.Culture);

                this.datePadViewModel.ButtonPressed += this.ButtonPressed;
                // Keys are set up only after the ButtonPressed handler is attached.
                this.datePadViewModel.InitKeys();
            }

            return this.datePadViewModel;
        }

        #endregion

        private void ButtonPressed(object sender, ButtonEventArgs e)
        {
            ActionButton btn = (ActionButton)sender;

            //Save the entry to the workshop data
            this.companyDetailsUpdateModel.WorkshopSettingsProperty.FieldValue = this.datePadViewModel.Year + @":" + this.datePadViewModel.Month + @":" + this.datePadViewModel.Day;

            // FieldValue is already overwritten as Year:Month:Day before this check, e.g. pad
            // parts Y, M and D give "Y:M:D", so Delete, Save and Back all change the model's value
            // first.
            if (btn.Action == BtnAction.Delete)
            {
                this.datePadViewModel.Delete();
            }

            if (btn.Action == BtnAction.Save)
            {
                // Save writes the value just built from the pad, not one the pad validated.
                bool result = this.companyDetailsUpdateModel.UpdateCompanyDetails();

                if (result)
                {
                    this.NextPage();
                }
                else
                {
                    // On failure the built value is attached as supporting data, e.g. "Date =
                    // Y:M:D", and the exception leaves the handler.
                    string message = "Problem saving date value";
                    EnumErrorCode code = EnumErrorCode.ErrorCodeDatabaseUpdateError;
                    var extendedInfo = new SyleliaAppExtendedExceptionInfo { SupportingData = "Date = " + this.companyDetailsUpdateModel.WorkshopSettingsProperty.FieldValue };
                    throw new SyleliaCommunicationException(message, code, extendedInfo);
                }
            }

            // Back reuses the success path without saving, though the model's FieldValue has
            // already been changed above.
            if (btn.Action == Common.Controls.KeyboardControl.BL.Models.BtnAction.Back)
            {
                this.NextPage();
            }
        }

        // Common wizard behaviour.
        private void NextPage()
        {
            // CanNext is set before the message is published so the wizard can move on when it
            // handles the auto-advance.
            this.CanNext = true;
            EA.Publish(new AutoAdvanceWizardMessage());
        }
    }
}
