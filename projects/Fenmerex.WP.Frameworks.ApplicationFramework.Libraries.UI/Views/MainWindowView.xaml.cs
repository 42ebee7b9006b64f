/*
 * Code-behind for the main window: it loads its markup, takes the application's main window slot
 * if no window holds it, and passes itself to EA.Subscribe so that a CultureChangedMessage
 * refreshes the Exit caption.
 */
using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
using Fenmerex.WP.Resources.Properties;
using Fenmerex.WP.Themes;
using System.Windows;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.Messages;

namespace Fenmerex.WP.Frameworks.ApplicationFramework.Libraries.UI.Views
{
	using Caliburn.Micro;

    /// <summary>
    /// Interaction logic for MainWindowView
    /// </summary>
    public sealed partial class MainWindowView :  IHandle<CultureChangedMessage>
    {
        public MainWindowView()
        {
            InitializeComponent();

            // Only a window built while MainWindow is unset takes the slot, and
            // Application.Current is null when no Application object exists.
            if ( Application.Current != null && Application.Current.MainWindow == null )
            {
                Application.Current.MainWindow = this;
            }

            EA.Subscribe(this);
        }

        public System.Threading.Tasks.Task HandleAsync(CultureChangedMessage message, System.Threading.CancellationToken cancellationToken)
        {
            // Rereads the resource so the caption follows the new culture, and returns a completed
            // task because the work is synchronous.
            Exit.Caption = WPResources.WPExit;
            return System.Threading.Tasks.Task.CompletedTask;
        }
    }
}
