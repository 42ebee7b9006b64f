/*
 * Shows a paged grid of country buttons for a settings wizard page, highlights the stored country,
 * and saves a new choice when a button is clicked. Activation builds the buttons from
 * countryModel. It then either shuts the application down, when a standard user has not signed the
 * EULA, or loads the stored country and marks its button. CountryClick must follow activation,
 * because it writes into updateCountry, which activation assigns from the injected country. A
 * successful save sets the shared IsNewCountry flag and asks the wizard to advance.
 */
using Caliburn.Micro;
using Fenmerex.WP.Applications.WorkshopSettings.BL.Interfaces.Models;
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.BL.Models.Messages;
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.PL.Interfaces;
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.PL.ViewModels;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Common.Controls.MKIIIButtonLib.Models;
using Fenmerex.WP.Common.XCut.SyleliaExceptions;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.ViewModels.Pages.Generic;
using Fenmerex.WP.Resources;
using Fenmerex.WP.Resources.Properties;
using Fenmerex.WP.Themes;
using System;
using System.Globalization;
using System.Windows;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.Messages;
using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;

namespace Fenmerex.WP.Applications.WorkshopSettings.Libraries.PL.ViewModels.Pages
{
    public class Country1ViewModel : PageViewModel, ICountry1ViewModel
    {
        /// <summary>
        /// Resource dictionary path that both the button image settings and the initial background
        /// lookup in PopulateCountryOptions point at.
        /// </summary>
        private const string T19_RESDICT = "/Images/T19/T19";

        /// <summary>
        /// The selected country details that have been chosen for application
        /// </summary>
        private ICountry selectedCountry;
        /// <summary>
        /// The country details that will be used to update the application country
        /// </summary>
        private ICountry updateCountry;
        /// <summary>
        /// The country details used for updates
        /// </summary>
        private readonly ICountry country;
        /// <summary>
        /// The selected language details that have been chosen for application
        /// </summary>
        private ILanguage selectedLanguage;       
        /// <summary>
        /// The eula model
        /// </summary>
        private readonly IEulaModel eulaModel;
        /// <summary>
        /// The country model
        /// </summary>
        private readonly ICountryModel countryModel;
        /// <summary>
        /// The restart dialog model
        /// </summary>
        private readonly IRestartDialogModel restartDialogModel;
        /// <summary>
        /// Has the EULA been agreed to
        /// </summary>
        private bool eulaOk;
        /// <summary>
        /// The country options
        /// </summary>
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
        /// <summary>
        /// PopulateCountryOptions replaces this through the field, so the rebuild raises no Options
        /// notification of its own; UpdateSelectedLanguage raises one later on the activation path
        /// that continues.
        /// </summary>
        private PaginatedObservableCollection<SelectableButton> _options = new PaginatedObservableCollection<SelectableButton>();

        /// <summary>
        /// Initializes a new instance of the <see cref="Country1ViewModel"/> class.
        /// </summary>
        /// <param name="countryModel">The country model.</param>
        /// <param name="country">The country.</param>
        /// <param name="restartDialogModel">The restart dialog model.</param>
        /// <param name="eulaModel">The eula model.</param>
        public Country1ViewModel(
            ICountryModel countryModel, 
            ICountry country,
            IRestartDialogModel restartDialogModel,
            IEulaModel eulaModel)
        {
            this.countryModel = countryModel;
            this.country = country;
            this.restartDialogModel = restartDialogModel;
            this.eulaModel = eulaModel;
        }

        protected override async System.Threading.Tasks.Task OnActivateAsync(System.Threading.CancellationToken cancellationToken)
        {
            PopulateCountryOptions();

            // Only a standard user without a signed EULA is refused; any other user passes, signed
            // or not. A refused user gets no dialog here: the whole application shuts down.
            if (eulaModel.IsStandardUser() && !eulaModel.IsEulaSigned())
            {
                eulaOk = false;
            }
            else
            {
                eulaOk = true;
            }
            if (eulaOk)
            {
                selectedCountry = countryModel.ReturnSelectedCountry();
                selectedLanguage = countryModel.ReturnSelectedLanguage();
                // updateCountry is the injected instance, not the stored one, so CountryClick
                // edits and saves that object.
                updateCountry = country;
                // The stored description is matched against button names, so the stored country's
                // button is shown selected on arrival.
                UpdateSelectedLanguage(selectedCountry.CountryDescription);
                UpdatePageTitle();
                ConfigureWizardMenu(true);
            }
            else
            {
                System.Windows.Application.Current.Shutdown();
            }
        }

        private void UpdatePageTitle()
        {
            Description = WPResources.Country;
        }

        /// <summary>
        /// Updates the country buttons when a country is selected
        /// </summary>
        /// <param name="languageName">Name of the selected country</param>
        private void UpdateSelectedLanguage(string languageName)
        {
            // Matching ignores case and works by containment, so a description such as 'czech
            // republic' selects a button named 'czech'. Every button whose name occurs anywhere in
            // the description is selected, so more than one can be. A null languageName throws
            // here.
            foreach (var b in Options)
            {
                if (languageName.ToLower().Contains(b.Name.ToLower()))
                {
                    b.Selected = true;
                }
                else if (languageName.ToLower().Equals("czech republic") && b.Name.ToLower().Equals("czech"))
                {
                    b.Selected = true;
                }
                else
                {
                    b.Selected = false;
                }
            }

            NotifyOfPropertyChange("Options");

            //Refresh the parent animation
            ParentRefresh();
        }

        /// <summary>
        /// Populates the country options from the database
        /// </summary>
        private void PopulateCountryOptions()
        {
            var languages = countryModel.GetCountry1Options();
            _options = new PaginatedObservableCollection<SelectableButton>()
            {
                PageSize = 15
            };
            foreach (var kVp in languages)
            {
                // Button names are the option keys lowercased with en-GB rules, and the same text
                // builds the image resource keys. For a key 'France' the name is 'france' and the
                // keys are 'svg_france_btn_up' and 'svg_france_btn_down'. The option value becomes
                // the visible text.
                var culture = kVp.Key.ToLower(CultureInfo.CreateSpecificCulture("en-GB"));
                var newButton = new SelectableButton()
                {
                    Name = culture,
                    AssociatedText = kVp.Value,
                    Width = ScreenSize.ScaleWidth(200),
                    Height = ScreenSize.ScaleHeight(57),
                    DynamicImageLoadingEnabled = true,
                    ImageResDict = T19_RESDICT,
                    StartingBackgroundState = CustomButtonStartingState.Active,
                    CurrentBackground = SharedResources.TryFindSvgImgSrcResource("svg_" + culture + "_btn_up",
                        T19_RESDICT,
                        "Fenmerex.WP.Themes"),
                    ActiveBackgroundResKey = "svg_" + culture + "_btn_up",
                    PressedBackgroundResKey = "svg_" + culture + "_btn_down",
                    Selected = false,
                    IsEnabled = true,
                    FontWeight = FontWeights.Normal
                };
                // Adds through the property, which now returns the collection just created above.
                Options.Add(newButton);
            }
            
            //Set the PaginatedCollection current page to be 0
            Options.CurrentPage = 0;
        }

        public void CountryClick(SelectableButton buttonParameter)
        {
            // The lowercase button name, not the displayed text, is what gets saved as the country
            // description.
            updateCountry.CountryDescription = buttonParameter.Name;
            UpdateSelectedLanguage(buttonParameter.Name);

            // A false result from the save becomes an exception carrying the attempted
            // description, and none of the following steps run.
            if (!countryModel.UpdateCountry(updateCountry))
            {
                throw new SyleliaCommunicationException("Problem saving country", EnumErrorCode.ExceptionWhileExecutingWcfOperation, new SyleliaAppExtendedExceptionInfo
                {
                    SupportingData = "Update Country = " + updateCountry.CountryDescription
                });
            }

            selectedCountry = countryModel.ReturnSelectedCountry();

            // Shared edit state that other wizard pages read.
            ViewModelHelper.FieldToEdit.IsNewCountry = true;

            CanNext = true;
            // Next is enabled first, then the event aggregator message moves the wizard on without
            // a further click.
            EA.Publish(new AutoAdvanceWizardMessage());
        }

        private void ConfigureWizardMenu(bool allowNext)
        {
            // Previous is always allowed on this page; only Next depends on the argument.
            CanPrevious = true;
            CanNext = allowNext;
        }

        public override bool Cancel()
        {
            // Checks the flag set by a language change, not IsNewCountry. When it is set, a
            // restart dialog message is published and false is returned in place of cancelling.
            if (ViewModelHelper.FieldToEdit.IsNewLanguage)
            {
                EA.Publish(new RestartDialogWizardMessage(restartDialogModel));
                return false;
            }
            return true;
        }
    }
}
