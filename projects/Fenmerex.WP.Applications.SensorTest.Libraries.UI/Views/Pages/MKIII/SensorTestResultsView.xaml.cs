/*
 * Code-behind for a UserControlBase view whose constructor just builds the controls declared in
 * its markup.
 */
using System.Windows.Controls;
using Fenmerex.WP.Themes;

namespace Fenmerex.WP.Applications.SensorTest.Libraries.UI.Views.Pages.MKIII
{
    public partial class SensorTestResultsView : UserControlBase
    {
        public SensorTestResultsView()
        {
            InitializeComponent();
        }
    }
}
