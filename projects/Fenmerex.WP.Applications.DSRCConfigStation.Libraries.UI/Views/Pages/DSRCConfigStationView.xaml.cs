using Fenmerex.WP.ThemesNet6;

namespace Fenmerex.WP.Applications.DSRCConfigStation.Libraries.UI.Views.Pages
{
    public partial class DSRCConfigStationView : UserControlBase
    {
        public DSRCConfigStationView()
        {
            InitializeComponent();
        }
    }
}
