/*
 * Code-behind for a WPF view that, unlike most views here, derives from plain UserControl rather
 * than UserControlBase.
 */
using System.Windows;
using System.Windows.Controls;
using Fenmerex.WP.Resources;
using Fenmerex.WP.Themes;

namespace Fenmerex.WP.Applications.Programmer.Libraries.UI.Views.Pages.MKIII
{
    /// <summary>
    /// SensorPairView.xaml
    /// </summary>
    public partial class SensorPairView : UserControl
    {
        public SensorPairView()
        {
            this.InitializeComponent();
        }
    }
}
