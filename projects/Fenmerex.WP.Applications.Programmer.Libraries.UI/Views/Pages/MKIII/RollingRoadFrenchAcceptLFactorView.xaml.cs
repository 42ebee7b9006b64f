using System.Windows.Controls;
using Fenmerex.WP.Applications.Programmer.Libraries.PL.ViewModels.Pages.MKIII;

namespace Fenmerex.WP.Applications.Programmer.Libraries.UI.Views.Pages.MKIII
{
    /// <summary>
    /// Interaction logic for RollingRoadFrenchAcceptLFactorView.xaml (missing from part 075; written in the form of its views).
    /// </summary>
    public partial class RollingRoadFrenchAcceptLFactorView
    {
        public RollingRoadFrenchAcceptLFactorView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// A chosen tyre size hands its correction factor to the page, which takes the factor rather than the row.
        /// </summary>
        private void TyreCorrectionList_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (((ListBox)sender).SelectedItem is TyreCorrectionViewModel tyre)
                ((RollingRoadFrenchAcceptLFactorViewModel)DataContext).CorrectionFactorSelected(tyre.TyreCorrectionFactor);
        }
    }
}
