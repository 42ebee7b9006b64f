/*
 * WPF page code-behind whose constructor does nothing beyond loading markup.
 */
namespace Fenmerex.WP.Applications.WorkshopSettings.Libraries.UI.Views.Pages
{
    public partial class Settings2View
    {
        public Settings2View()
        {
            InitializeComponent();
        }
    }
}
