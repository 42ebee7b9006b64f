/*
 * Code-behind for the manufacturer selection view, a UserControlBase whose constructor only loads
 * its XAML-defined content.
 */
using Fenmerex.WP.Themes;

namespace Fenmerex.WP.Applications.ApplicationSheet.Libraries.UI.Views.Pages.MKIII
{
    /// <summary>
    /// The view of ManufacturerSelectionViewModel (part 152).
    /// </summary>
    public partial class ManufacturerSelectionView : UserControlBase
    {
        public ManufacturerSelectionView()
        {
            // Without this call the controls declared in the XAML are never created.
            InitializeComponent();
        }
    }
}
