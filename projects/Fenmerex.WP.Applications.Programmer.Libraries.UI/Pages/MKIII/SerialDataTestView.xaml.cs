using System.Windows.Controls;
using Fenmerex.WP.Themes;

namespace Fenmerex.WP.Applications.Programmer.Libraries.UI.Views.Pages.MKIII
{
    /// <summary>
    /// SerialDataTestView.xaml
    /// </summary>
    public partial class SerialDataTestView : UserControlBase
    {
        /// <summary>
        /// Constructor for SerialDataTestView - Setup the definition file
        /// </summary>
        public SerialDataTestView()
        {
            // Loads the XAML layout; serial data shown on the page comes through bindings.
            this.InitializeComponent();
        }
    }
}
