/*
 * Code-behind for a WPF page view; constructing it only loads the layout declared in its matching
 * XAML file.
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
            InitializeComponent();
        }
    }
}
