/*
 * Page view whose constructor does nothing but run InitializeComponent.
 */
using Fenmerex.WP.Themes;

namespace Fenmerex.WP.Applications.Programmer.Libraries.UI.Views.Pages.MKIII
{
	public partial class CanLoggingView : UserControlBase
	{
		public CanLoggingView() => InitializeComponent();
	}
}
