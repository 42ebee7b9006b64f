namespace Fenmerex.WP.Applications.Programmer.Libraries.UI.Views.Pages.MKIII
{
    /// <summary>
    /// Interaction logic for FixedDistance1DutchRunView.xaml (missing from part 075; written in the form of its views).
    /// </summary>
    public partial class FixedDistance1DutchRunView
    {
        public FixedDistance1DutchRunView()
        {
            InitializeComponent();
        }
    }
}
