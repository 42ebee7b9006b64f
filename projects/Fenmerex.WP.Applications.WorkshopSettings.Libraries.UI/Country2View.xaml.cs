/*
 * Code-behind for a WPF page that does nothing beyond loading its markup.
 */
namespace Fenmerex.WP.Applications.WorkshopSettings.Libraries.UI.Views.Pages
{
    public partial class Country2View
    {
        public Country2View()
        {
            InitializeComponent();
        }
    }
}
