namespace Fenmerex.WP.Applications.WorkshopSettings.Libraries.UI.Views.Pages
{
    /// <summary>
    /// Interaction logic for LanguageView.xaml
    /// </summary>
    public partial class LanguageView
    {
        public LanguageView()
        {
            // Loads the XAML, which must run before any element of this page is touched.
            InitializeComponent();
        }
    }
}
