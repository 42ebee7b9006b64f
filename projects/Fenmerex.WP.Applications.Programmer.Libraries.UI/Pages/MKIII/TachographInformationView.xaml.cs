/*
 * Loads its XAML and suppresses touch boundary feedback.
 */
using System.Windows.Controls;
using System.Windows.Input;

namespace Fenmerex.WP.Applications.Programmer.Libraries.UI.Views.Pages.MKIII
{
    /// <summary>
    /// Interaction logic for TachographInformationView.xaml
    /// </summary>
    public partial class TachographInformationView : Themes.UserControlBase
    {
        public TachographInformationView()
        {
            this.InitializeComponent();
        }
        /// <summary>
        /// Marking the event handled stops WPF's default window bounce when a panned element
        /// reaches its end.
        /// </summary>
        private void UserControlBase_ManipulationBoundaryFeedback(object sender, ManipulationBoundaryFeedbackEventArgs e)
        {
            e.Handled = true;
        }

    }
}
