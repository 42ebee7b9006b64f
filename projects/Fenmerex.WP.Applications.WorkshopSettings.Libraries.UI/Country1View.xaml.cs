/*
 * Code-behind for a WPF page whose constructor only loads its markup.
 */
namespace Fenmerex.WP.Applications.WorkshopSettings.Libraries.UI.Views.Pages
{
    public partial class Country1View
    {
        public Country1View()
        {
            InitializeComponent();
        }
    }
}
