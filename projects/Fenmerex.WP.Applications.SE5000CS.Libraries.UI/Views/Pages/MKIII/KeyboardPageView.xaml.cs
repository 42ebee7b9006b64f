/*
 * Code-behind for KeyboardPageView, which derives from UserControlBase and only loads its XAML
 * markup.
 */
using Fenmerex.WP.Themes;

namespace Fenmerex.WP.Applications.SE5000CS.Libraries.UI.Views.Pages.MKIII
{
    public partial class KeyboardPageView : UserControlBase
    {
        public KeyboardPageView()
        {
            InitializeComponent();
        }
    }
}
