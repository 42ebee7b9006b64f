/*
 * Code-behind for a UserControlBase view; its constructor does nothing but call
 * InitializeComponent to load the markup.
 */
using System.Windows.Controls;
using Fenmerex.WP.Themes;

namespace Fenmerex.WP.Applications.SensorTest.Libraries.UI.Views.Pages.MKIII
{
    public partial class CableTestView : UserControlBase
    {
        public CableTestView()
        {
            InitializeComponent();
        }
    }
}
