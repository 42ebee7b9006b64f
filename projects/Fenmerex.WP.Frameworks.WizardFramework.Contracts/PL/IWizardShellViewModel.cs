using System.Windows.Threading;
using Caliburn.Micro;
#if NET
using Fenmerex.WP.Frameworks.WizardFrameworkNet6.Contracts.Messages;
#else
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.Messages;
#endif

#if NET
namespace Fenmerex.WP.Frameworks.WizardFrameworkNet6.Contracts.PL
#else
namespace Fenmerex.WP.Frameworks.WizardFramework.Contracts.PL
#endif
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
