/*
 * Code-behind for a WPF view that loads its XAML and holds an image-failure handler.
 */
using System.Windows;
using System.Windows.Controls;
using Fenmerex.WP.Resources;
using Fenmerex.WP.Themes;

namespace Fenmerex.WP.Applications.Programmer.Libraries.UI.Views.Pages.MKIII
{
    /// <summary>
    /// SensorPair2400View.xaml
    /// </summary>
    public partial class SensorPair2400View : UserControlBase
    {
        public SensorPair2400View()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Runs when the image raises ImageFailed; the empty body takes no action on the exception.
        /// </summary>
        private void imgTacho_ImageFailed(object sender, ExceptionRoutedEventArgs e)
        {
        }


    }
}
