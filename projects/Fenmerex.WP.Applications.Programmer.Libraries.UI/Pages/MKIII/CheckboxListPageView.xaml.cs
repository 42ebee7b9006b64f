/*
 * Code-behind for an MKIII page view; construction only calls InitializeComponent.
 */
using Fenmerex.WP.Themes;

namespace Fenmerex.WP.Applications.Programmer.Libraries.UI.Views.Pages.MKIII
{
	public partial class CheckboxListPageView : UserControlBase
	{
		public CheckboxListPageView() => InitializeComponent();

	}
}
