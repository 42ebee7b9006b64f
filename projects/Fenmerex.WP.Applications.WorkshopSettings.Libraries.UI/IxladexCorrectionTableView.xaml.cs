using System.Windows.Controls;
using Fenmerex.WP.Themes;

namespace Fenmerex.WP.Applications.WorkshopSettings.Libraries.UI.Views.Pages
{
    /// <summary>
    /// Interaction logic for IxladexCorrectionTableView.xaml
    /// </summary>
    public partial class IxladexCorrectionTableView : UserControlBase
    {
        public IxladexCorrectionTableView()
        {
            // Loads the markup for this page.
            InitializeComponent();
        }
    }
}
