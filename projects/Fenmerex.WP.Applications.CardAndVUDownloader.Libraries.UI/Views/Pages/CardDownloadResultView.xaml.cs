namespace Fenmerex.WP.Applications.CardAndVUDownloader.Libraries.UI.Views.Pages
{
    /// <summary>
    /// The view of CardDownloadResultViewModel (part 180); no part holds it.
    /// </summary>
    public partial class CardDownloadResultView : ThemesNet6.UserControlBase
    {
        public CardDownloadResultView()
        {
            InitializeComponent();
        }
    }
}
