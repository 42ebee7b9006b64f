/*
 * Code-behind for a WPF user control; the constructor only builds its markup.
 */
using System.Windows.Controls;

namespace Fenmerex.WP.Applications.WorkshopSettings.Libraries.UI.Views.Pages
{
    public partial class SetSpeedView : UserControl
    {
        public SetSpeedView()
        {
            InitializeComponent();
        }
    }
}
