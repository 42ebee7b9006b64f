namespace Fenmerex.WP.Applications.Programmer.Libraries.UI.Views.Pages.MKIII
{
    /// <summary>
    /// Interaction logic for RollingRoadFrenchResultsView.xaml (missing from part 075; written in the form of its views).
    /// </summary>
    public partial class RollingRoadFrenchResultsView
    {
        public RollingRoadFrenchResultsView()
        {
            InitializeComponent();
        }
    }
}
