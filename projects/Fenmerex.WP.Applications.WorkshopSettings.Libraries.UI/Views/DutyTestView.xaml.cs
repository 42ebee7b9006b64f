namespace Fenmerex.WP.Applications.WorkshopSettings.Libraries.UI.Views.Pages
{
    /// <summary>
    /// Interaction logic for DutyTestView.xaml (missing from part 062; written in the form of its views).
    /// </summary>
    public partial class DutyTestView
    {
        public DutyTestView()
        {
            InitializeComponent();
        }
    }
}
