using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Fenmerex.WP.Applications.WorkshopSettings.BL.Interfaces.Models;
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.PL.ViewModels.Pages;

namespace Fenmerex.WP.Applications.WorkshopSettings.Libraries.UI.Views.Pages
{
    /// <summary>
    /// Interaction logic for SpeedTestView.xaml
    /// </summary>
    public partial class SpeedTestView
    {
        public SpeedTestView()
        {
            // Creates the Standard, Custom and step-list elements, which are null before this
            // call.
            InitializeComponent();
        }

        private SpeedTestViewModel Page => (SpeedTestViewModel)DataContext;

        /// <summary>
        /// A press on Standard or Custom hands that box, named after its test type, to the view model.
        /// </summary>
        private void BenchTestType_Click(object sender, MouseButtonEventArgs e)
        {
            Page.SetBenchTestType((TextBox)sender);
        }

        /// <summary>
        /// A press on a step selects it and opens its speed and duration entry.
        /// </summary>
        private void Step_Click(object sender, RoutedEventArgs e)
        {
            Page.OptionSelected((ICustomBenchSpeedTestStep)((Button)sender).DataContext);
            Page.SpeedOrDuty(null);
        }

        /// <summary>
        /// Pressing a step's delete button starts the page's storyboard on it; letting go stops it.
        /// </summary>
        private void Delete_Press(object sender, MouseButtonEventArgs e)
        {
            Page.CreateContent(sender, null);
        }

        private void Delete_Release(object sender, MouseButtonEventArgs e)
        {
            Page.StopContent(sender, null);
        }

        /// <summary>
        /// The click selects the step and deletes it, handing over the button's visibility.
        /// </summary>
        private void Delete_Click(object sender, RoutedEventArgs e)
        {
            var button = (Button)sender;
            Page.OptionSelected((ICustomBenchSpeedTestStep)button.DataContext);
            Page.DeleteContent(button.Visibility.ToString());
        }
    }
}
