using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using Caliburn.Micro;
using CaliburnMicroExtensions = Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
using Fenmerex.WP.Frameworks.WizardFrameworkNet6.Libraries.Messages;
using Fenmerex.WP.Resources.Properties;

namespace Fenmerex.WP.Frameworks.ApplicationFrameworkNet6.Libraries.UI.Views
{
    /// <summary>
    /// MainWindowView, the main window for the application.
    /// Code behind should be used only for visual behaviors. All other
    /// program flow should be handled with MVVM model.
    /// </summary>
    public sealed partial class MainWindowView : IHandle<CultureChangedMessage>
    {
        public MainWindowView()
        {
            InitializeComponent();

            // Only the first window built claims MainWindow, so a later instance never replaces an
            // existing main window; with no running Application this step is skipped.
            if (Application.Current != null && Application.Current.MainWindow == null)
                Application.Current.MainWindow = this;

            // Subscribing here lets the window receive CultureChangedMessage for its whole
            // lifetime, since nothing in this view unsubscribes.
            CaliburnMicroExtensions.EA.Subscribe(this);            
        }
        
        public Task HandleAsync(CultureChangedMessage message, CancellationToken cancellationToken)
        {
            // Only the exit button is relabelled on a culture change; other captions keep whatever
            // they had.
            this.Exit.Caption = WPResources.WPExit; 
            
            return Task.CompletedTask;
        }

    }
}
