using System.Windows.Controls;
using Fenmerex.WP.Themes;

namespace Fenmerex.WP.Applications.Programmer.Libraries.UI.Views.Pages.MKIII
{
    /// <summary>
    /// SensorTestView.xaml
    /// </summary>
    public partial class SensorTestView : UserControlBase
    {
        /// <summary>
        /// Constructor for SensorTestView - Setup the definition file
        /// </summary>
        public SensorTestView()
        {
            // Loads the XAML layout; the test actions are driven through bindings.
            this.InitializeComponent();
        }
    }
}
