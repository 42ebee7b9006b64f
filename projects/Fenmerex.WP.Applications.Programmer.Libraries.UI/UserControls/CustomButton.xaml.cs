using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Fenmerex.WP.Themes;
using Image = System.Windows.Controls.Image;

namespace Fenmerex.WP.Applications.Programmer.Libraries.UI.Views.UserControls
{
	/// <summary>
	/// Interaction logic for CustomButton.xaml
	/// </summary>
	public sealed partial class CustomButton : UserControlBase
	{

		/// <summary>
		/// Registered with an empty-string default and AffectsMeasure, so a changed value triggers
		/// a new layout measure.
		/// </summary>
		public static readonly DependencyProperty CaptionProperty;

		/// <summary>
		/// The static constructor registers Caption once per type, before any instance exists.
		/// </summary>
		static CustomButton()
		{
			FrameworkPropertyMetadata captionMetadata = new FrameworkPropertyMetadata(string.Empty, FrameworkPropertyMetadataOptions.AffectsMeasure);
			CaptionProperty = DependencyProperty.Register("Caption", typeof(string), typeof(CustomButton), captionMetadata);
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="CustomButton" /> class.
		/// </summary>
		public CustomButton()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Gets or sets the grey image.
		/// </summary>
		/// <value>The grey image.</value>
		public ImageSource GreyImage
		{
			// The grey image always shows underneath; the hover storyboards fade the black image
			// over it in 0.3 seconds.
			get { return ((Image)greyImage).Source; }
			set { ((Image)greyImage).Source = value; }
		}

		/// <summary>
		/// Gets or sets the black image.
		/// </summary>
		/// <value>The black image.</value>
		public ImageSource BlackImage
		{
			get { return ((Image)blackImage).Source; }
			set { ((Image)blackImage).Source = value; }
		}

		/// <summary>
		/// Gets or sets the caption.
		/// </summary>
		/// <value>The caption.</value>
		public string Caption
		{
			// This reads and writes the caption TextBlock directly, apart from CaptionProperty.
			get { return (caption as TextBlock).Text; }
			set { (caption as TextBlock).Text = value; }
		}

		/// <summary>
		/// Gets or sets the tool tip header.
		/// </summary>
		/// <value>The tool tip header.</value>
		public string ToolTipHeader { get; set; }

		/// <summary>
		/// Gets or sets the tool tip text.
		/// </summary>
		/// <value>The tool tip text.</value>
		public string ToolTipText { get; set; }
	}
}
