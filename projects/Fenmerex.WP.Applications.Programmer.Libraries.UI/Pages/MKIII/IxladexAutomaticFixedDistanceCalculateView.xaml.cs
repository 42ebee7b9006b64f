/*
 * Code-behind for this MKIII page; constructing it just runs InitializeComponent and nothing else.
 */
using Fenmerex.WP.Themes;

namespace Fenmerex.WP.Applications.Programmer.Libraries.UI.Views.Pages.MKIII
{
	public partial class IxladexAutomaticFixedDistanceCalculateView : UserControlBase
	{
		public IxladexAutomaticFixedDistanceCalculateView() => InitializeComponent();
	}
}
