/*
 * MKIII page code-behind; the constructor builds the component and nothing more.
 */
using Fenmerex.WP.Themes;

namespace Fenmerex.WP.Applications.Programmer.Libraries.UI.Views.Pages.MKIII
{
	public partial class CanTesterView : UserControlBase
	{
		public CanTesterView() => InitializeComponent();
	}
}
