namespace Fenmerex.WP.Applications.Programmer.Libraries.UI.Views.Pages.MKIII
{
    /// <summary>
    /// Interaction logic for PinAcceptedView.xaml (missing from part 075; written in the form of its views).
    /// </summary>
    public partial class PinAcceptedView
    {
        public PinAcceptedView()
        {
            InitializeComponent();
        }
    }
}
