/*
 * Presents the licence agreement in the user's selected language and lets the wizard advance only
 * once IsAgreed is set and accept succeeds. Activation sets the culture from the language model,
 * disables both wizard buttons, translates the labels, then picks a PDF path by culture name.
 * EulaAgreed mirrors the agreement flag into EnabledAccept. AcceptEulaClick records approval and
 * reconfigures start-up through the EULA model before enabling Next and asking the wizard to
 * advance. Cancelling shuts the whole application down.
 */
using System.Linq.Expressions;
using System.Windows;
using Fenmerex.WP.Applications.WorkshopSettings.BL.Interfaces.Models;
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.PL.Interfaces;
using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Common.XCut.SyleliaExceptions;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.Messages;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.ViewModels.Pages.Generic;
using Fenmerex.WP.Resources;


namespace Fenmerex.WP.Applications.WorkshopSettings.Libraries.PL.ViewModels.Pages
{
    public class EulaViewModel : PageViewModel, IEulaViewModel
    {

        #region Member Variable
        private string acceptLabel;
        private string acceptButton;
        private string eulaText;

        private readonly IEulaModel eulaModel;
        private readonly ILanguageModel languageModel;
        private bool enabledAccept;
        private bool isAgreed;
        private ILanguage language;
        /// <summary>
        /// Set by DisplayEula from the current culture. When the culture is not listed, it keeps
        /// its previous value, which is null before any match.
        /// </summary>
        private string pdfPath;

        #endregion
        public string PDFPath
        {
            get
            { 
                return pdfPath;
            }
            set
            {
                pdfPath = value;
                // The notice passes the field, not the property, so the name raised is "pdfPath";
                // the same holds for the properties below except EnabledAccept.
                NotifyOfPropertyChange(() => pdfPath);

            }
        }

        #region Properties
        public string AcceptLabel
        {
            get
            {
                return acceptLabel;
            }
            set
            {
                acceptLabel = value;
                NotifyOfPropertyChange(() => acceptLabel);
            }
        }

        public string AcceptButton
        {
            get
            {
                return acceptButton;
            }
            set
            {
                acceptButton = value;
                NotifyOfPropertyChange(() => acceptButton);
            }
        }

        public string EulaText
        {
            get
            {
                return eulaText;
            }
            set
            {
                eulaText = value;
                NotifyOfPropertyChange(() => eulaText);
            }
        }

        public bool EnabledAccept
        {
            get
            {
                return enabledAccept;
            }
            set
            {
                enabledAccept = value;
                NotifyOfPropertyChange(() => EnabledAccept);
            }
        }

        public bool IsAgreed
        {
            get
            {
                return isAgreed;
            }
            set
            {
                isAgreed = value;
                NotifyOfPropertyChange(() => isAgreed);
            }
        }
        #endregion


        public EulaViewModel(IEulaModel eulaModel, ILanguageModel languageModel)
        {
            this.eulaModel = eulaModel;
            this.languageModel = languageModel;
        }

        #region Lifecycle
        protected override async System.Threading.Tasks.Task OnActivateAsync(System.Threading.CancellationToken cancellationToken) 
        {     
            language = languageModel.ReturnSelectedLanguage();

            // The culture must be set before the labels are translated and before DisplayEula,
            // which reads Utils.CurrentCulture to choose the file.
            Utils.SetCulture(language.Culture);
            ConfigureWizard();
            // Passing false keeps the selected language's culture. Passing true would switch to
            // en-GB before the title is translated.
            UpdatePageTitle(false);
            TranslateViewLabels();
            DisplayEula();
        }

        /// <summary>
        /// Description is translated again here, under the same culture as UpdatePageTitle, along
        /// with the two button labels.
        /// </summary>
        private void TranslateViewLabels()
        {
            Description = Utils.Translate("WPEULA");
            AcceptButton = Utils.Translate("WPNext");
            AcceptLabel = Utils.Translate("WPAccept");
        }

        private void UpdatePageTitle(bool defaultLanguage)
        {
            Utils.SetCulture(defaultLanguage ? "en-GB" : language.Culture);
            Description = Utils.Translate("WPEULA");
        }

        private void ConfigureWizard()
        {
            // Both buttons stay disabled until AcceptEulaClick succeeds, so the page cannot be
            // left by wizard navigation before acceptance.
            CanNext = false;
            CanPrevious = false;
        }

        /// <summary>
        /// Returns without action when IsAgreed is false or the model reports a non-standard user,
        /// which leaves Next disabled.
        /// </summary>
        public void AcceptEulaClick()
        {
            if (!IsAgreed) return;

            if (!eulaModel.IsStandardUser())
                return;

            // Approval is stored first. If that fails, an exception is thrown and start-up is not
            // reconfigured. If reconfiguring then fails, the exception is thrown with approval
            // already stored. Next is enabled only when both calls succeed.
            if (!eulaModel.UpdateEulaApproved())
            {
                throw new SyleliaException("Error Updating EULA", EnumErrorCode.AccessItemError, new SyleliaAppExtendedExceptionInfo());
            }

            if (!eulaModel.ReconfigureStartUp())
            {
                throw new SyleliaException("Error Reconfiguring start up", EnumErrorCode.AccessItemError, new SyleliaAppExtendedExceptionInfo());
            }
                       
            CanNext = true;
            // Raise event
            EA.Publish(new AutoAdvanceWizardMessage());          
            
        }

        /// <summary>
        /// Copies the agreement flag into EnabledAccept, so the accept control is enabled exactly
        /// while IsAgreed is true.
        /// </summary>
        public void EulaAgreed()
        {
            EnabledAccept = IsAgreed;
        }
#endregion

        private void DisplayEula()
        { 
            // Matches the full culture name, so regional variants share a file. For example,
            // de-DE, de-LU and de-CH all map to the DE file, and sr-Latn-RS maps to the EN file.
            // The field is written directly, so no PDFPath change notice is raised from here.
            switch (Utils.CurrentCulture.ToString())
            {
                case "bg-BG": pdfPath = @".\EULAS\BG_Fenmerex Optimo EULA Final.pdf";
                    break;
                case "cs-CZ": pdfPath = @".\EULAS\CZ_Fenmerex Optimo EULA Final.pdf";
                    break;
                case "da-DK": pdfPath = @".\EULAS\DK_Fenmerex Optimo EULA Final.pdf";
                    break;
                case "de-DE": pdfPath = @".\EULAS\DE_Fenmerex Optimo EULA Final.pdf";
                    break;
                case "de-LU": pdfPath = @".\EULAS\DE_Fenmerex Optimo EULA Final.pdf";
                    break;
                case "de-CH": pdfPath = @".\EULAS\DE_Fenmerex Optimo EULA Final.pdf";
                    break;
                case "en-GB": pdfPath = @".\EULAS\EN_Fenmerex Optimo EULA Final.pdf";
                    break;
                case "es-ES": pdfPath = @".\EULAS\ES_Fenmerex Optimo EULA Final.pdf";
                    break;
                case "fi-FI": pdfPath = @".\EULAS\FI_Fenmerex Optimo EULA Final.pdf";
                    break;
                case "fr-BE": pdfPath = @".\EULAS\FR_Fenmerex Optimo EULA Final.pdf";
                    break;
                case "fr-FR": pdfPath = @".\EULAS\FR_Fenmerex Optimo EULA Final.pdf";
                    break;
                case "fr-LU": pdfPath = @".\EULAS\FR_Fenmerex Optimo EULA Final.pdf";
                    break;
                case "it-IT": pdfPath = @".\EULAS\IT_Fenmerex Optimo EULA Final.pdf";
                    break;
                case "nl-BE": pdfPath = @".\EULAS\NL_Fenmerex Optimo EULA Final.pdf";
                    break;
                case "nl-NL": pdfPath = @".\EULAS\NL_Fenmerex Optimo EULA Final.pdf";
                    break;
                case "pl-PL": pdfPath = @".\EULAS\PL_Fenmerex Optimo EULA Final.pdf";
                    break;
                case "pt-PT": pdfPath = @".\EULAS\PT_Fenmerex Optimo EULA Final.pdf";
                    break;
                case "ro-RO": pdfPath = @".\EULAS\RO_Fenmerex Optimo EULA Final.pdf";
                    break;
                case "ru-RU": pdfPath = @".\EULAS\RU_Fenmerex Optimo EULA Final.pdf";
                    break;
                case "sv-SE": pdfPath = @".\EULAS\SE_Fenmerex Optimo EULA Final.pdf";
                    break;
                case "tr-TR": pdfPath = @".\EULAS\TR_Fenmerex Optimo EULA Final.pdf";
                    break;
                case "uk-UA": pdfPath = @".\EULAS\UA_Fenmerex Optimo EULA Final.pdf";
                    break;
                case "hu-HU": pdfPath = @".\EULAS\HU_Fenmerex Optimo EULA Final.pdf";
                    break;
                case "sr-Latn-RS": pdfPath = @".\EULAS\EN_Fenmerex Optimo EULA Final.pdf";
                    break;
            }
        }

        public override bool Cancel()
        {
            // Cancel here does not step back in the wizard: it asks the WPF application to shut
            // down and then returns false.
            Application.Current.Shutdown();
            return false;
        }
    }
}
