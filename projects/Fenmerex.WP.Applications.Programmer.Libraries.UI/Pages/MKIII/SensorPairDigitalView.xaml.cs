/*
 * Code-behind for a WPF view derived from UserControlBase, whose constructor only loads the XAML.
 */
using System.Windows;
using System.Windows.Controls;
using Fenmerex.WP.Resources;
using Fenmerex.WP.Themes;

namespace Fenmerex.WP.Applications.Programmer.Libraries.UI.Views.Pages.MKIII
{
    /// <summary>
    /// SensorPairDigitalView.xaml
    /// </summary>
    public partial class SensorPairDigitalView : UserControlBase
    {
        public SensorPairDigitalView()
        {
            // Creates the controls declared in the XAML.
            this.InitializeComponent();
        }
    }
}
