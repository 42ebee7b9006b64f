/*
 * Code-behind for a page control derived from UserControlBase; its constructor only loads the
 * page's markup.
 */
using Fenmerex.WP.Themes;

namespace Fenmerex.WP.Applications.WorkshopSettings.Libraries.UI.Views.Pages
{
    /// <summary>
    /// Interaction logic for CalibrationSettingsView.xaml
    /// </summary>
    public partial class CalibrationSettingsView : UserControlBase
    {
        public CalibrationSettingsView()
        {
            this.InitializeComponent();
        }
    }
}
