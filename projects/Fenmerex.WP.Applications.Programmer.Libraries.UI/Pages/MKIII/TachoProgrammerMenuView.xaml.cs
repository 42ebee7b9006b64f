/*
 * Code-behind for a WPF view derived from UserControlBase whose constructor only loads its XAML.
 */
using Fenmerex.WP.Themes;

namespace Fenmerex.WP.Applications.Programmer.Libraries.UI.Views.Pages.MKIII
{
    /// <summary>
    /// Interaction logic for TachoProgrammerMenuView.xaml
    /// </summary>
    public partial class TachoProgrammerMenuView : UserControlBase
    {
        public TachoProgrammerMenuView()
        {
            this.InitializeComponent();
        }
    }
}
