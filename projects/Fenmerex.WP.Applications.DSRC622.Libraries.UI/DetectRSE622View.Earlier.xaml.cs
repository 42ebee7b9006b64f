/*
 * Page view code-behind whose constructor only loads the companion XAML markup.
 */
using Fenmerex.WP.Themes;

namespace Fenmerex.WP.Applications.DSRC622.Libraries.UI.Views.Pages
{
    /// <summary>
    /// Interaction logic for DetectRSE622View.xaml
    /// </summary>
    public partial class DetectRSE622View : UserControlBase
    {
        public DetectRSE622View()
        {
            // Without this call, the control would show none of the content declared in its
            // markup.
            InitializeComponent();
        }
    }
}
