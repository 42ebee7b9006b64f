using Fenmerex.WP.Themes;

namespace Fenmerex.WP.Applications.Programmer.Libraries.UI.Views.Pages.MKIII
{
	/// <summary>
	/// Interaction logic for LFactorSelectionView.xaml
	/// </summary>
	public partial class LFactorSelectionView : UserControlBase
	{
		/// <summary>
		/// Offers two menu buttons, one numerical and one calculator.
		/// </summary>
		public LFactorSelectionView() => InitializeComponent();
	}
}
