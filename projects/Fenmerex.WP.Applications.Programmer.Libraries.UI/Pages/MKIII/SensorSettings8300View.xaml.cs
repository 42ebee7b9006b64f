using System.Windows.Controls;
using Fenmerex.WP.Themes;

namespace Fenmerex.WP.Applications.Programmer.Libraries.UI.Views.Pages.MKIII
{
    /// <summary>
    /// SensorSettings8300View.xaml
    /// </summary>
    public partial class SensorSettings8300View : UserControlBase
    {
        /// <summary>
        /// Constructor for SensorSettings8300View - Setup the definition file
        /// </summary>
        public SensorSettings8300View()
        {
            // Loads the XAML layout; the option values shown are bound, not set here.
            this.InitializeComponent();
        }
    }
}
