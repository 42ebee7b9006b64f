/*
 * Defines the error screen's user control with four bindable string properties: title, main error
 * text, home text and help text. Each is a dependency property with a plain CLR wrapper, so the
 * control's XAML can bind to them and a host can set them in markup.
 */
using System.Windows;
using System.Windows.Controls;




namespace Fenmerex.WP.Common.Controls.ErrorViewControl.UI.Views
{
    public partial class ErrorView : UserControl
    {
        #region Dependency Property Declarations

        /// <summary>
        /// The properties are registered without metadata, so each defaults to null and has no
        /// change callback. The registered name must match the wrapper's name, or XAML and bindings
        /// will not find the property.
        /// </summary>
        public static readonly DependencyProperty MainTitleProperty =
            DependencyProperty.Register( "MainTitle", typeof( string ), typeof( ErrorView ) );

        public static readonly DependencyProperty MainErrorTextProperty =
            DependencyProperty.Register( "MainErrorText", typeof( string ), typeof( ErrorView ) );

        public static readonly DependencyProperty HomeTextProperty =
            DependencyProperty.Register( "HomeText", typeof( string ), typeof( ErrorView ) );

        public static readonly DependencyProperty HelpTextProperty =
            DependencyProperty.Register( "HelpText", typeof( string ), typeof( ErrorView ) );

        #endregion // End of Dependency Property Declarations.


        #region Public Property Declarations

        /// <summary>
        /// The heading text.
        /// </summary>
        public string MainTitle
        {
            get
            {
                // Bindings and styles read and write the dependency property directly rather than
                // through these wrappers, so any logic added to a getter or setter would be
                // skipped for them.
                return (string)GetValue( MainTitleProperty );
            }

            set
            {
                SetValue( MainTitleProperty, value );
            }
        }

        /// <summary>
        /// The main error text.
        /// </summary>
        public string MainErrorText
        {
            get
            {
                return (string)GetValue( MainErrorTextProperty );
            }

            set
            {
                SetValue( MainErrorTextProperty, value );
            }
        }

        /// <summary>
        /// The text to display to give instructions on how to get to the Main Menu screen.
        /// </summary>
        public string HomeText
        {
            get
            {
                return (string)GetValue( HomeTextProperty );
            }

            set
            {
                SetValue( HomeTextProperty, value );
            }
        }

        /// <summary>
        /// The help text for the sub-error information text.
        /// </summary>
        public string HelpText
        {
            get
            {
                return (string)GetValue( HelpTextProperty );
            }

            set
            {
                SetValue( HelpTextProperty, value );
            }
        }

        #endregion  // End of Public Property Declarations.


        #region Constructors

        public ErrorView()
        {
            // Loads the control's XAML markup; the named elements and the bindings it defines
            // exist only after this call.
            InitializeComponent();
        }

        #endregion // End of Constructors.
    }
}
