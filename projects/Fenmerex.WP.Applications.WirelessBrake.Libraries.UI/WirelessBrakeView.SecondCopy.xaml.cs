/*
 * Code-behind for a page view whose constructor loads its markup-defined content through
 * InitializeComponent; the view derives from UserControlBase.
 */
using System.Diagnostics.CodeAnalysis;
using Fenmerex.WP.Themes;

namespace Fenmerex.WP.Applications.WirelessBrake.Libraries.UI.Views.Pages
{
    /// <summary>
    /// Interaction logic for WirelessBrakeView.xaml
    /// </summary>
    public partial class WirelessBrakeView : UserControlBase
    {
        public WirelessBrakeView()
        {
            InitializeComponent();            
        }
    }
}
