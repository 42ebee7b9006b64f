namespace Fenmerex.WP.Applications.WorkshopSettings.Libraries.UI.Views.Pages
{
    /// <summary>
    /// Interaction logic for Country3View.xaml (missing from part 062; written in the form of its views).
    /// </summary>
    public partial class Country3View
    {
        public Country3View()
        {
            InitializeComponent();
        }
    }
}
