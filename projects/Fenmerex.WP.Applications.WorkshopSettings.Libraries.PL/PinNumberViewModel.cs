/*
 * Wizard page that asks for a four-digit workshop PIN on a numeric pad and lets the wizard move on
 * only if the PIN model accepts it. Digit presses are collected in pinEntered, separately from the
 * pad's own text, and mirrored to the pad, and Delete trims both. Enter sends pinEntered to the
 * model's ValidateWorkshopPinNumber, and NextPage moves the wizard based on the result. Escape is
 * handled like a wrong PIN. Subclasses share the protected model and the same flow.
 */
using System;
using System.Globalization;
using Caliburn.Micro;
using Fenmerex.WP.Applications.WorkshopSettings.BL.Interfaces.Models;
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.PL.Interfaces;
using Fenmerex.WP.Common.Controls.KeyboardControl.BL.Models;
using Fenmerex.WP.Common.Controls.KeyboardControl.PL.ViewModels;
using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.UI.ViewContexts;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.Messages;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.ViewModels.Pages.Generic;
using WPAppLang = Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Resources;
using WPResUtils = Fenmerex.WP.Resources.Utils;

namespace Fenmerex.WP.Applications.WorkshopSettings.Libraries.PL.ViewModels.Pages
{
    public class PinNumberViewModel : PageViewModel,IPinNumberViewModel
    {
        protected readonly IPinNumberModel pinNumberModel;
        private readonly WPAppLang.ILanguage language;
        /// <summary>
        /// Holds the pad built by CreateKeyboard. The key handlers write to this field, not to
        /// Keyboard, which the constructor points at the same pad.
        /// </summary>
        private NumPadViewModel numPadViewModel;
        private NumPadViewModel keyboard;
        /// <summary>
        /// Digits typed so far, kept apart from the pad's own text and never longer than four
        /// characters.
        /// </summary>
        private string pinEntered = string.Empty;
        private string errorMessage = string.Empty;

      
        public PinNumberViewModel(IPinNumberModel pinNumberModel ,IPageViewContext pageViewContext,ILanguageModel languageModel)
        {
            this.pinNumberModel = pinNumberModel;

            // The language must be read before UpdatePageTitle, which formats the title in that
            // language's culture.
            this.language = languageModel.ReturnSelectedLanguage();

            this.UpdatePageTitle(pageViewContext);
            // Next and Previous stay disabled until NextPage runs.
            this.ConfigureWizard();

           

            // Exactly four digits are required. KeyPressed builds its own string and shows it on
            // the pad, which checks it against 1111 to 9999 on Enter.
            var parameter = new Parameter
                                {
                                    ParamContent = string.Empty,
                                    ParamIdentifier = WPResUtils.Translate("EnterPin", null),
                                    MinParamLength = 4,
                                    MaxParamLength = 4,
                                    MaxParamValue = 9999,
                                    MinParamValue = 1111,
                                    DataType = Common.Controls.ControlsXCut.KeyBoardControl.Enums.KeyboardDataType.Int32,
                                };

            this.Keyboard = this.CreateKeyboard(parameter);

            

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

        public string ErrorMessage
        {
            get
            {
                return this.errorMessage;
            }
            set
            {
                this.errorMessage = value;
                this.NotifyOfPropertyChange(() => this.ErrorMessage);
            }
        }

        /// <summary>
        /// CultureInfo.GetCultureInfo throws CultureNotFoundException if the selected language's
        /// culture name is not known.
        /// </summary>
        private void UpdatePageTitle(IPageViewContext pageViewContext)
        {
            this.Description = pageViewContext
                                .Description
                                .ToString(CultureInfo.GetCultureInfo(this.language.Culture));
        }

        private void ConfigureWizard()
        {
            this.CanNext = false;
            this.CanPrevious = false;
        }

        /// <summary>
        /// Builds the pad once, and later calls ignore the parameter and return the existing pad.
        /// The pad's culture comes from the thread's current culture, while the title uses the
        /// selected language.
        /// </summary>
        public NumPadViewModel CreateKeyboard(Parameter parameter)
        {
            if (this.numPadViewModel == null)
            {
                this.numPadViewModel = new NumPadViewModel(
                    parameter,
                    CultureInfo.CurrentCulture.Name);
                this.numPadViewModel.ButtonPressed += this.ButtonPressed;
                this.numPadViewModel.KeyPressed += this.KeyPressed;
                this.numPadViewModel.InitKeys();
            }

            return this.numPadViewModel;
        }

        private void KeyPressed(object sender, EventArgs e)
        {
            // Appends the pressed key's content only while fewer than four characters are held, so
            // after 1234 a fifth press leaves 1234. Each accepted key also clears the error
            // message.
            var buttonBase = (KeypadBtnBase)sender;

            if (this.pinEntered == null || this.pinEntered.Length < 4)
            {
                this.ErrorMessage = string.Empty;
                this.pinEntered += buttonBase.CurrentContent;
                // The whole collected PIN replaces the pad's text, so the two stay in step.
                this.numPadViewModel.OutputContent = this.pinEntered;
            }
        }

        private void ButtonPressed(object sender, ButtonEventArgs e)
        {
            var button = (ActionButton)sender;

            var pinOk = false;

            if (button.Action == BtnAction.Enter)
            {
                // Only a PIN the pad let through (1111 to 9999) reaches the model.
                if (this.pinEntered == null || (this.pinEntered.Length <= 4 && this.pinEntered.Length >= 1))
                {
                    if (this.pinNumberModel.ValidateWorkshopPinNumber(this.pinEntered))
                    {
                        pinOk = true;
                    }
                }

                this.NextPage(pinOk);
            }

            // pinOk is still false here, so Escape always leaves through the auto-previous path.
            if (button.Action == BtnAction.Escape)
            {
                this.NextPage(pinOk);
            }

            if (button.Action == BtnAction.Delete)
            {
                // Delete on an empty PIN does nothing. Otherwise the last digit is removed from
                // both pinEntered and the pad, so 123 becomes 12.
                if (!string.IsNullOrEmpty(this.pinEntered))
                {
                    this.pinEntered = this.pinEntered.Substring(0, (this.pinEntered.Length - 1));
                    this.numPadViewModel.Delete();

                    if (this.pinEntered.Length < 8)
                    {
                        this.ErrorMessage = string.Empty;
                    }
                }
            }
        }

        /// <summary>
        /// A correct PIN enables Next and advances automatically; anything else leaves the
        /// sub-wizard as Previous from its first page does, so that it unsubscribes.
        /// </summary>
        private void NextPage(bool pinOk)
        {
            if (pinOk)
            {
                this.CanNext = true;
                EA.Publish(new AutoAdvanceWizardMessage());
            }
            else
            {
                // GetType gives the runtime type, so a subclass page reports its own type rather
                // than PinNumberViewModel.
                EA.Publish(new AutoPreviousWizardMessage { AllowForcedNavigationFromType = GetType() });
            }
        }
    }
}
