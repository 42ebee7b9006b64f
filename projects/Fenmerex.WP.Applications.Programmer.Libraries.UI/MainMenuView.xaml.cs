using Fenmerex.WP.Applications.Programmer.Libraries.UI.Views.UserControls;
using Fenmerex.WP.Themes;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace Fenmerex.WP.Applications.Programmer.Libraries.UI.Views
{
	/// <summary>
	/// Interaction logic for MainMenuView.xaml
	/// </summary>
	public sealed partial class MainMenuView : UserControlBase
	{
		/// <summary>
		/// The Fade in storyboard
		/// </summary>
		public Storyboard DescriptionFadeIn { get; set; }
		/// <summary>
		/// The Fade Out Storyboard
		/// </summary>
		public Storyboard DescriptionFadeOut { get; set; }

		/// <summary>
		/// Initializes a new instance of the <see cref="MainMenuView" /> class.
		/// </summary>
		public MainMenuView()
		{
			InitializeComponent();

			SolidColorBrush bd = (SolidColorBrush)FindResource("ListBorder");

			InitializeCustomButtons(LayoutRoot);

			// FindResource throws if a key is missing; the "as" cast yields null only if the
			// resource is not a Storyboard.
			DescriptionFadeIn = FindResource("DescriptionFadeIn") as Storyboard;
			DescriptionFadeOut = FindResource("DescriptionFadeOut") as Storyboard;

		}

		/// <summary>
		/// Walks the visual tree recursively and hooks hover handlers onto childless elements whose
		/// exact type is CustomButton.
		/// </summary>
		private void InitializeCustomButtons(DependencyObject visual)
		{
			var childrenCount = VisualTreeHelper.GetChildrenCount(visual);
			if (childrenCount == 0)
			{
				if (visual.GetType() == typeof(CustomButton))
				{
					((CustomButton)visual).MouseEnter += CustomControlMouseEnter;
					((CustomButton)visual).MouseLeave += CustomControlMouseLeave;
				}
			}
			else
			{
				for (int i = 0; i < childrenCount; i++)
				{
					InitializeCustomButtons(VisualTreeHelper.GetChild(visual, i));
				}
			}
		}

		/// <summary>
		/// Customs the control mouse leave.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="System.Windows.Input.MouseEventArgs" /> instance containing the event data.</param>
		private void CustomControlMouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
		{
			//=> reverse the play
			DescriptionFadeIn.Stop();
			// Stopping the fade-in first cancels its pending two-second delay, so the description
			// cannot reappear after the pointer has left.
			DescriptionFadeOut.Begin();
		}

		/// <summary>
		/// Customs the control mouse enter.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="e">The <see cref="System.Windows.Input.MouseEventArgs" /> instance containing the event data.</param>
		private void CustomControlMouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
		{
			//=> set the text
			DescriptionHeader.Text = ((CustomButton)sender).ToolTipHeader;
			// The text is swapped immediately, while the fade-in waits two seconds before the
			// opacity rises.
			DescriptionBody.Text = ((CustomButton)sender).ToolTipText;

			//=> play to fade in.
			DescriptionFadeIn.Begin();
		}
	}
}
