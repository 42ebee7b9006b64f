/*
 * Code-behind for a page view that adds no behaviour beyond loading its XAML markup.
 */
using Fenmerex.WP.Applications.DSRC622.Libraries.UI.ViewModels.Pages;
using Fenmerex.WP.Themes;

namespace Fenmerex.WP.Applications.DSRC622.Libraries.UI.Views.Pages
{
    /// <summary>
    /// Interaction logic for DetectDsrcRSE622View.xaml
    /// </summary>
    public partial class DetectDsrcRSE622View : UserControlBase
    {
        public DetectDsrcRSE622View()
        {
            // Generated from the markup, this creates the elements the markup declares.
            InitializeComponent();
        }
    }
}
