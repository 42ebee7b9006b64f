/*
 * MKIII page view on the shared UserControlBase; the constructor only calls InitializeComponent to
 * build it.
 */
using Fenmerex.WP.Themes;

namespace Fenmerex.WP.Applications.Programmer.Libraries.UI.Views.Pages.MKIII
{
	/// <summary>
	/// Interaction logic for LFactorCalculationPageView.xaml
	/// </summary>
	public partial class LFactorCalculationPageView : UserControlBase
	{
		public LFactorCalculationPageView() => InitializeComponent();
	}
}
