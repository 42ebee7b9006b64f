/*
 * Code-behind for a WPF page; construction only loads its markup.
 */
namespace Fenmerex.WP.Applications.WorkshopSettings.Libraries.UI.Views.Pages
{
    public partial class Settings1View
    {
        public Settings1View()
        {
            InitializeComponent();
        }
    }
}
