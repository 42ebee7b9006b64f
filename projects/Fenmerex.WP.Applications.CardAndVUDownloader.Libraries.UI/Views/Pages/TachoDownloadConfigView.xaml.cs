namespace Fenmerex.WP.Applications.CardAndVUDownloader.Libraries.UI.Views.Pages
{
    /// <summary>
    /// The view of TachoDownloadConfigViewModel (part 180); no part holds it.
    /// </summary>
    public partial class TachoDownloadConfigView : ThemesNet6.UserControlBase
    {
        public TachoDownloadConfigView()
        {
            InitializeComponent();
        }
    }
}
