/*
 * Code-behind for the page where data is chosen for writing; its constructor only builds the
 * controls declared in the paired XAML.
 */
using System.Windows.Controls;
using Fenmerex.WP.Themes;

namespace Fenmerex.WP.Applications.TachographSwap.Libraries.UI.Views.Pages
{
    /// <summary>
    /// Interaction logic for SwapSelectDataForWritePageView.xaml
    /// </summary>
    public partial class SwapSelectDataForWritePageView : UserControlBase
    {
        #region Constructors
        public SwapSelectDataForWritePageView()
        {
            InitializeComponent();
        }
        #endregion
    }
}
