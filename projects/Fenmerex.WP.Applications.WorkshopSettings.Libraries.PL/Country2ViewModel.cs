/*
 * Wizard page that lists countries as paginated image buttons, marks the one matching the stored
 * selection, and saves a new choice when a button is clicked. On activation it rebuilds the
 * buttons from the model's option pairs and reads the selected country and language. It enables
 * Next only when the stored country has a non-zero reference. A click writes the button name into
 * the injected country object and saves it through the model. It then sets
 * FieldToEdit.IsNewCountry and publishes an auto-advance message. If the view is attached while
 * that flag is set, the page advances again. Cancel is refused with a restart dialog while a new
 * language is pending.
 */
using System;
using Caliburn.Micro;
using Fenmerex.WP.Applications.WorkshopSettings.BL.Interfaces.Models;
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.BL.Models.Messages;
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.PL.Interfaces;
using Fenmerex.WP.Common.Controls.MKIIIButtonLib.Models;
using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Common.XCut.SyleliaExceptions;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.Messages;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.ViewModels.Pages.Generic;
using Fenmerex.WP.Resources.Properties;
using Fenmerex.WP.Themes;

namespace Fenmerex.WP.Applications.WorkshopSettings.Libraries.PL.ViewModels.Pages
{
    public class Country2ViewModel : PageViewModel, ICountry2ViewModel
    {
        /// <summary>
        /// Resource dictionary path used both for the initial image lookup and as each button's
        /// ImageResDict.
        /// </summary>
        private const string T19_RESDICT = "/Images/T19/T19";

        private ICountry selectedCountry;
        /// <summary>
        /// Holds the injected country instance from activation onward, and CountryClick changes its
        /// description before saving it.
        /// </summary>
        private ICountry updateCountry;
        private ILanguage selectedLanguage;
        
        /// <summary>
        /// PopulateCountryOptions assigns the field directly, bypassing this setter, so the change
        /// notification comes from UpdateSelectedLanguage.
        /// </summary>
        private PaginatedObservableCollection<SelectableButton> _options = 
            new PaginatedObservableCollection<SelectableButton>();
        public PaginatedObservableCollection<SelectableButton> Options
        {
            get
            {
                return _options;
            }
            set
            {
                _options = value;

                NotifyOfPropertyChange(() => Options);
            }
        }

        private readonly ICountryModel countryModel;
        private readonly ICountry country;

        private readonly IRestartDialogModel restartDialogModel;

        public Country2ViewModel(ICountryModel countryModel, ICountry country, IRestartDialogModel restartDialogModel)
        {
            this.restartDialogModel = restartDialogModel;
            this.countryModel = countryModel;
            this.country = country;
        }

        protected override async System.Threading.Tasks.Task OnActivateAsync(System.Threading.CancellationToken cancellationToken)
        {
            // The buttons must exist before UpdateSelectedLanguage, which walks Options to mark
            // the stored country.
            PopulateCountryOptions();

            selectedCountry = countryModel.ReturnSelectedCountry();
            selectedLanguage = countryModel.ReturnSelectedLanguage();

            updateCountry = country;

            // Receives the country description, not a language; it is matched against the button
            // names.
            UpdateSelectedLanguage(selectedCountry.CountryDescription);

            UpdatePageTitle();

            // A CountryRef of 0 counts as no country chosen, so Next stays disabled until a button
            // is clicked.
            ConfigureWizardMenu(selectedCountry.CountryRef != 0);
        }

        protected override void OnViewAttached(object view, object context)
        {
            // IsNewCountry is set by CountryClick and not cleared here, so attaching the view
            // again after a click triggers another auto-advance.
            if (ViewModelHelper.FieldToEdit.IsNewCountry)
            {
                CanNext = true;

                EA.Publish(new AutoAdvanceWizardMessage());
            }            
        }

        private void UpdatePageTitle()
        {             
            Description = WPResources.Country; 
        }

        /// <summary>
        /// Matching ignores case, and two aliases are accepted. For example, "United Kingdom"
        /// lowers to "united kingdom" and selects the button named "uk", and every other button is
        /// deselected.
        /// </summary>
        private void UpdateSelectedLanguage(string languageName)
        {
            foreach (SelectableButton option in Options)
            {
                if (languageName.ToLower().Equals(option.Name.ToLower()))
                {
                    option.Selected = true;
                }
                else if (languageName.ToLower().Equals("united kingdom") &&
                         option.Name.ToLower().Equals("uk"))
                {
                    option.Selected = true;
                }
                else if (languageName.ToLower().Equals("russian federation") &&
                         option.Name.ToLower().Equals("russia"))
                {
                    option.Selected = true;
                }
                else
                {
                    option.Selected = false;
                }
            }

            // The buttons' contents changed but the collection was not reassigned, so the
            // notification is raised by name before the parent is refreshed.
            NotifyOfPropertyChange("Options");

            ParentRefresh();
        }

        private void PopulateCountryOptions()
        {
            var countryOptions = countryModel.GetCountry2Options();

            // A new collection replaces the old one on each activation, discarding earlier
            // selection flags; each page holds 15 buttons.
            _options = new PaginatedObservableCollection<SelectableButton> { PageSize = 15 };

            foreach (var option in countryOptions)
            {
                // Lowered with the en-GB culture, and the lowered key becomes the button name and
                // part of the image keys. For example, a key of "France" gives the name "france"
                // and the key "svg_france_btn_up".
                var countryDescription = option.Key.ToLower(System.Globalization.
                        CultureInfo.CreateSpecificCulture("en-GB"));

                var button = new SelectableButton
                {
                    Name = countryDescription,
                    AssociatedText = option.Value,
                    Width = ScreenSize.ScaleWidth(200),
                    Height = ScreenSize.ScaleHeight(57),
                    DynamicImageLoadingEnabled = true,
                    ImageResDict = T19_RESDICT,
                    StartingBackgroundState = CustomButtonStartingState.Active,
                    CurrentBackground =
                        SharedResources.TryFindSvgImgSrcResource
                        ("svg_" + countryDescription + "_btn_up", T19_RESDICT, "Fenmerex.WP.Themes"),
                    ActiveBackgroundResKey = "svg_" + countryDescription + "_btn_up",
                    PressedBackgroundResKey = "svg_" + countryDescription + "_btn_down",                    
                    Selected = false,                                                         
                    IsEnabled = true,
                    FontWeight = default(System.Windows.FontWeight)
                };

                _options.Add(button);
            }

            // Starts on the first page.
            _options.CurrentPage = 0;
        }

        public void CountryClick(SelectableButton buttonParameter)
        {
            // The button name is the lowered key, so the stored description is lowercase, for
            // example "uk".
            updateCountry.CountryDescription = buttonParameter.Name;

            UpdateSelectedLanguage(buttonParameter.Name);

            // On a failed save this throws with the error code and the attempted description, so
            // the flag and the auto-advance below are skipped.
            if (!countryModel.UpdateCountry(updateCountry))
            {
                throw new SyleliaCommunicationException("Problem saving country", EnumErrorCode.ERRMDLWSUPDATECOUNTRY,
                                                    new SyleliaAppExtendedExceptionInfo
                                                        {
                                                            SupportingData =
                                                                "Update Country = " + updateCountry.CountryDescription
                                                        });
            }

            selectedCountry = countryModel.ReturnSelectedCountry();

            ViewModelHelper.FieldToEdit.IsNewCountry = true;

            CanNext = true;

            EA.Publish(new AutoAdvanceWizardMessage());                 
        }

        /// <summary>
        /// Previous is always allowed; Next follows the caller's check.
        /// </summary>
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
                EA.Publish(new RestartDialogWizardMessage(restartDialogModel));

                return false;
            }

            return true;
        }
    }
}
