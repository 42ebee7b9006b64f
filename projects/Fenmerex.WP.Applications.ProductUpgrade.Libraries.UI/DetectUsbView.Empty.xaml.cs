/*
 * Gives the DetectUsbView control a constructor whose only work is loading its XAML-defined
 * content.
 */
namespace Fenmerex.WP.Applications.ProductUpgrade.Libraries.UI.Views.Pages
{
    /// <summary>
    /// Interaction logic for DetectUsbView.xaml
    /// </summary>
    public partial class DetectUsbView : Fenmerex.WP.Themes.UserControlBase
    {
        public DetectUsbView()
        {
            // Builds the elements declared in the XAML; without this call the control shows
            // nothing.
            InitializeComponent();
        }
    }
}
