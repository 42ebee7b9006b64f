using System.Windows.Controls;
using Fenmerex.WP.Themes;

namespace Fenmerex.WP.Applications.Programmer.Libraries.UI.Views.Pages.MKIII
{
    /// <summary>
    /// SensorSettings2400View.xaml
    /// </summary>
    public partial class SensorSettings2400View : UserControlBase
    {
        /// <summary>
        /// Constructor for SensorSettings2400View - Setup the definition file
        /// </summary>
        public SensorSettings2400View()
        {
            // Loads the XAML layout; no settings are read or written in code-behind.
            this.InitializeComponent();
        }
    }
}
