/*
 * MKIII page view built on UserControlBase; its constructor only runs InitializeComponent.
 */
using Fenmerex.WP.Themes;

namespace Fenmerex.WP.Applications.Programmer.Libraries.UI.Views.Pages.MKIII
{
	public partial class CanLoggingConfigView : UserControlBase
	{
		public CanLoggingConfigView() => InitializeComponent();
	}
}
