// Written for the Calibration program, which ships no views: the view its host locates for KeyboardPageViewModel.
using Fenmerex.WP.Themes;

namespace Fenmerex.WP.Applications.Calibration.Libraries.UI.Views.Pages.MKIII
{
    public partial class KeyboardPageView : UserControlBase
    {
        public KeyboardPageView()
        {
            InitializeComponent();
        }
    }
}
