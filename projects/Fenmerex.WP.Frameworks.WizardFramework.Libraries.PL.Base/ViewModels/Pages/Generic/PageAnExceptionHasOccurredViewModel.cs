/*
 * View model for the wizard page that shows an unrecoverable error. The constructor copies the
 * category, error code, friendly message and help text from an IDisplayExceptionToUserMessage into
 * notifying properties, fixes the navigation buttons and flags the task bar as errored. All values
 * are set once; the private setters exist so each assignment raises a change notification.
 */
using System.Windows.Shell;
using Caliburn.Micro;
using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.Messages;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.Messages;
using Fenmerex.WP.Resources.Properties;

namespace Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.ViewModels.Pages.Generic
{
    /// <summary>
    ///   Page for informing the user that an irrecoverable error has occurred
    /// </summary>
    public sealed class PageAnExceptionHasOccurredViewModel : PageViewModel
    {
        private string _errorCodeText;

        private string _helpText;

        private string _homeText;

        private string _mainErrorText;

        private string _mainTitle;

        public PageAnExceptionHasOccurredViewModel(IDisplayExceptionToUserMessage msg)
        {
            Description = WPResources.ERROR;

            MainTitle = msg.Category;
            ErrorCodeText = msg.ErrorCode;
            MainErrorText = msg.UserFriendlyErrorMessage;

            HomeText = WPResources.WPHomeBtnToMainScr;

            HelpText = msg.SuggestedHelpMessage;

            // Only Cancel and Finish stay available, so the user cannot move on or back from the
            // error page.
            CanNext = false;
            CanPrevious = false;
            CanCancel = true;
            CanFinish = true;
            // Publishing happens during construction, so the Error task bar state is posted when
            // the page object is built.
            EA.Publish(new TaskBarMessage(1, 1, TaskbarItemProgressState.Error));
        }

        public string MainTitle
        {
            get { return _mainTitle; }
            private set
            {
                _mainTitle = value;
                // Notifications use string names, so a renamed property must have its string
                // updated to keep bindings refreshing.
                NotifyOfPropertyChange("MainTitle");
            }
        }

        public string ErrorCodeText
        {
            get { return _errorCodeText; }
            private set
            {
                _errorCodeText = value;
                NotifyOfPropertyChange("ErrorCodeText");
            }
        }

        public string MainErrorText
        {
            get { return _mainErrorText; }
            private set
            {
                _mainErrorText = value;
                NotifyOfPropertyChange("MainErrorText");
            }
        }

        public string HomeText
        {
            get { return _homeText; }
            private set
            {
                _homeText = value;
                NotifyOfPropertyChange("HomeText");
            }
        }

        public string HelpText
        {
            get { return _helpText; }
            private set
            {
                _helpText = value;
                NotifyOfPropertyChange("HelpText");
            }
        }
    }
}
