/*
 * Shell window that subscribes itself to the shared Caliburn.Micro event aggregator as a
 * CultureChangedMessage handler when constructed and unsubscribes in its Closing handler, so the
 * aggregator stops delivering messages to it once it closes. Received culture-change messages
 * complete at once with no further work.
 */
using System.ComponentModel;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using Caliburn.Micro;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.Messages;
using Fenmerex.WP.Resources.Properties;
using Fenmerex.WP.Themes;

namespace Fenmerex.WP.Frameworks.WizardFramework.Libraries.UI.Base.Views
{
    /// <summary>
    /// WizardShellView
    /// </summary>
    public sealed partial class WizardShellView : WindowBase, IHandle<CultureChangedMessage>
    {
        private string myWizardPageBusyIndicatorContentDefault = string.Format("{0}...", WPResources.PleaseWait.Trim());

        public WizardShellView()
        {
            InitializeComponent();
            Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions.EA.Subscribe(this);
        }

        /// <summary>
        /// Moving focus onto the clicked button makes the previously focused control lose focus, so
        /// a text box bound with the default LostFocus trigger pushes its value before the button's
        /// command runs.
        /// </summary>
        private void NextClick(object sender, RoutedEventArgs e)
        {
            ((Button)sender).Focus();
        }

        private void WindowClosing(object sender, CancelEventArgs e)
        {
            Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions.EA.Unsubscribe(this);
        }

        public Task HandleAsync(CultureChangedMessage message, CancellationToken cancellationToken)
        {
            return Task.CompletedTask;
        }
    }
}
