/*
 * A UserControlBase view whose constructor only calls InitializeComponent, loading the layout from
 * its markup.
 */
using Fenmerex.WP.Themes;

namespace Fenmerex.WP.Applications.SensorTest.Libraries.UI.Views.Pages.MKIII
{
    public partial class SensorAndCableTestView : UserControlBase
    {
        public SensorAndCableTestView()
        {
            InitializeComponent();
        }
    }
}
