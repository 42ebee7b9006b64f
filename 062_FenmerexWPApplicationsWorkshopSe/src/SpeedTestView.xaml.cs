namespace Fenmerex.WP.Applications.WorkshopSettings.Libraries.UI.Views.Pages
{
    /// <summary>
    /// Interaction logic for SpeedTestView.xaml
    /// </summary>
    public partial class SpeedTestView
    {
        public SpeedTestView()
        {
            // Creates the Standard, Custom and step-list elements, which are null before this
            // call.
            InitializeComponent();
        }
    }
}
