namespace Fenmerex.WP.Applications.CardAndVUDownloader.Libraries.UI.Views.Pages
{
    /// <summary>
    /// The view of CardAndVUDownloaderViewModel (part 180); no part holds it.
    /// </summary>
    public partial class CardAndVUDownloaderView : ThemesNet6.UserControlBase
    {
        public CardAndVUDownloaderView()
        {
            InitializeComponent();
        }
    }
}
