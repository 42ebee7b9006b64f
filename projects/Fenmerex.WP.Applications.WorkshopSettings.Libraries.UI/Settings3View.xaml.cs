/*
 * Code-behind for a WPF page, built entirely from its markup.
 */
namespace Fenmerex.WP.Applications.WorkshopSettings.Libraries.UI.Views.Pages
{
    public partial class Settings3View
    {
        public Settings3View()
        {
            InitializeComponent();
        }
    }
}
