/*
 * Transaction page view whose code-behind only loads the layout declared in XAML.
 */
using Fenmerex.WP.Themes;

namespace Fenmerex.WP.Applications.DSRC622.Libraries.UI.Views.Pages
{
    /// <summary>
    /// Interaction logic for DsrcRSE622TransactionView.xaml
    /// </summary>
    public partial class DsrcRSE622TransactionView : UserControlBase
    {
        public DsrcRSE622TransactionView()
        {
            // Builds the declared elements before the control is displayed.
            InitializeComponent();
        }
    }
}
