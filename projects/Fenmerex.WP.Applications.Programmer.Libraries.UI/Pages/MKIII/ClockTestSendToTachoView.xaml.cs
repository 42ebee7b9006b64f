/*
 * Code-behind for a page whose only work is building the content declared in its XAML markup.
 */
using System.Windows;
using System.Windows.Controls;
using Fenmerex.WP.Themes;

namespace Fenmerex.WP.Applications.Programmer.Libraries.UI.Views.Pages.MKIII
{
    /// <summary>
    /// Interaction logic for ClockTestSendToTachoView
    /// </summary>
    public partial class ClockTestSendToTachoView : UserControlBase
    {
        public ClockTestSendToTachoView()
        {
            // Loads the markup and named elements.
            InitializeComponent();
        }
    }
}
