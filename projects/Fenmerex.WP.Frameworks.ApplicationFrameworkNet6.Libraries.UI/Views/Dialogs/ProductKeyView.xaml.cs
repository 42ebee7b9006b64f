/*
 * Partial code-behind whose constructor only calls InitializeComponent, so the markup half
 * supplies the dialog's layout and behavior.
 */
using Fenmerex.WP.ThemesNet6;

namespace Fenmerex.WP.Frameworks.ApplicationFrameworkNet6.Libraries.UI.Views.Dialogs
{
	/// <summary>
	/// Interaction logic for ProductKeyView.xaml
	/// </summary>
	public partial class ProductKeyView
	{
		#region Constructors
		public ProductKeyView()
		{
			InitializeComponent();
		}
		#endregion Constructors
	}
}
