/*
 * Code-behind for the VerifyTachoView page, which derives from UserControlBase and only loads its
 * XAML markup in the constructor.
 */
using Fenmerex.WP.Themes;

namespace Fenmerex.WP.Applications.SE5000CS.Libraries.UI.Views.Pages.MKIII
{
    /// <summary>
    /// Interaction logic for VerifyTachoView.xaml
    /// </summary>
    public partial class VerifyTachoView : UserControlBase
    {
        public VerifyTachoView()
        {
            InitializeComponent();
        }
    }
}
