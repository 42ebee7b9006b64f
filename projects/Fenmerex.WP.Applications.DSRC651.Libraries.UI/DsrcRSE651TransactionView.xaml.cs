/*
 * Code-behind that derives from UserControlBase and only loads its XAML-defined transaction page.
 */
#region

using Fenmerex.WP.Themes;

#endregion

namespace Fenmerex.WP.Applications.DSRC651.Libraries.UI.Views.Pages
{
    /// <summary>
    ///     Interaction logic for DsrcRSE651TransactionView.xaml
    /// </summary>
    public partial class DsrcRSE651TransactionView : UserControlBase
    {
        #region Public Methods

        public DsrcRSE651TransactionView()
        {
            // Loads the XAML markup and connects its named elements to this instance.
            InitializeComponent();
        }

        #endregion
    }
}
