namespace Fenmerex.WP.Applications.CardAndVUDownloader.Libraries.UI.Views.Pages
{
    /// <summary>
    /// The view of TachoDownloadResultViewModel (part 180); no part holds it.
    /// </summary>
    public partial class TachoDownloadResultView : ThemesNet6.UserControlBase
    {
        public TachoDownloadResultView()
        {
            InitializeComponent();
        }
    }
}
