using Fenmerex.WP.Applications.WorkshopSettings.Libraries.PL.Interfaces;

namespace Fenmerex.WP.Applications.WorkshopSettings.Libraries.PL.ViewModels.Pages
{
    using System;

    using Fenmerex.WP.Applications.WorkshopSettings.BL.Interfaces.Models;
    using Fenmerex.WP.Common.Controls.KeyboardControl.BL.Models;
    using Fenmerex.WP.Common.Controls.KeyboardControl.PL.ViewModels;
    using Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.Interfaces.DataModels;
    using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
    using Fenmerex.WP.Frameworks.WizardFramework.Libraries.Messages;
    using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.ViewModels.Pages.Generic;

    using Caliburn.Micro;
    using Fenmerex.WP.Common.Controls.ControlsXCut.KeyBoardControl.Enums;
    using Fenmerex.WP.Common.XCut.SyleliaExceptions;
    using Fenmerex.WP.Common.XCut.Enum;
    using Fenmerex.WP.Applications.WorkshopSettings.Libraries.PL.ViewModels;
    using Fenmerex.WP.Resources;

    /// <summary>
    /// Holds states for the text update based on the WorkshopSettingProperty.
    /// </summary>
    public class TextUpdateViewModel : PageViewModel, ITextUpdateViewModel
    {
        private readonly ICompanyDetailsUpdateModel companyDetailsUpdateModel;

        private KeyboardViewModel keyboardViewModel;

        /// <summary>
        /// The language type
        /// </summary>
        private readonly ILanguage language;

        /// <summary>
        /// Initializes a new instance of the <see cref="TextUpdateViewModel" /> class.
        /// </summary>
        /// <param name="companyDetailsUpdateModel">The company details update model.</param>
        public TextUpdateViewModel(ICompanyDetailsUpdateModel companyDetailsUpdateModel, ILanguageModel languageModel)
        {
            this.companyDetailsUpdateModel = companyDetailsUpdateModel;

            // The property being edited comes from ViewModelHelper.FieldToEdit, which must be set
            // before this page is built.
            this.companyDetailsUpdateModel.WorkshopSettingsProperty = ViewModelHelper.FieldToEdit.WorkshopSettingProperty;

            this.language = languageModel.ReturnSelectedLanguage();
        }

        protected override async System.Threading.Tasks.Task OnActivateAsync(System.Threading.CancellationToken cancellationToken)
        {
            // The keyboard prompt, length limit and starting text all come from the field being
            // edited; MinParamLength of 0 allows an empty value at this level.
            Parameter parameter = new Parameter
            {
                ParamIdentifier = Resources.Utils.Translate(ViewModelHelper.FieldToEdit.WorkshopSettingProperty.RetrieveResourceId()),
                MinParamLength = 0,
                MaxParamLength = ViewModelHelper.FieldToEdit.WorkshopSettingProperty.MaximumLength,
                ParamContent = this.companyDetailsUpdateModel.WorkshopSettingsProperty.FieldValue
            };

            // Invokes the keyboard method presenter that sets up the properties and methods necessary to return a keyboard viewmodel.
            Keyboard = CreateKeyboard(parameter);

            // Runs after CreateKeyboard because it writes into keyboardViewModel; the keyboard is
            // built only once, so on reactivation this reloads it with the model's current value.
            this.PopulateCompanyDetails();
        }

        /// <summary>
        /// Gets or sets the keyboard.
        /// </summary>
        public KeyboardViewModel Keyboard
        {
            get
            {
                return keyboard;
            }
            set
            {
                keyboard = value;
                this.NotifyOfPropertyChange(() => this.Keyboard);
            }
        }


        private KeyboardViewModel keyboard;

        private void PopulateCompanyDetails()
        {
            string value = this.companyDetailsUpdateModel.WorkshopSettingsProperty.FieldValue;
            this.keyboardViewModel.Parameter.ParamContent = value;
            this.keyboardViewModel.OutputContent = value;
        }

        /// <summary>
        /// Updates the display.
        /// </summary>
        private void UpdateDisplay()
        {
            this.companyDetailsUpdateModel.WorkshopSettingsProperty.FieldValue = this.keyboardViewModel.OutputContent;
        }

        /// <summary>
        /// Creates the keyboard.
        /// </summary>
        /// <param name="parameter">The parameter.</param>
        /// <returns>
        /// The keyboard view model <see cref="KeyboardViewModel" />.
        /// </returns>
        public KeyboardViewModel CreateKeyboard(Parameter parameter)
        {
            if (this.keyboardViewModel == null)
            {
                // Built once and reused across activations; the later parameter object is ignored,
                // which is why PopulateCompanyDetails pushes the value in separately.
                this.keyboardViewModel = new KeyboardViewModel(parameter, this.language.Culture, KeyboardInputType.AlphaOnly);
                this.keyboardViewModel.ButtonPressed += this.ButtonPressed;
                this.keyboardViewModel.KeyPressed += this.KeyPressed;
                // Handlers are attached before InitKeys so keys created there are wired from the
                // start.
                this.keyboardViewModel.InitKeys();
            }

            return this.keyboardViewModel;
        }

        /// <summary>
        /// Happens when the key is pressed.
        /// </summary>
        /// <param name="sender">Event sender.</param>
        /// <param name="e">KeyPressed arguments.</param>
        private void KeyPressed(object sender, EventArgs e)
        {
            // Every key press copies the full keyboard output into the model, so the model always
            // holds what is shown.
            this.companyDetailsUpdateModel.WorkshopSettingsProperty.FieldValue = this.keyboardViewModel.OutputContent;
        }

        /// <summary>
        /// Buttons the pressed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The e <see cref="ButtonEventArgs" />.</param>
        private void ButtonPressed(object sender, ButtonEventArgs e)
        {
            // Check what button type was pressed and handle it.
            ActionButton this_button = (ActionButton) sender;

            // Handle space button
            if (this_button.Action == BtnAction.Space)
            {
                // Space goes through the model's own character processing and then the display
                // text is written back to the model from the keyboard output.
                this.companyDetailsUpdateModel.ProcessNewCharacter(" ");
                this.UpdateDisplay();
            }

            // Handle caps button
            if (this_button.Action == BtnAction.Caps)
            {
                this.ToggleCapsLock();
            }

            // Handle abc button
            if (this_button.Action == BtnAction.Abc)
            {
                this.ToggleKeyboard();
            }

            // Handle backspace button
            if (this_button.Action == BtnAction.BackSpace)
            {
                // Backspace is applied to both the keyboard text and the model so they stay equal.
                this.keyboardViewModel.Delete();
                this.companyDetailsUpdateModel.ProcessBackspace();
            }

            // Handle shift button
            if (this_button.Action == BtnAction.Shift)
            {
                this.ToggleShift();
            }

            // Handle Enter button and save value to db.
            if (this_button.Action == BtnAction.Enter)
            {
                // Invalid input leaves the page open with no message; a save that fails after
                // validation throws instead of advancing.
                if (this.companyDetailsUpdateModel.ValidatePropertyForSave())
                {
                    if (this.companyDetailsUpdateModel.UpdateCompanyDetails())
                    {
                        this.NextPage();
                    }
                    else
                    {
                        throw new SyleliaCommunicationException("Problem saving text value", EnumErrorCode.CouldNotInsertUserToCompanyProfileTable, new SyleliaAppExtendedExceptionInfo());
                    }
                }
            }

            // Handle cancel
            if (this_button.Action != BtnAction.Cancel)
            {
                return;
            }

            this.NextPage();
        }

        /// <summary>
        /// Toggles the caps lock.
        /// </summary>
        private void ToggleCapsLock()
        {
            this.keyboardViewModel.CapsLock();
        }

        /// <summary>
        /// Toggles the shift.
        /// </summary>
        private void ToggleShift()
        {
            this.keyboardViewModel.Shift();
        }

        /// <summary>
        /// Toggles the keyboard.
        /// </summary>
        private void ToggleKeyboard()
        {
            this.keyboardViewModel.Toggle();
        }


        /// <summary>
        /// Displays the next page in the wizard.
        /// </summary>
        private void NextPage()
        {
            // CanNext must be set before the auto-advance message, otherwise the wizard would
            // refuse to move.
            this.CanNext = true;
            
            EA.Publish(new AutoAdvanceWizardMessage());
        }
    }
}
