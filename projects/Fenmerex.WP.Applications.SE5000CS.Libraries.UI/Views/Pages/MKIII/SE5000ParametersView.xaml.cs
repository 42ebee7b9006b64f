/*
 * Code-behind for SE5000ParametersView, which loads its XAML markup in the constructor and has a
 * grid SizeChanged handler that takes no action.
 */
using Fenmerex.WP.Themes;
using System.Windows;

namespace Fenmerex.WP.Applications.SE5000CS.Libraries.UI.Views.Pages.MKIII
{
    public partial class SE5000ParametersView : UserControlBase
    {
        public SE5000ParametersView()
        {
            InitializeComponent();
        }

        private void ParametersListViewGrid_SizeChanged(object sender, SizeChangedEventArgs e)
        {
        }
    }
}
