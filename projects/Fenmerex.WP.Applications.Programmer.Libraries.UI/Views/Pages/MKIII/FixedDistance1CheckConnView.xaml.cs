namespace Fenmerex.WP.Applications.Programmer.Libraries.UI.Views.Pages.MKIII
{
    /// <summary>
    /// Interaction logic for FixedDistance1CheckConnView.xaml (missing from part 075; written in the form of its views).
    /// </summary>
    public partial class FixedDistance1CheckConnView
    {
        public FixedDistance1CheckConnView()
        {
            InitializeComponent();
        }
    }
}
