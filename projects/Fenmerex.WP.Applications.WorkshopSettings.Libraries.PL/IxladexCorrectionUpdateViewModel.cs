/*
 * Wizard page that edits one whole-number entry of a correction table on a numeric pad and stores
 * it in the database through the table model. The constructor builds the pad from the fixed limits
 * in DetermineParameterSettings. Each activation loads the model's ValueToEdit into the pad. The
 * pad's Enter handler parses the text back into ValueToEdit and then asks the model to save. A
 * successful save sets UpdateStatus and closes the nested sub-wizard, a failed save throws, and
 * Escape closes it without saving.
 */
using System;
using Caliburn.Micro;
using Fenmerex.WP.Applications.WorkshopSettings.BL.Interfaces.Models;
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.PL.Interfaces;
using Fenmerex.WP.Common.Controls.ControlsXCut.KeyBoardControl.Enums;
using Fenmerex.WP.Common.Controls.KeyboardControl.BL.Models;
using Fenmerex.WP.Common.Controls.KeyboardControl.PL.ViewModels;
using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Common.XCut.SyleliaExceptions;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.Messages;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.ViewModels.Pages.Generic;
using WPAppLang = Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.Interfaces.DataModels;
using WPRes = Fenmerex.WP.Resources;
using WPResUtils = Fenmerex.WP.Resources.Utils;


namespace Fenmerex.WP.Applications.WorkshopSettings.Libraries.PL.ViewModels.Pages
{
    public class IxladexCorrectionUpdateViewModel : PageViewModel, INumberUpdateViewModel
    {
        private NumPadViewModel keyboard;
        private readonly WPAppLang.ILanguage language;
        private IIxladexCorrectionTableModel model;

        public IxladexCorrectionUpdateViewModel(IIxladexCorrectionTableModel model, ILanguageModel languageModel)
        {
            // A null model is not stored, so the field stays null and OnActivateAsync or Enter
            // would then fail with a NullReferenceException.
            if (model != null)
            {
                this.model = model;
            }

            // The selected language supplies the pad's culture in CreateKeyboard.
            this.language = languageModel.ReturnSelectedLanguage();

            var parameter = this.DetermineParameterSettings();

            // CreateKeyboard already stores the pad in the field. Assigning it through Keyboard
            // raises the change notification.
            this.Keyboard = this.CreateKeyboard(parameter);

            // Next stays disabled, and the page is left through NextPage from the pad's Enter or
            // Escape.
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
        
        /// <summary>
        /// Builds the pad only once. While a pad exists, the parameter is ignored and the same
        /// instance is returned, so the handlers are never subscribed twice. InitKeys runs after
        /// the subscriptions.
        /// </summary>
        public NumPadViewModel CreateKeyboard(Parameter parameter)
        {
            if (this.keyboard == null)
            {
                this.keyboard = new NumPadViewModel(parameter, this.language.Culture);
                this.keyboard.ButtonPressed += this.ButtonPressed;
                this.keyboard.KeyPressed += this.KeyPressed;
                this.keyboard.InitKeys();
            }

            return this.keyboard;
        }

        protected override async System.Threading.Tasks.Task OnActivateAsync(System.Threading.CancellationToken cancellationToken)
        {
            // Runs on every activation and copies the model's current value into both the pad's
            // parameter and its visible text, so a stored 1234 shows as 1234, ready to edit.
            this.keyboard.Parameter.ParamContent = this.model.ValueToEdit.ToString();
            this.keyboard.OutputContent = this.model.ValueToEdit.ToString();
        }

        private void KeyPressed(object sender, EventArgs e)
        {
        }

        private void ButtonPressed(object sender, ButtonEventArgs e)
        {
            // The cast throws InvalidCastException for a sender that is not an ActionButton. The
            // three action checks are independent, and a button matches at most one of them.
            var button = (ActionButton)sender;

            if (button.Action == BtnAction.Delete)
            {
                this.keyboard.Delete();
            }

            if (button.Action == BtnAction.Enter)
            {
                // The pad lets through only whole numbers from 1000 to 32767, which ushort holds.
                this.model.ValueToEdit = ushort.Parse(this.keyboard.OutputContent);

                // UpdateStatus is set only after a successful save, just before the sub-wizard
                // closes. A failed save throws instead and leaves ValueToEdit at the new value.
                if (this.model.UpdateCorrectionTableInDatabase())
                {
                    this.model.UpdateStatus = true;
                    NextPage();
                }
                else
                {
                    throw new SyleliaException("Failed to update correction value in database", EnumErrorCode.Configuration_CouldNot_UpdateFirmware);
                }
            }

            if (button.Action == BtnAction.Escape)
            {
                // Escape closes the nested sub-wizard with the same message as a save, without
                // writing ValueToEdit or touching the database.
                NextPage();
            }
        }

        private void UpdateDisplay()
        {
        }

        private static void NextPage()
        {
            EA.Publish(new NestedSubWizardDoneMessage());
        }

        /// <summary>
        /// Allows four or five digits between 1000 and 32767 (the most the table's short cells
        /// hold), so for example 1234 and 12345 are accepted and 999 is not.
        /// </summary>
        private Parameter DetermineParameterSettings()
        {
            var baseCorrectionParameter = new Parameter
                                              {
                                                  ParamContent = string.Empty,
                                                  ParamIdentifier = WPRes.Properties.WPResources.WPIxladexSpecificFactor,
                                                  MinParamLength = 4,
                                                  MaxParamLength = 5,
                                                  MaxParamValue = short.MaxValue,
                                                  MinParamValue = 1000,
                                                  DataType = KeyboardDataType.Int32,
                                              };

            // Besides returning the limits, this also sets the page's Description.
            this.Description = WPRes.Properties.WPResources.WPIxladexSpecificFactor;

            return baseCorrectionParameter;
        }
   }
}
