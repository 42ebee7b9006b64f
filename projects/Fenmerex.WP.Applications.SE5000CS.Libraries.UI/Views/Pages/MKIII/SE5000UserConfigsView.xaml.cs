/*
 * Code-behind for SE5000UserConfigsView, which derives from UserControlBase, loads its XAML markup
 * in the constructor, and has a list grid SizeChanged handler that takes no action.
 */
using Fenmerex.WP.Themes;
using System.Windows;

namespace Fenmerex.WP.Applications.SE5000CS.Libraries.UI.Views.Pages.MKIII
{
    /// <summary>
    /// Interaction logic for SE5000UserConfigsView.xaml
    /// </summary>
    public partial class SE5000UserConfigsView : UserControlBase
    {
        public SE5000UserConfigsView()
        {
            InitializeComponent();
        }

        private void UserConfigsListViewGrid_SizeChanged(object sender, SizeChangedEventArgs e)
        {
        }
    }
}
