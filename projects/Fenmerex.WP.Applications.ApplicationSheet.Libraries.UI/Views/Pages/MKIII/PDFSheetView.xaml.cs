using Fenmerex.WP.Themes;

namespace Fenmerex.WP.Applications.ApplicationSheet.Libraries.UI.Views.Pages.MKIII
{
    /// <summary>
    /// The view of PDFSheetViewModel (part 152).
    /// </summary>
    public partial class PDFSheetView : UserControlBase
    {
        public PDFSheetView()
        {
            InitializeComponent();
        }
    }
}
