/*
 * Shows a paged grid of country buttons, marks the one matching the stored country, and saves the
 * user's pick through the country model. Each activation rebuilds the buttons from
 * GetCountry3Options, reads the current selection back and highlights its button. Next is enabled
 * only when the stored country has a non-zero CountryRef. A click writes the chosen name into the
 * injected country object, saves it and auto-advances the wizard, throwing if the save fails. Two
 * flags on ViewModelHelper.FieldToEdit change the flow: IsNewCountry skips the page once when its
 * view attaches, and IsNewLanguage turns Cancel into a restart prompt.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Caliburn.Micro;
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.BL.Models.Messages;
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.Messages;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.ViewModels.Pages.Generic;
using Fenmerex.WP.Applications.WorkshopSettings.BL.Interfaces.Models;
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.PL.Interfaces;
using Fenmerex.WP.Common.Controls.MKIIIButtonLib.Models;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Common.XCut.SyleliaExceptions;
using Fenmerex.WP.Resources.Properties;
using Fenmerex.WP.Themes;


namespace Fenmerex.WP.Applications.WorkshopSettings.Libraries.PL.ViewModels.Pages
{       
    public class Country3ViewModel : PageViewModel, ICountry3ViewModel
    {
        /// <summary>
        /// Resource dictionary path shared by every button for loading its up and down SVG images.
        /// </summary>
        private const string T19_RESDICT = @"/Images/T19/T19";

        private ICountry selectedCountry;
        /// <summary>
        /// Refers to the constructor's country instance, so CountryClick edits that object in place
        /// before handing it to UpdateCountry.
        /// </summary>
        private ICountry updateCountry;
        private ILanguage selectedLanguage;
        public PaginatedObservableCollection<SelectableButton> Options
        {
            get { return _options; }
            set
            {
                _options = value;
                NotifyOfPropertyChange(() => Options);
            }
        }
        private PaginatedObservableCollection<SelectableButton> _options = new PaginatedObservableCollection<SelectableButton>();
        private readonly ICountryModel countryModel;
        private readonly ICountry country;
        private readonly IRestartDialogModel restartDialogModel;

        public Country3ViewModel(ICountryModel countryModel, ICountry country, IRestartDialogModel restartDialogModel)
            : base()
        {
            this.restartDialogModel = restartDialogModel;
            this.countryModel = countryModel;
            this.country = country;
        }

        protected override async System.Threading.Tasks.Task OnActivateAsync(System.Threading.CancellationToken cancellationToken)
        {
            // Rebuilt on every activation, which also drops any Selected flags left from a
            // previous visit.
            PopulateCountryOptions();
            selectedCountry = countryModel.ReturnSelectedCountry();
            selectedLanguage = countryModel.ReturnSelectedLanguage();
            updateCountry = country;
            // Passes the stored country's description, which UpdateSelectedLanguage matches
            // against the lower-cased button names.
            UpdateSelectedLanguage(selectedCountry.CountryDescription);
            UpdatePageTitle();
            // A CountryRef of 0 counts as no country chosen, so Next stays disabled until the user
            // clicks one.
            ConfigureWizardMenu(selectedCountry.CountryRef == 0 ? false : true);
        }

        protected override void OnViewAttached(object view, object context)
        {
            //AutoAdvance
            if (ViewModelHelper.FieldToEdit.IsNewCountry)
            {
                // Cleared before publishing, so a later attach of the view does not skip the page
                // again.
                ViewModelHelper.FieldToEdit.IsNewCountry = false;

                CanNext = true;
                EA.Publish(new AutoAdvanceWizardMessage());
            }
        }
                
        private void UpdatePageTitle()
        {
            Description = WPResources.Country;
        }

        private void UpdateSelectedLanguage(string languageName)
        {
            // Comparison uses lower-cased text, so "United Kingdom" selects the button named "uk"
            // and "Russian Federation" selects "russia". Every button that does not match is
            // explicitly deselected. A null languageName throws here.
            foreach (SelectableButton button in Options)
            {
                if (languageName.ToLower().Equals(button.Name.ToLower()))
                {
                    button.Selected = true;
                }
                //United Kingdom -> UK mapping
                else if (languageName.ToLower().Equals("united kingdom") && button.Name.ToLower().Equals("uk"))
                {
                    button.Selected = true;
                }
                else if (languageName.ToLower().Equals("russian federation") && button.Name.ToLower().Equals("russia"))
                {
                    button.Selected = true;
                }
                else
                {
                    button.Selected = false;
                }
            }
            // Raised by name because the buttons were changed in place rather than the collection
            // being replaced.
            NotifyOfPropertyChange("Options");
            ParentRefresh();
        }

        private void PopulateCountryOptions()
        {
            var countryOptions = countryModel.GetCountry3Options();
            //create button for each country returned
            _options = new PaginatedObservableCollection<SelectableButton>{PageSize = 15};
            foreach (KeyValuePair<string, string> country in countryOptions)
            {
                // Lower-cased with a fixed en-GB culture, so the button name, the resource keys
                // and the comparisons in UpdateSelectedLanguage do not depend on the machine's
                // culture. For example, a key of "France" gives the keys "svg_france_btn_up" and
                // "svg_france_btn_down".
                string countryName = country.Key.ToLower(CultureInfo.CreateSpecificCulture("en-GB"));

                SelectableButton customSelectableBtn = new SelectableButton()
                {
                    Name = countryName,
                    AssociatedText = country.Value,                    
                    Width = ScreenSize.ScaleWidth(200),
                    Height = ScreenSize.ScaleHeight(57),
                    DynamicImageLoadingEnabled = true,
                    ImageResDict = T19_RESDICT,
                    StartingBackgroundState = Common.Controls.MKIIIButtonLib.Models.CustomButtonStartingState.Idle,
                    CurrentBackground = SharedResources.TryFindSvgImgSrcResource("svg_" + countryName + "_btn_up", T19_RESDICT, "Fenmerex.WP.Themes"),
                    ActiveBackgroundResKey = "svg_" + countryName + "_btn_up",
                    PressedBackgroundResKey = "svg_" + countryName + "_btn_down",
                    Selected = false,
                    IsEnabled = true,
                    FontWeight = new FontWeight()
                };

                //add the button to the collection
                Options.Add(customSelectableBtn);
            }

            // Starts the view on the first page of buttons.
            Options.CurrentPage = 0;
        }

        public void CountryClick(SelectableButton buttonParameter)
        {
            // The button name is already lower-cased, so the saved description is lower case too.
            updateCountry.CountryDescription = buttonParameter.Name;
            UpdateSelectedLanguage(buttonParameter.Name);
            //Update selected country storage
            if (!countryModel.UpdateCountry(updateCountry))
            {
                var internalMessage = "Problem saving country";
                var errorCode = EnumErrorCode.Internal_Developer_Exception;
                var syleliaAppExInfo = new SyleliaAppExtendedExceptionInfo { SupportingData = $"Update Country = {updateCountry.CountryDescription}" };
                // A failed save stops here: selectedCountry is not reloaded and the wizard does
                // not advance.
                throw new SyleliaCommunicationException(internalMessage, errorCode, syleliaAppExInfo);
            }
            selectedCountry = countryModel.ReturnSelectedCountry();
            // Enables Next before the auto-advance message below moves on to the next page.
            ConfigureWizardMenu(true);

            // We are done --> move to next page
            CanNext = true;
            EA.Publish(new AutoAdvanceWizardMessage());
        }

        private void ConfigureWizardMenu(bool allowNext)
        {
            CanPrevious = true;
            CanNext = allowNext;
            ParentRefresh();
        }

        public override bool Cancel()
        {
            if (ViewModelHelper.FieldToEdit.IsNewLanguage)
            {
                // Shows the restart dialog built from restartDialogModel instead of cancelling
                // normally.
                EA.Publish(new RestartDialogWizardMessage(restartDialogModel));

                //Block the default message from being generated
                return false;
            }
            // Without the IsNewLanguage flag, the normal cancel goes ahead.
            return true;
        }
        
    }
}
