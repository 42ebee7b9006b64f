/*
 * Code-behind for a WPF user control derived from UserControlBase, whose constructor just builds
 * the layout declared in its XAML.
 */
using System.Windows;
using Fenmerex.WP.Themes;

namespace Fenmerex.WP.Applications.SensorTest.Libraries.UI.Views.Pages.MKIII
{
    /// <summary>
    /// Interaction logic for SensorDividerView.xaml
    /// </summary>
    public partial class SensorDividerView : UserControlBase
    {
        public SensorDividerView()
        {
            // Without this call, none of the elements declared in the XAML markup would be created
            // or shown.
            this.InitializeComponent();
        }
    }
}
