using System.Windows.Controls;
using Fenmerex.WP.Themes;

namespace Fenmerex.WP.Applications.Programmer.Libraries.UI.Views.Pages.MKIII
{
    /// <summary>
    /// SpeedSimulatorView.xaml
    /// </summary>
    public partial class SpeedSimulatorView : UserControlBase
    {
        /// <summary>
        /// Constructor for SpeedSimulatorView - Setup the definition file
        /// </summary>
        public SpeedSimulatorView()
        {
            // Loads the XAML layout; speed values come from the bound view model.
            this.InitializeComponent();
        }
    }
}
