namespace Fenmerex.WP.Applications.Diagnostics.Libraries.UI.Views.Pages
{
    using System.Windows.Controls;

    using Fenmerex.WP.Themes;

    /// <summary>
    /// Interaction logic for PowerManagementView.xaml
    /// </summary>
    public partial class PowerManagementView : UserControlBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PowerManagementView" /> class.
        /// </summary>
        public PowerManagementView()
        {
            // InitializeComponent loads the XAML; named elements are null until it has run.
            this.InitializeComponent();
        }
    }
}
