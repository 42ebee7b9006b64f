/*
 * MKIII page code-behind whose constructor does no more than run InitializeComponent.
 */
using Fenmerex.WP.Themes;

namespace Fenmerex.WP.Applications.Programmer.Libraries.UI.Views.Pages.MKIII
{
	public partial class OpenChoiceReadModifyPINView : UserControlBase
	{
		public OpenChoiceReadModifyPINView() => InitializeComponent();
	}
}
