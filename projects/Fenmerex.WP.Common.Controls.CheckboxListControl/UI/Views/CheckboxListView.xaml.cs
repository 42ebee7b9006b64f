/*
 * Code-behind for the checkbox list view; it only loads the view's markup.
 */
using Fenmerex.WP.Themes;

namespace Fenmerex.WP.Common.Controls.CheckboxListControl.UI.Views
{
    public partial class CheckboxListView : UserControlBase
    {
        public CheckboxListView()
        {
            InitializeComponent();
        }
    }
}
