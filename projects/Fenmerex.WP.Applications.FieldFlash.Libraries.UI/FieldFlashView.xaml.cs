namespace Fenmerex.WP.Applications.FieldFlash.Libraries.UI.Views.Pages
{
    public partial class FieldFlashView : ThemesNet6.UserControlBase
    {
        /// <summary>
        /// Builds the named fields from the XAML; elements such as CheckForUpdate are null until
        /// this runs.
        /// </summary>
        public FieldFlashView()
        {
            InitializeComponent();
        }
    }
}
