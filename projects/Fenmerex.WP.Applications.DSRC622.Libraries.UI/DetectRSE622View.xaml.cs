/*
 * WPF page view code-behind; its constructor does nothing but load the layout declared in the
 * XAML.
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
            InitializeComponent();
        }
    }
}
