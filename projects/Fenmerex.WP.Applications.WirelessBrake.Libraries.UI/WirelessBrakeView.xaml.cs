/*
 * A user control, derived from UserControlBase, whose constructor only loads its markup-defined
 * content.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using Fenmerex.WP.Themes;

namespace Fenmerex.WP.Applications.WirelessBrake.Libraries.UI.Views.Pages {
    /// <summary>
    /// Interaction logic for WirelessBrakeView.xaml
    /// </summary>
    public partial class WirelessBrakeView : UserControlBase {
        public WirelessBrakeView() {
            // Builds the elements declared in the paired XAML, so code that uses named elements
            // must run after this call.
            InitializeComponent();
        }
    }
}
