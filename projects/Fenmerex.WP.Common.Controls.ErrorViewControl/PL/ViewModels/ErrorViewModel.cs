/*
 * Presents an IErrorInfo as bindable text for the error screen: the constructor copies each of its
 * five values once into properties whose private setters raise change notifications through
 * Caliburn.Micro's PropertyChangedBase. Nothing else assigns these properties, so they keep the
 * values they had when the view model was built.
 */
using Caliburn.Micro;

using Fenmerex.WP.Common.Controls.ErrorViewControl.PL.Interfaces;

using Fenmerex.WP.Common.Controls.ErrorViewControl.BL.Interfaces;




namespace Fenmerex.WP.Common.Controls.ErrorViewControl.PL.ViewModels
{
    public class ErrorViewModel : PropertyChangedBase, IErrorViewModel
    {
        #region Field Declarations

        /// <summary>
        /// These backing fields are written only through the private setters, so that each write
        /// also raises a property-changed notification.
        /// </summary>
        private string _mainTitle;
        private string _errorCodeText;
        private string _mainErrorText;
        private string _homeText;
        private string _helpText;

        #endregion // End of Field Declarations.


        #region Public Property Declarations

        /// <summary>
        /// The Main Error Title.
        /// </summary>
        public string MainTitle
        {
            get
            {
                return _mainTitle;
            }

            private set
            {
                _mainTitle = value;
                // The lambda lets Caliburn.Micro take the property name from the expression, which
                // keeps the notification in step with the property if it is renamed.
                NotifyOfPropertyChange( () => MainTitle );
            }
        }

        /// <summary>
        /// The Error Code.
        /// </summary>
        public string ErrorCodeText
        {
            get
            {
                return _errorCodeText;
            }

            private set
            {
                _errorCodeText = value;
                NotifyOfPropertyChange( () => ErrorCodeText );
            }
        }
    
        /// <summary>
        /// The Main Error Text to Display.
        /// </summary>
        public string MainErrorText
        {
            get
            {
                return _mainErrorText;
            }

            private set
            {
                _mainErrorText = value;
                NotifyOfPropertyChange( () => MainErrorText );
            }
        }
    
        /// <summary>
        /// The Text used to direct the user back to the Start Up Screen.
        /// </summary>
        public string HomeText
        {
            get
            {
                return _homeText;
            }

            private set
            {
                _homeText = value;
                NotifyOfPropertyChange( () => HomeText );
            }
        }
    
        public string HelpText
        {
            get
            {
                return _helpText;
            }

            private set
            {
                _helpText = value;
                NotifyOfPropertyChange( () => HelpText );
            }
        }

        #endregion // End of Public Property Declarations.


        /// <summary>
        /// Category becomes the title and ErrorCode becomes the code line. A null errorInfo throws
        /// NullReferenceException on the first assignment. Later changes to errorInfo are not
        /// picked up, because the values are copied rather than bound.
        /// </summary>
        public ErrorViewModel( IErrorInfo errorInfo )
        {
            MainTitle = errorInfo.Category;
            ErrorCodeText = errorInfo.ErrorCode;
            MainErrorText = errorInfo.MainText;
            HomeText = errorInfo.HomeInfo;
            HelpText = errorInfo.HelpInfo;
        }
    }
}
