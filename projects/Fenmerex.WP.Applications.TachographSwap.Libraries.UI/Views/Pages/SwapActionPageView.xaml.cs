/*
 * Code-behind for the swap action page; it only builds the controls declared in its XAML through
 * InitializeComponent on a UserControlBase.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using Fenmerex.WP.Common.Controls.MKIIIButtonLib.Models;
using Fenmerex.WP.Themes;

namespace Fenmerex.WP.Applications.TachographSwap.Libraries.UI.Views.Pages
{
    /// <summary>
    /// Interaction logic for SwapActionPageView.xaml
    /// </summary>
    public partial class SwapActionPageView : UserControlBase
    {
        public SwapActionPageView()
        {
            InitializeComponent();
        }
    }
}
