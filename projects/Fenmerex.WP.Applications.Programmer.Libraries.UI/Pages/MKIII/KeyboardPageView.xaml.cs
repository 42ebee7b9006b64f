/*
 * Code-behind for a page whose only work is building the content declared in its XAML markup.
 */
using System.Windows;
using System.Windows.Controls;
using Fenmerex.WP.Themes;

namespace Fenmerex.WP.Applications.Programmer.Libraries.UI.Views.Pages.MKIII
{
    /// <summary>
    /// Interaction logic for KeyboardPageView.xaml
    /// </summary>
    public partial class KeyboardPageView : UserControlBase
    {
        public KeyboardPageView()
        {
            // Loads the markup and named elements.
            InitializeComponent();
        }
    }
}
