namespace Fenmerex.WP.Applications.Programmer.Libraries.UI.Views.Pages.MKIII
{
    /// <summary>
    /// Interaction logic for SensorSettings1381View.xaml (missing from part 075; written in the form of its views).
    /// </summary>
    public partial class SensorSettings1381View
    {
        public SensorSettings1381View()
        {
            InitializeComponent();
        }
    }
}
