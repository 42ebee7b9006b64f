namespace Fenmerex.WP.Applications.CardAndVUDownloader.Libraries.UI.Views.Pages
{
    /// <summary>
    /// The view of FileValidationViewModel (part 180); no part holds it.
    /// </summary>
    public partial class FileValidationView : ThemesNet6.UserControlBase
    {
        public FileValidationView()
        {
            InitializeComponent();
        }
    }
}
