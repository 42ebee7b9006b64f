namespace Fenmerex.WP.Applications.WorkshopSettings.Libraries.PL.ViewModels.Pages
{
    using Common.Controls.ControlsXCut.KeyBoardControl.Enums;
    using Common.Controls.KeyboardControl.BL.Models;
    using Common.Controls.KeyboardControl.PL.ViewModels;
    using Common.Helpers.CaliburnMicroExtensions;
    using Fenmerex.WP.Applications.WorkshopSettings.BL.Interfaces.Models;
    using Common.XCut.Enum;
    using Common.XCut.SyleliaExceptions;
    using DA.Interfaces.DataModels;
    using Frameworks.WizardFramework.Libraries.Messages;
    using Interfaces;
    using System.Windows;
    using Frameworks.WizardFramework.Libraries.PL.Base.ViewModels.Pages.Generic;

    public class AddressUpdateViewModel : PageViewModel, IAddressUpdateViewModel
    {
        /// <summary>
        /// The highlight strings hold visibility names; RemoveRowHighlights and the AddressNClick
        /// methods together keep exactly one row marked visible after any click.
        /// </summary>
        private const string FocusVisible = "Visible";
        private const string FocusHidden = "Hidden";

        private readonly ICompanyDetailsModel companyDetailsModel;
        private readonly IAddressUpdateModel addressUpdateModel;
        private readonly ILanguageModel languageModel;

        /// <summary>
        /// Holds the keyboard built by CreateKeyboard so that the caps lock, shift and toggle
        /// handlers can reach it; Keyboard exposes the same instance to the view.
        /// </summary>
        private KeyboardViewModel keyboardViewModel;
        private KeyboardViewModel keyboard;
        private string focus1Visible = FocusHidden;
        private string focus2Visible = FocusHidden;
        private string focus3Visible = FocusHidden;
        private string focus4Visible = FocusHidden;
        private string addressLine1Text;
        private string addressLine2Text;
        private string addressLine3Text;
        private string addressLine4Text;
        private ILanguage language;
        private string errorText;

        public AddressUpdateViewModel(ICompanyDetailsModel companyDetailsModel, IAddressUpdateModel addressUpdateModel,ILanguageModel languageModel)
        {
            this.companyDetailsModel = companyDetailsModel;
            this.addressUpdateModel = addressUpdateModel;
            this.languageModel = languageModel;
        }
        /// <summary>
        /// The language must be read before CreateKeyboard, because the keyboard is built with the
        /// language's culture. The parameter starts the keyboard with empty content, accepts up to
        /// 10000 characters and asks for no validation.
        /// </summary>
        protected override async System.Threading.Tasks.Task OnActivateAsync(System.Threading.CancellationToken cancellationToken)
        {
            language = languageModel.ReturnSelectedLanguage();
            Parameter parameter = new Parameter
            {
                ParamContent = string.Empty,
                MinParamLength = 0,
                MaxParamLength = 10000,
                ValidationRequired = false
            };
            this.Keyboard = this.CreateKeyboard(parameter);

            // PopulateCompanyDetails has to run before UpdateBusinessModel, because
            // UpdateBusinessModel copies the text properties into the model.
            this.PopulateCompanyDetails();
            this.UpdateBusinessModel();
            this.Address1Click();
            this.ResetErrorText();

        }

       
        public KeyboardViewModel Keyboard{get{return this.keyboard;}set{this.keyboard = value;this.NotifyOfPropertyChange(() => this.Keyboard);}}
        public string Focus1Visible{get{return this.focus1Visible;}set{this.focus1Visible = value;this.NotifyOfPropertyChange(() => this.Focus1Visible);}}
        public string Focus2Visible{get{return this.focus2Visible;}set{this.focus2Visible = value;this.NotifyOfPropertyChange(() => this.Focus2Visible);}}
        public string Focus3Visible{get{return this.focus3Visible;}set{this.focus3Visible = value;this.NotifyOfPropertyChange(() => this.Focus3Visible);}}
        public string Focus4Visible{get{return this.focus4Visible;}set{this.focus4Visible = value;this.NotifyOfPropertyChange(() => this.Focus4Visible);}}
        public string AddressLine1Text{get{return this.addressLine1Text;}set{this.addressLine1Text = value;this.NotifyOfPropertyChange(() => this.AddressLine1Text);}}
        public string AddressLine2Text{get{return this.addressLine2Text;}set{this.addressLine2Text = value;this.NotifyOfPropertyChange(() => this.AddressLine2Text);}}
        public string AddressLine3Text{get{return this.addressLine3Text;}set{this.addressLine3Text = value;this.NotifyOfPropertyChange(() => this.AddressLine3Text);}}
        public string AddressLine4Text{get{return this.addressLine4Text;}set{this.addressLine4Text = value;this.NotifyOfPropertyChange(() => this.AddressLine4Text);}}
        public string ErrorText{get{return this.errorText;}set{this.errorText = value;this.NotifyOfPropertyChange(() => this.ErrorText);}}

        /// <summary>
        /// Reads all four lines back from the model after each edit, so the view shows the model's
        /// result (for example a refused character) and not a local copy.
        /// </summary>
        private void UpdateView()
        {
            this.AddressLine1Text = this.addressUpdateModel.AddressDetails.AddressLine1;
            this.AddressLine2Text = this.addressUpdateModel.AddressDetails.AddressLine2;
            this.AddressLine3Text = this.addressUpdateModel.AddressDetails.AddressLine3;
            this.AddressLine4Text = this.addressUpdateModel.AddressDetails.AddressLine4;
        }
    
        private void PopulateCompanyDetails()
        {
            ICompanyDetails companyDetails = this.companyDetailsModel.ReturnCompanyDetails();
            this.AddressLine1Text = companyDetails.AddressLine1;
            this.AddressLine2Text = companyDetails.AddressLine2;
            this.AddressLine3Text = companyDetails.AddressLine3;
            this.AddressLine4Text = companyDetails.AddressLine4;
        }

       /// <summary>
       /// The ButtonPressed and KeyPressed handlers are attached before InitKeys runs. The top
       /// panel of the keyboard is hidden on this page.
       /// </summary>
       public KeyboardViewModel CreateKeyboard(Parameter parameter)
        {
            this.keyboardViewModel = new KeyboardViewModel(parameter, this.language.Culture, KeyboardInputType.Full);
            this.keyboardViewModel.ButtonPressed += this.ButtonPressed;
            this.keyboardViewModel.KeyPressed += this.KeyPressed;
            this.keyboardViewModel.InitKeys();
            this.keyboardViewModel.TopPanelVisibility = Visibility.Hidden;
            return keyboardViewModel;
        }
        private void RemoveRowHighlights()
        {
            this.Focus1Visible = FocusHidden;
            this.Focus2Visible = FocusHidden;
            this.Focus3Visible = FocusHidden;
            this.Focus4Visible = FocusHidden;
        }

        /// <summary>
        /// Each AddressNClick clears the error, marks only its own row and tells the model which
        /// line later characters and backspaces go to.
        /// </summary>
        public void Address1Click()
        {
            this.ResetErrorText();
            this.RemoveRowHighlights();
            this.Focus1Visible = FocusVisible;
            this.addressUpdateModel.SetUpdateLine(EnumAddressLineUpdate.AddressLine1);
        }

        public void Address2Click()
        {
            this.ResetErrorText();
            this.RemoveRowHighlights();
            this.Focus2Visible = FocusVisible;
            this.addressUpdateModel.SetUpdateLine(EnumAddressLineUpdate.AddressLine2);
        }

        public void Address3Click()
        {
            this.ResetErrorText();
            this.RemoveRowHighlights();
            this.Focus3Visible = FocusVisible;
            this.addressUpdateModel.SetUpdateLine(EnumAddressLineUpdate.AddressLine3);
        }

        public void Address4Click()
        {
            this.ResetErrorText();
            this.RemoveRowHighlights();
            this.Focus4Visible = FocusVisible;
            this.addressUpdateModel.SetUpdateLine(EnumAddressLineUpdate.AddressLine4);
        }

        private void ResetErrorText()
        {
            this.ErrorText = string.Empty;
        }

        /// <summary>
        /// Letter keys send the key as sender, so the cast takes its current content. Unlike
        /// ButtonPressed, this copies the model's error text after the update, so a message from
        /// the model stays shown until the next click or button.
        /// </summary>
        private void KeyPressed(object sender, System.EventArgs e)
        {
            Letter btn = (Letter)sender;
            this.addressUpdateModel.ProcessNewCharacter(btn.CurrentContent);
            this.UpdateView();
            this.ErrorText = this.addressUpdateModel.ErrorText;
        }

        /// <summary>
        /// The error is cleared before any action runs. Each press has a single Action value, so at
        /// most one of the checks below matches. Space is passed to the model as an ordinary
        /// character, and backspace goes through the model as well.
        /// </summary>
        private void ButtonPressed(object sender, ButtonEventArgs e)
        {
            this.ResetErrorText();

            ActionButton btn = (ActionButton)sender;

            if (btn.Action == BtnAction.Space)
            {
                this.addressUpdateModel.ProcessNewCharacter(" ");
                this.UpdateView();
            }

            if (btn.Action == BtnAction.CapsLock)
            {
                this.ToggleCapsLock();
            }

            if (btn.Action == BtnAction.Backspace)
            {
                this.addressUpdateModel.ProcessBackspace();
                this.UpdateView();
            }

            if (btn.Action == BtnAction.Shift)
            {
                this.ToggleShift();
            }

            if (btn.Action == BtnAction.Tab)
            {
                this.ProcessTabKey();
            }

            if (btn.Action == BtnAction.Enter)
            {
               this.ProcessEnterKey();
            }

            if (btn.Action == BtnAction.Escape)
            {
               this.ProcessEscapeKey();
            }

            if (btn.Action == BtnAction.Switch)
            {
                this.Toggle();
            }
        }

        /// <summary>
        /// Nothing happens when UpdateCompanyDetails returns false: the page stays open and the
        /// error text is not refreshed here. On success the workshop location flag is reset, then
        /// the page closes and the wizard advances.
        /// </summary>
        private void ProcessEnterKey()
        {
            if (this.addressUpdateModel.UpdateCompanyDetails())
            {
                var location = this.addressUpdateModel.ResetWorkshopLocationFlag();
                this.TryCloseAsync();
                this.NextPage();
            }
        }

        /// <summary>
        /// Advances without calling UpdateCompanyDetails, so only a successful Enter saves the
        /// edited lines through the model.
        /// </summary>
        private void ProcessEscapeKey()
       {
            this.NextPage();
       }

        private void ToggleCapsLock()
        {
            this.keyboardViewModel.CapsLock();
        }

        private void ToggleShift()
        {
            this.keyboardViewModel.Shift();
        }

        private void Toggle()
        {
            this.keyboardViewModel.Toggle();
        }

        private void ProcessTabKey()
        {
            switch (this.addressUpdateModel.CurrentAddressLineUpdate)
            {
                case EnumAddressLineUpdate.AddressLine1:
                    this.Address2Click();
                    break;

                case EnumAddressLineUpdate.AddressLine2:
                    this.Address3Click();
                    break;

                case EnumAddressLineUpdate.AddressLine3:
                    this.Address4Click();
                    break;

                case EnumAddressLineUpdate.AddressLine4:
                    this.Address1Click();
                    break;
            }
        }
        
        private void UpdateBusinessModel()
        {
            this.addressUpdateModel.AddressDetails.AddressLine1 = this.AddressLine1Text;
            this.addressUpdateModel.AddressDetails.AddressLine2 = this.AddressLine2Text;
            this.addressUpdateModel.AddressDetails.AddressLine3 = this.AddressLine3Text;
            this.addressUpdateModel.AddressDetails.AddressLine4 = this.AddressLine4Text;
        }

        /// <summary>
        /// Enables Next and then publishes AutoAdvanceWizardMessage through the event aggregator so
        /// that the wizard moves to the next page.
        /// </summary>
        private void NextPage()
        {
            this.CanNext = true;
            EA.Publish(new AutoAdvanceWizardMessage());
        }
    }
}
