namespace Fenmerex.WP.Applications.Programmer.Libraries.UI.Views.Pages.MKIII
{
    /// <summary>
    /// Interaction logic for LFactorTrackView.xaml (missing from part 075; written in the form of its views).
    /// </summary>
    public partial class LFactorTrackView
    {
        public LFactorTrackView()
        {
            InitializeComponent();
        }
    }
}
