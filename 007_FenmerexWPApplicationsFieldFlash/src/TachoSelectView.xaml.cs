namespace Fenmerex.WP.Applications.FieldFlash.Libraries.UI.Views.Pages
{
    public partial class TachoSelectView : ThemesNet6.UserControlBase
    {
        /// <summary>
        /// Builds the XAML tree, which here is an empty Grid.
        /// </summary>
        public TachoSelectView()
        {
            InitializeComponent();
        }
    }
}
