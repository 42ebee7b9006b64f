/*
 * Code-behind for SE5000WriteParametersView, which derives from UserControlBase and only loads its
 * XAML markup.
 */
using Fenmerex.WP.Themes;

namespace Fenmerex.WP.Applications.SE5000CS.Libraries.UI.Views.Pages.MKIII
{
    public partial class SE5000WriteParametersView : UserControlBase
    {
        public SE5000WriteParametersView()
        {
            InitializeComponent();
        }
    }
}
