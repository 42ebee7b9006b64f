namespace Fenmerex.WP.Applications.CardAndVUDownloader.Libraries.UI.Views.Pages
{
    /// <summary>
    /// The view of KeyboardPageViewModel (part 180); no part holds it.
    /// </summary>
    public partial class KeyboardPageView : ThemesNet6.UserControlBase
    {
        public KeyboardPageView()
        {
            InitializeComponent();
        }
    }
}
