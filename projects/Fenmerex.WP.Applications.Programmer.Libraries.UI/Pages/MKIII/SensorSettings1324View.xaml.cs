using System.Windows.Controls;
using Fenmerex.WP.Themes;

namespace Fenmerex.WP.Applications.Programmer.Libraries.UI.Views.Pages.MKIII
{
    /// <summary>
    /// SensorSettings1324View.xaml
    /// </summary>
    public partial class SensorSettings1324View : UserControlBase
    {
        /// <summary>
        /// Constructor for SensorSettings1324View - Setup the definition file
        /// </summary>
        public SensorSettings1324View()
        {
            // Loads the XAML layout; the settings values come from bindings, not from this class.
            this.InitializeComponent();
        }
    }
}
