namespace Fenmerex.WP.Applications.CrossReference.Libraries.UI.Views.Pages
{
	/// <summary>
	/// Interaction logic for PageSearchForPartsView.xaml
	/// </summary>
	public partial class PageSearchForPartsView : Fenmerex.WP.Themes.UserControlBase
	{
		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="PageSearchForPartsView"/> class.
		/// </summary>
		public PageSearchForPartsView()
			: base()
		{
			// InitializeComponent builds the XAML tree, creating the empty "Keyboard"
			// ContentControl slot; assigning its content before this call would hit a null field.
			InitializeComponent();
		}

		#endregion
	}
}
