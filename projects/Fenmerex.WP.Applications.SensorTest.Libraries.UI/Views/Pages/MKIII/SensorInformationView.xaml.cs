/*
 * Code-behind for a UserControlBase view; the constructor just loads its markup via
 * InitializeComponent.
 */
using Fenmerex.WP.Themes;

namespace Fenmerex.WP.Applications.SensorTest.Libraries.UI.Views.Pages.MKIII
{
    public partial class SensorInformationView : UserControlBase
    {
        public SensorInformationView()
        {
            InitializeComponent();
        }
    }
}
