using Caliburn.Micro;
using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.Messages;
using Fenmerex.WP.Resources.Properties;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media;

namespace Fenmerex.WP.Applications.Programmer.Libraries.UI.Views
{
	/// <summary>
	/// Interaction logic for MainWindowView.xaml
	/// </summary>
	public sealed partial class MainWindowView : Window, IHandle<CultureChangedMessage>
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="MainWindowView"/> class.
		/// </summary>
		public MainWindowView()
		{
			InitializeComponent();

			// The first window built becomes the application's main window; this is skipped when
			// no Application instance exists.
			if ((Application.Current != null) && (Application.Current.MainWindow == null)) Application.Current.MainWindow = this;

			// Subscribing lets HandleAsync receive culture changes on the event aggregator.
			EA.Subscribe(this);

			var bd = (SolidColorBrush)FindResource("ListBorder");
		}

		/// <summary>Handles the asynchronous message.</summary>
		/// <param name="message">The message.</param>
		/// <param name="cancellationToken">The cancellation token.</param>
		/// <returns>A completed task.</returns>
		public Task HandleAsync(CultureChangedMessage message, CancellationToken cancellationToken)
		{
			// The exit caption is set in code rather than bound, so it must be refreshed here
			// after a culture change.
			Exit.Caption = WPResources.WPExit;

			return Task.CompletedTask;
		}
	}
}
