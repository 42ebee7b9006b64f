/*
 * Lets the user pick the application language from paged buttons and applies the choice to stored
 * settings, the process culture, the OS language and keyboard, and desktop shortcuts. Buttons are
 * built once per instance. Each activation resets the click state, picks the language to highlight
 * (an injected default on first use, otherwise the stored one) and shows its page. The wizard's
 * Next and Back are overridden to page through the buttons, so the page is left only after a click
 * or from the last page. A standard user without a signed EULA is not blocked here, but a click or
 * cancel then publishes a EULA message.
 */
using Caliburn.Micro;
using Fenmerex.WP.Applications.WorkshopSettings.BL.Interfaces.Models;
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.BL.Models.Messages;
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.DataModels;
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.PL.Interfaces;
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.PL.ViewModels;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Common.Controls.MKIIIButtonLib.Models;
using Fenmerex.WP.Common.XCut.SyleliaExceptions;
using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.ViewModels.Pages.Generic;
using Fenmerex.WP.Resources;
using Fenmerex.WP.Resources.Properties;
using Fenmerex.WP.Themes;
using System.Globalization;
using System.Windows;

namespace Fenmerex.WP.Applications.WorkshopSettings.Libraries.PL.ViewModels.Pages
{
    public class LanguageViewModel : PageViewModel, ILanguageViewModel
    {
        /// <summary>
        /// The language options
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
        /// Replaced through the field by PopulateLanguageOptions, once per instance because of
        /// _pagePopulated.
        /// </summary>
        private PaginatedObservableCollection<SelectableButton> _options = new PaginatedObservableCollection<SelectableButton>();
        private readonly ILanguageModel _languageModel;
        /// <summary>
        /// The language details that will be used to update the application language
        /// </summary>
        private ILanguage _updateLanguage;
        /// <summary>
        /// The selected language details that have been chosen for application
        /// </summary>
        private ILanguage _selectedLanguage;
        /// <summary>
        /// The language details used on first use of the application
        /// </summary>
        private readonly ILanguage _language;
        /// <summary>
        /// The eula model
        /// </summary>
        private readonly IEulaModel _eulaModel;
        /// <summary>
        /// The restart dialog model
        /// </summary>
        private readonly IRestartDialogModel _restartDialogModel;
        /// <summary>
        /// Keep track if we have selected a language
        /// </summary>
        private bool _languageClicked;
        /// <summary>
        /// Has the language page been populated with the current language options in the database
        /// </summary>
        private bool _pagePopulated;
        /// <summary>
        /// Has the EULA been agreed to
        /// </summary>
        private bool _eulaOk;

        /// <summary>
        /// Initializes a new instance of the <see cref="LanguageViewModel"/> class.
        /// </summary>
        /// <param name="languageModel">The language model.</param>
        /// <param name="language">The language.</param>
        /// <param name="restartDialogModel">The restart dialog model.</param>
        /// <param name="eulaModel">The eula model.</param>
        public LanguageViewModel(ILanguageModel languageModel,
            ILanguage language,
            IRestartDialogModel restartDialogModel,
            IEulaModel eulaModel)
        {
            _restartDialogModel = restartDialogModel;
            _languageModel = languageModel;
            _language = language;
            _eulaModel = eulaModel;
            _pagePopulated = false;
            // Set once here. LanguageClick later raises a change notification for it after a
            // culture switch, without assigning it again.
            Description = WPResources.LanguageSelect;
        }

        protected override async System.Threading.Tasks.Task OnActivateAsync(System.Threading.CancellationToken cancellationToken)
        {
            // A fresh empty language, so IsNewLanguage compares against its default LanguageRef
            // until a stored language is loaded.
            _selectedLanguage = new Language();
            _languageClicked = false;
            // Runs on every activation before the buttons are built or the page is restored, and
            // only adjusts Previous and Next.
            ConfigureWizardMenu(true);
            if (!_pagePopulated)
            {
                PopulateLanguageOptions();
            }
            //Determine if the end user has already signed the eula.
            if (_eulaModel.IsStandardUser() == true && _eulaModel.IsEulaSigned() == false)
            {
                _eulaOk = false;
            }
            else
            {
                _eulaOk = true;
            }
            //Check if this is the first time the application has run
            if (_languageModel.IsApplicationFirstUse())
            {
                _updateLanguage = _language;
                UpdatePageTitle(true);
            }
            else
            {
                _selectedLanguage = ReturnSelectedLanguage();
                _updateLanguage = _selectedLanguage;
                UpdatePageTitle(false);
            }
            //Next ability or not
            CanWizardMoveForward();
            // The name to highlight is the description text after its first space, lowercased, so
            // 'ab French' gives 'french'. With no space, IndexOf returns -1, so the whole
            // description is used.
            UpdateSelectedLanguage(_updateLanguage.LanguageDescription.Substring(_updateLanguage.LanguageDescription.IndexOf(" ") + 1).ToLower());
        }

        /// <summary>
        /// Updates the language buttons when a language is selected
        /// </summary>
        /// <param name="languageName">Name of the selected language</param>
        private void UpdateSelectedLanguage(string languageName)
        {
            // Page of the exact match; it stays 0 when only an alias matches or nothing does.
            int currentPage = 0;
            Options.CurrentPage = 0;
            // Walks every page from 0 by stepping CurrentPage and enumerating Options once per
            // step. The do-while runs at least once, even with no pages.
            do
            {
                foreach (var b in Options)
                {
                    // This comparison is exact and does not lowercase languageName, so callers
                    // pass lowercase text, as activation and LanguageClick do. The two aliases
                    // below select a button but do not record its page.
                    if (languageName.Equals(b.Name.ToLower()))
                    {
                        b.Selected = true;
                        currentPage = Options.CurrentPage;
                    }
                    else if (languageName.ToLower().Equals("czech republic") && b.Name.ToLower().Equals("czech"))
                    {
                        b.Selected = true;
                    }
                    else if (languageName.ToLower().Equals("the netherlands") && b.Name.ToLower().Equals("netherlands"))
                    {
                        b.Selected = true;
                    }
                    else
                    {
                        b.Selected = false;
                    }
                }
                Options.CurrentPage++;
            } while (Options.CurrentPage <= Options.TotalPages - 1);
            // Returns to the page holding the selected button. For example, with two pages and the
            // match on page 1, the view ends on page 1 and Previous is enabled.
            Options.CurrentPage = currentPage;

            if (Options.CurrentPage > 0)
            {
                CanPrevious = true;
            }

            NotifyOfPropertyChange("Options");
            //Refresh the parent animation
            ParentRefresh();
        }

        /// <summary>
        /// Populates the language buttons from the database
        /// </summary>
        private void PopulateLanguageOptions()
        {
            var languages = _languageModel.GetLanguageOptions();
            _options = new PaginatedObservableCollection<SelectableButton>()
            {
                PageSize = 15
            };
            foreach (var kVp in languages)
            {
                // Resource keys use en-GB lowercasing, while Name uses the current culture's
                // ToLower. Name is also the text later passed to UpdateSelectedLanguage and
                // ReturnLanguageDetails.
                var culture = kVp.Key.ToLower(CultureInfo.CreateSpecificCulture("en-GB"));
                var newButton = new SelectableButton()
                {
                    Name = kVp.Key.ToLower(),
                    AssociatedText = kVp.Value,
                    Width = ScreenSize.ScaleWidth(200),
                    Height = ScreenSize.ScaleHeight(57),
                    DynamicImageLoadingEnabled = true,
                    ImageResDict = "/Images/T19/T19",
                    StartingBackgroundState = CustomButtonStartingState.Active,
                    CurrentBackground = SharedResources.TryFindSvgImgSrcResource("svg_" + culture + "_btn_up",
                        "/Images/T19/T19",
                        "Fenmerex.WP.Themes"),
                    ActiveBackgroundResKey = "svg_" + culture + "_btn_up",
                    PressedBackgroundResKey = "svg_" + culture + "_btn_down",
                    Selected = false,
                    IsEnabled = true,
                    FontWeight = FontWeights.Normal
                };
                Options.Add(newButton);
            }

            //Set the PaginatedCollection current page to be 0
            Options.CurrentPage = 0;

            _pagePopulated = true;
        }
        public void LanguageClick(SelectableButton sender)
        {
            _languageClicked = true;

            var newSender = sender;

            UpdateSelectedLanguage(sender.Name);
            // Details are looked up by the lowercase button name, and the culture is switched at
            // once, before anything is saved.
            _updateLanguage = _languageModel.ReturnLanguageDetails(newSender.Name);
            Utils.SetCulture(_updateLanguage.Culture);

            //If new language or first application use
            if (IsNewLanguage() || _languageModel.IsApplicationFirstUse())
            {
                // If the save fails, an exception is thrown and none of the OS, keyboard or
                // shortcut updates run.
                if (!_languageModel.UpdateLanguage(_updateLanguage))
                {
                    throw new SyleliaCommunicationException("Problem saving language", EnumErrorCode.ExceptionWhileExecutingWcfOperation, new SyleliaAppExtendedExceptionInfo());
                }
                _languageModel.UpdateOSLanguage(_updateLanguage);
                _languageModel.UpdateOSKeyboard(_updateLanguage);
                _languageModel.UpdateDesktopShortcuts(_updateLanguage);
                // Read by Cancel on this page and on the country page to offer a restart.
                ViewModelHelper.FieldToEdit.IsNewLanguage = true;
                // Reloading the stored language makes it the new baseline, so clicking the same
                // button again is not treated as new. The culture is then set from it.
                _selectedLanguage = ReturnSelectedLanguage();
                UpdatePageTitle(false);
                NotifyOfPropertyChange(() => Description);
            }
            // When a standard user has not signed the EULA, the wizard is not advanced; a EULA
            // message is published instead.
            if (!_eulaOk)
            {
                EA.Publish(new EulaWizardMessage(_eulaModel));
            }
            else
            {
                ConfigureWizardMenu(true);

                CanNext = true;
                EA.Publish(new Frameworks.WizardFramework.Libraries.Messages.AutoAdvanceWizardMessage());
            }
        }

        private bool IsNewLanguage()
        {
            // Compares LanguageRef only, and needs both fields set, as activation and
            // LanguageClick ensure.
            return _updateLanguage.LanguageRef != _selectedLanguage.LanguageRef;
        }

        private ILanguage ReturnSelectedLanguage()
        {
            return _languageModel.ReturnSelectedLanguage();
        }

        private void UpdatePageTitle(bool defaultLanguage)
        {
            // Only changes the culture through Utils.SetCulture. Passing false needs
            // _selectedLanguage to hold a stored language.
            Utils.SetCulture(defaultLanguage == true ? "en-GB" : _selectedLanguage.Culture);
        }

        private void ConfigureWizardMenu(bool allowNext)
        {
            // Previous is turned off on page 0 but never turned on here; Next follows the
            // argument.
            if (Options.CurrentPage == 0)
            {
                CanPrevious = false;
            }
            CanNext = allowNext;
            ParentRefresh();
        }

        public override bool Cancel()
        {
            // The EULA check comes before the restart prompt. Each publishes a message and returns
            // false, and cancelling goes ahead only when neither applies.
            if (!_eulaOk)
            {
                EA.Publish(new EulaWizardMessage(_eulaModel));
                return false;
            }
            if (ViewModelHelper.FieldToEdit.IsNewLanguage)
            {
                EA.Publish(new RestartDialogWizardMessage(_restartDialogModel));
                return false;
            }
            return true;
        }

        /// <summary>
        /// As the page slides in ensure that the display options are configured for the button scroller and paginator
        /// </summary>
        public override bool CanWizardMoveForward()
        {
            // Until a language is clicked, the wizard's Next pages through the buttons and false
            // keeps the wizard on this page. For example, with two pages, Next on page 0 moves to
            // page 1 and returns false, and a further Next returns true.
            bool allowWizardMove = false;
            CanNext = true;            
            if(_languageClicked)
            {
                allowWizardMove = true;
            }
            else
            {
                if (Options.CurrentPage < Options.TotalPages - 1)
                {
                    Options.CurrentPage++;
                    CanPrevious = true;
                    if (Options.CurrentPage == Options.TotalPages - 1)
                    {
                        // On reaching the last page, first use or an unsigned EULA disables Next,
                        // so a language must be clicked to go on.
                        if (_languageModel.IsApplicationFirstUse() || !_eulaOk)
                        {
                            CanNext = false;
                        }
                    }
                }
                else
                {
                    allowWizardMove = true;
                }
            }
            ParentRefresh();
            return allowWizardMove;
        }

        public override bool CanWizardMoveBackwards()
        {
            // Back steps one page of buttons and disables Previous on reaching page 0. It always
            // returns false, so it never lets the wizard leave this page backwards; on page 0
            // nothing changes.
            if (Options.CurrentPage > 0)
            {
                Options.CurrentPage--;
                if (Options.CurrentPage == 0)
                {
                    CanPrevious = false;
                }
                CanNext = true;
                ParentRefresh();                
            }
            return false;
        }
    }
}
