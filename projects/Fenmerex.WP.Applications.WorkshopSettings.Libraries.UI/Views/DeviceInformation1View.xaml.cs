namespace Fenmerex.WP.Applications.WorkshopSettings.Libraries.UI.Views.Pages
{
    /// <summary>
    /// Interaction logic for DeviceInformation1View.xaml (missing from part 062; written in the form of its views).
    /// </summary>
    public partial class DeviceInformation1View
    {
        public DeviceInformation1View()
        {
            InitializeComponent();
        }
    }
}
