namespace Fenmerex.WP.Applications.WorkshopSettings.Libraries.UI.Views.Pages
{
    /// <summary>
    /// Interaction logic for DeviceInformation2View.xaml (missing from part 062; written in the form of its views).
    /// </summary>
    public partial class DeviceInformation2View
    {
        public DeviceInformation2View()
        {
            InitializeComponent();
        }
    }
}
