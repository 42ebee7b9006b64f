/*
 * A UserControlBase view whose constructor only calls InitializeComponent to load its markup.
 */
using System.Windows.Controls;
using Fenmerex.WP.Themes;

namespace Fenmerex.WP.Applications.SensorTest.Libraries.UI.Views.Pages.MKIII
{
    public partial class SensorTestView : UserControlBase
    {
        public SensorTestView()
        {
            InitializeComponent();
        }
    }
}
