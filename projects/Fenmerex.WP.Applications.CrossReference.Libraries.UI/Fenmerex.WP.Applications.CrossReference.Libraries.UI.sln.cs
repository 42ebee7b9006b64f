namespace Fenmerex.WP.Applications.CrossReference.Libraries.UI.Views.Pages
{
	/// <summary>
	/// Interaction logic for PageFoundPartsView.xaml
	/// </summary>
	public partial class PageFoundPartsView : Fenmerex.WP.Themes.UserControlBase
	{
		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="PageFoundPartsView"/> class.
		/// </summary>
		public PageFoundPartsView()
			: base()
		{
			// InitializeComponent loads the XAML and creates the named DataGrid "Items"; it must
			// run before any code touches that field, or the field is null.
			InitializeComponent();
		}

		#endregion
	}
}
