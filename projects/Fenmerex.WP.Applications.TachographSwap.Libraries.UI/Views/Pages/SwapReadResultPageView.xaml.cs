/*
 * Code-behind for the swap read-result page, doing nothing beyond building its XAML-declared
 * controls.
 */
using System.Windows.Controls;
using Fenmerex.WP.Themes;

namespace Fenmerex.WP.Applications.TachographSwap.Libraries.UI.Views.Pages
{
    /// <summary>
    /// Interaction logic for SwapReadResultPageView.xaml
    /// </summary>
    public partial class SwapReadResultPageView : UserControlBase
    {
        public SwapReadResultPageView()
        {
            InitializeComponent();
        }
    }
}
