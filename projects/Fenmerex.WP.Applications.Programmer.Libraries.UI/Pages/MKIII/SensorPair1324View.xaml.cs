/*
 * Code-behind for a WPF view derived from UserControlBase; its constructor only loads the XAML.
 */
using System.Windows;
using System.Windows.Controls;
using Fenmerex.WP.Resources;
using Fenmerex.WP.Themes;

namespace Fenmerex.WP.Applications.Programmer.Libraries.UI.Views.Pages.MKIII
{
    /// <summary>
    /// SensorPair1324View.xaml
    /// </summary>
    public partial class SensorPair1324View : UserControlBase
    {
        public SensorPair1324View()
        {
            // Must run before any named element is used.
            this.InitializeComponent();
        }
    }
}
