namespace Fenmerex.WP.Applications.FieldFlash.Libraries.UI.Views.Pages
{
    public partial class TachoSelectView : ThemesNet6.UserControlBase
    {
        /// <summary>
        /// Builds the XAML tree: the button that identifies the tachograph again.
        /// </summary>
        public TachoSelectView()
        {
            InitializeComponent();
        }
    }
}
