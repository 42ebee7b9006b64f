namespace Fenmerex.WP.Applications.Programmer.Libraries.UI.Views.Pages.MKIII
{
    /// <summary>
    /// Interaction logic for RollingRoadIxladexResultsView.xaml (missing from part 075; written in the form of its views).
    /// </summary>
    public partial class RollingRoadIxladexResultsView
    {
        public RollingRoadIxladexResultsView()
        {
            InitializeComponent();
        }
    }
}
