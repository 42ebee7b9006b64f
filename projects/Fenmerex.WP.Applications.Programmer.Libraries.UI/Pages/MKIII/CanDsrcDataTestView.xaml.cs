/*
 * MKIII page code-behind whose constructor simply builds the view through InitializeComponent.
 */
using Fenmerex.WP.Themes;

namespace Fenmerex.WP.Applications.Programmer.Libraries.UI.Views.Pages.MKIII
{
	public partial class CanDsrcDataTestView : UserControlBase
	{
		public CanDsrcDataTestView() => InitializeComponent();
	}
}
