/*
 * Creates a WPF page whose constructor only loads its markup; nothing from the imported namespace
 * is used in the code shown.
 */
using Fenmerex.WP.Themes;

namespace Fenmerex.WP.Applications.Programmer.Libraries.UI.Views.Pages.MKIII
{
    public partial class ClockTestView
    {
        public ClockTestView()
        {
            InitializeComponent();
        }
    }
}
