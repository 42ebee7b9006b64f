using Caliburn.Micro;
using System.ComponentModel;
using Fenmerex.WP.Common.ControlsNet6.ErrorViewControl.BL.Interfaces;
using Fenmerex.WP.Common.ControlsNet6.ErrorViewControl.PL.Interfaces;

namespace Fenmerex.WP.Common.ControlsNet6.ErrorViewControl.PL.ViewModels
{
    /// <summary>
    /// All values are set once in the constructor, so a new instance is needed to show a different
    /// error.
    /// </summary>
    public class ErrorViewModel : PropertyChangedBase, IErrorViewModel
    {
        //Declare attributes as required by the businesss logic, or UI binding.
        private string _mainTitle;
        private string _errorCodeText;
        private string _mainErrorText;
        private string _homeText;
        private string _helpText;

        //The interface contract is required by the UI to see these properties.
        public string MainTitle { get => _mainTitle; private set { _mainTitle = value; NotifyOfPropertyChange(() => MainTitle); } }
        public string ErrorCodeText { get => _errorCodeText; private set { _errorCodeText = value; NotifyOfPropertyChange(() => ErrorCodeText); } }
        public string MainErrorText { get => _mainErrorText; private set { _mainErrorText = value; NotifyOfPropertyChange(() => MainErrorText); } }
        public string HomeText { get => _homeText; private set { _homeText = value; NotifyOfPropertyChange(() => HomeText); } }
        public string HelpText { get => _helpText; private set { _helpText = value; NotifyOfPropertyChange(() => HelpText); } }


        /// <summary>
        /// Throws NullReferenceException if errorInfo is null. The order of these assignments only
        /// affects the order of change notifications.
        /// </summary>
        public ErrorViewModel(IErrorInfo errorInfo)
        {
            //Using the passed IErrorInfo structure assign its content to the exposed ViewModel.
            MainTitle = errorInfo.Category;
            // Already holds the "Error Code : " prefix from the model, so the view must not add
            // its own label.
            ErrorCodeText = errorInfo.ErrorCode;
            // MainText, HomeInfo and HelpInfo are never set by ErrorInfoModel, so these stay null
            // for that source.
            MainErrorText = errorInfo.MainText;
            HomeText = errorInfo.HomeInfo;
            HelpText = errorInfo.HelpInfo;
        }
    }
}
