namespace Fenmerex.WP.Applications.Programmer.Libraries.UI.Views.Pages.MKIII
{
    /// <summary>
    /// Interaction logic for ReadModifyGroupSelectionView.xaml (missing from part 075; written in the form of its views).
    /// </summary>
    public partial class ReadModifyGroupSelectionView
    {
        public ReadModifyGroupSelectionView()
        {
            InitializeComponent();
        }
    }
}
