using System.Windows.Threading;
using Caliburn.Micro;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.Messages;

namespace Fenmerex.WP.Frameworks.WizardFramework.Contracts.PL
{
    /// <summary>
    /// The wizard shell: the window that conducts the pages of the running wizard. Exceptions
    /// raised off the UI thread reach it through its dispatcher.
    /// </summary>
    public interface IWizardShellViewModel : IHandle<IDisplayExceptionToUserMessage>
    {
        /// <summary>
        /// The dispatcher of the thread that made the shell.
        /// </summary>
        Dispatcher UiThreadDispatcher { get; }
    }
}
