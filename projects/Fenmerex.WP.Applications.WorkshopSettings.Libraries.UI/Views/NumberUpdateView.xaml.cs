namespace Fenmerex.WP.Applications.WorkshopSettings.Libraries.UI.Views.Pages
{
    /// <summary>
    /// Interaction logic for NumberUpdateView.xaml (missing from part 062; written in the form of its views).
    /// </summary>
    public partial class NumberUpdateView
    {
        public NumberUpdateView()
        {
            InitializeComponent();
        }
    }
}
