/*
 * Code-behind for the product key view, a UserControlBase whose constructor only loads its markup.
 */
using Fenmerex.WP.Themes;

namespace Fenmerex.WP.Frameworks.ApplicationFramework.Libraries.UI.Views.Dialogs
{
    /// <summary>
    /// Interaction logic for ProductKeyView.xaml
    /// </summary>
    public partial class ProductKeyView : UserControlBase
    {
        #region  Constructors and Destructors

        public ProductKeyView()
        {
            this.InitializeComponent();
        }

        #endregion
    }
}
