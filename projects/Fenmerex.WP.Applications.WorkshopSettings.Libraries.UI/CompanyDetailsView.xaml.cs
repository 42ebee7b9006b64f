namespace Fenmerex.WP.Applications.WorkshopSettings.Libraries.UI.Views.Pages
{
    /// <summary>
    /// Interaction logic for CompanyDetailsView.xaml
    /// </summary>
    public partial class CompanyDetailsView
    {
        public CompanyDetailsView()
        {
            // Creates the company fields and their validation markers, which are null before this
            // call.
            InitializeComponent();
        }
    }
}
