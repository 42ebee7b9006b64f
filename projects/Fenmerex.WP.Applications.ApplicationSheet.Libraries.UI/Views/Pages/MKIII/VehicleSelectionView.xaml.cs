using Fenmerex.WP.Themes;

namespace Fenmerex.WP.Applications.ApplicationSheet.Libraries.UI.Views.Pages.MKIII
{
    /// <summary>
    /// The view of VehicleSelectionViewModel (part 152).
    /// </summary>
    public partial class VehicleSelectionView : UserControlBase
    {
        public VehicleSelectionView()
        {
            InitializeComponent();
        }
    }
}
