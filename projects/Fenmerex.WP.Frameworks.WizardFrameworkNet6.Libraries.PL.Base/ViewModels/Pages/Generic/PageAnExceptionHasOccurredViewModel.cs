/*
 * Shows an error to the user as a wizard page, built from an IDisplayExceptionToUserMessage. The
 * message's category, error code, friendly text and suggested help become bindable strings, with a
 * fixed resource caption for going back home. Only Cancel and Finish are enabled. Creating the
 * page publishes a TaskBarMessage through EA with the Error progress state, so the taskbar shows
 * the error as soon as the page is constructed rather than when it is displayed. All text
 * properties have private setters that raise change notification, and only the constructor assigns
 * them.
 */
using Caliburn.Micro;
using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
using Fenmerex.WP.Frameworks.WizardFrameworkNet6.Contracts.Messages;
using Fenmerex.WP.Frameworks.WizardFrameworkNet6.Libraries.Messages;
using Fenmerex.WP.Resources.Properties;
using System.Windows.Shell;

namespace Fenmerex.WP.Frameworks.WizardFrameworkNet6.Libraries.PL.Base.ViewModels.Pages.Generic
{
    public sealed class PageAnExceptionHasOccurredViewModel : PageViewModel
    {
        private string _mainTitle;
        private string _errorCodeText;
        private string _mainErrorText;
        private string _homeText;
        private string _helpText;

        public PageAnExceptionHasOccurredViewModel(IDisplayExceptionToUserMessage msg)
        {
            // This goes through the base Description setter, which stores the value and raises
            // change notification.
            Description = WPResources.ERROR;

            MainTitle = msg.Category;
            ErrorCodeText = msg.ErrorCode;
            MainErrorText = msg.UserFriendlyErrorMessage;
            HomeText = WPResources.WPHomeBtnToMainScr;
            HelpText = msg.SuggestedHelpMessage;

            // Next and Previous are disabled so the user cannot move on from the error or go back
            // past it.
            CanNext = false;
            CanPrevious = false;
            CanCancel = true;
            CanFinish = true;

            // Published from the constructor, so each new instance sends the message once, whether
            // or not the page is ever shown.
            EA.Publish(
                new TaskBarMessage(
                    1, 
                    1, 
                    TaskbarItemProgressState.Error));
        }

        public string MainTitle
        {
            get => _mainTitle;
            private set
            {
                _mainTitle = value;
                NotifyOfPropertyChange(nameof(MainTitle));
            }
        }

        public string ErrorCodeText
        {
            get => _errorCodeText;
            private set
            {
                _errorCodeText = value;
                NotifyOfPropertyChange(nameof(ErrorCodeText));
            }
        }

        public string MainErrorText
        {
            get => _mainErrorText;
            private set
            {
                _mainErrorText = value;
                NotifyOfPropertyChange(nameof(MainErrorText));
            }
        }

        public string HomeText
        {
            get => _homeText;
            private set
            {
                _homeText = value;
                NotifyOfPropertyChange(nameof(HomeText));
            }
        }

        public string HelpText
        {
            get => _helpText;
            private set
            {
                _helpText = value;
                NotifyOfPropertyChange(nameof(HelpText));
            }
        }
    }
}
