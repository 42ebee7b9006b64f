/*
 * Code-behind for the InsertCableView page, which derives from UserControlBase and only loads its
 * XAML markup in the constructor.
 */
using Fenmerex.WP.Themes;

namespace Fenmerex.WP.Applications.SE5000CS.Libraries.UI.Views.Pages.MKIII
{
    /// <summary>
    /// Interaction logic for InsertCableView.xaml
    /// </summary>
    public partial class InsertCableView : UserControlBase
    {
        public InsertCableView()
        {
            InitializeComponent();
        }
    }
}
