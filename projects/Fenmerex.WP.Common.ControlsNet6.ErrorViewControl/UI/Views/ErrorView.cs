/*
 * Declares a WPF user control whose title, main error text, home text and help text are dependency
 * properties, so each can be set through bindings or styles from a parent view. Each property
 * defaults to null, and its CLR wrapper only forwards to GetValue and SetValue.
 */
using System.Windows;
using System.Windows.Controls;

namespace Fenmerex.WP.Common.ControlsNet6.ErrorViewControl.UI.Views
{
    /// <summary>
    /// Interaction logic for ErrorView.xaml
    /// </summary>
    public partial class ErrorView : UserControl
    {
        //Create DependencyProperties for the required UI Binding properties.
        public static readonly DependencyProperty MainTitleProperty = DependencyProperty.Register("MainTitle", typeof(string), typeof(ErrorView), new PropertyMetadata(null));
        /// <summary>
        /// Each registered name string must equal its wrapper property's name for XAML and bindings
        /// to resolve it.
        /// </summary>
        public static readonly DependencyProperty MainErrorTextProperty = DependencyProperty.Register("MainErrorText", typeof(string), typeof(ErrorView), new PropertyMetadata(null));
        public static readonly DependencyProperty HomeTextProperty = DependencyProperty.Register("HomeText", typeof(string), typeof(ErrorView), new PropertyMetadata(null));
        public static readonly DependencyProperty HelpTextProperty = DependencyProperty.Register("HelpText", typeof(string), typeof(ErrorView), new PropertyMetadata(null));

        //Properties referenced from the DependencyProperties above.
        public string MainTitle { get => (string)GetValue(MainTitleProperty); set => SetValue(MainTitleProperty, value); }
        public string MainErrorText { get => (string)GetValue(MainErrorTextProperty); set => SetValue(MainErrorTextProperty, value); }
        public string HomeText { get => (string)GetValue(HomeTextProperty); set => SetValue(HomeTextProperty, value); }
        public string HelpText { get => (string)GetValue(HelpTextProperty); set => SetValue(HelpTextProperty, value); }

        /// <summary>
        /// InitializeComponent loads the control's markup; it must run before any named child
        /// element is used.
        /// </summary>
        public ErrorView()
        {
            //Populate the Controls with the necessary content.
            InitializeComponent();
        }
    }
}
