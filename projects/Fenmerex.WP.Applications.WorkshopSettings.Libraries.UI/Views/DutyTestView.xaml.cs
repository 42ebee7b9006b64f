using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Fenmerex.WP.Applications.WorkshopSettings.BL.Interfaces.Models;
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.PL.ViewModels.Pages;

namespace Fenmerex.WP.Applications.WorkshopSettings.Libraries.UI.Views.Pages
{
    /// <summary>
    /// Interaction logic for DutyTestView.xaml (missing from part 062; written in the form of its views).
    /// </summary>
    public partial class DutyTestView
    {
        public DutyTestView()
        {
            InitializeComponent();
        }

        private DutyTestViewModel Page => (DutyTestViewModel)DataContext;

        /// <summary>
        /// A press on a step selects it and opens its duty and duration entry.
        /// </summary>
        private void Step_Click(object sender, RoutedEventArgs e)
        {
            Page.OptionSelected((ICustomBenchTestDutyStep)((Button)sender).DataContext);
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
            Page.OptionSelected((ICustomBenchTestDutyStep)button.DataContext);
            Page.DeleteContent(button.Visibility.ToString());
        }
    }
}
