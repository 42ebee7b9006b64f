/*
 * Code-behind for a page that builds its XAML content; its handler for a failed image load takes
 * no action.
 */
using System.Windows;
using System.Windows.Controls;
using Fenmerex.WP.Themes;


namespace Fenmerex.WP.Applications.Programmer.Libraries.UI.Views.Pages.MKIII
{
    /// <summary>
    /// Interaction logic for FixedDistance1ResultsView.xaml
    /// </summary>
    public partial class FixedDistance1ResultsView : UserControlBase
    {
        public FixedDistance1ResultsView()
        {
            // Must run before any named element from the markup is used.
            InitializeComponent();
        }

        private void Image_ImageFailed(object sender, ExceptionRoutedEventArgs e)
        {

        }
    }
}
