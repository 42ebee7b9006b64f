/*
 * Code-behind for the swap write-result page; the constructor only calls InitializeComponent to
 * build the controls from XAML.
 */
using System.Windows.Controls;
using Fenmerex.WP.Common.Controls.MKIIIButtonLib.Models;
using Fenmerex.WP.Themes;

namespace Fenmerex.WP.Applications.TachographSwap.Libraries.UI.Views.Pages
{
    /// <summary>
    /// Interaction logic for SwapWriteResultPageView.xaml
    /// </summary>
    public partial class SwapWriteResultPageView : UserControlBase
    {
        public SwapWriteResultPageView()
        {
            InitializeComponent();
        }
    }
}
