namespace Fenmerex.WP.Applications.Programmer.Libraries.UI.Views.Pages.MKIII
{
    /// <summary>
    /// Interaction logic for FenmerexRollingRoadSpeedVerificationChoiceView.xaml (missing from part 075; written in the form of its views).
    /// </summary>
    public partial class FenmerexRollingRoadSpeedVerificationChoiceView
    {
        public FenmerexRollingRoadSpeedVerificationChoiceView()
        {
            InitializeComponent();
        }
    }
}
