namespace Fenmerex.WP.Applications.WorkshopSettings.Libraries.UI.Views.Pages
{
    /// <summary>
    /// Interaction logic for DateUpdateView.xaml (missing from part 062; written in the form of its views).
    /// </summary>
    public partial class DateUpdateView
    {
        public DateUpdateView()
        {
            InitializeComponent();
        }
    }
}
