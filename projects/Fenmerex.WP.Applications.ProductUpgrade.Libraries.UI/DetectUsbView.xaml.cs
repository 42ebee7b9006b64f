using System.Windows;
using Fenmerex.WP.Themes;

namespace Fenmerex.WP.Applications.ProductUpgrade.Libraries.UI.Views.Pages
{
    /// <summary>
    /// Interaction logic for DetectUsbView.xaml
    /// </summary>
    public partial class DetectUsbView : UserControlBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DetectUsbView"/> class.
        /// </summary>
        public DetectUsbView()
        {
            // Must run first: it builds the children declared in DetectUsbView.xaml, so before it
            // returns they do not exist yet.
            InitializeComponent();
        }
    }
}
