/*
 * Code-behind for the sheet-type selection page; the page's XAML supplies all of its layout.
 */
using Fenmerex.WP.Themes;

namespace Fenmerex.WP.Applications.ApplicationSheet.Libraries.UI.Views.Pages.MKIII
{
    /// <summary>
    /// The view of ApplicationSheetTypeSelectionViewModel (part 152).
    /// </summary>
    public partial class ApplicationSheetTypeSelectionView : UserControlBase
    {
        public ApplicationSheetTypeSelectionView()
        {
            // Builds the controls declared in the XAML; without this call the view stays empty.
            InitializeComponent();
        }
    }
}
