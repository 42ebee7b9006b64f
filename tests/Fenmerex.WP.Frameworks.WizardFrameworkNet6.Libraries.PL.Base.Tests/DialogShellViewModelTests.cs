/*
 * Checks that deactivating an active DialogShellViewModel with close set, without OK or Cancel,
 * raises Completed with WasCancelled true.
 */
using System.Threading.Tasks;
using Caliburn.Micro;
using Fenmerex.WP.Frameworks.WizardFrameworkNet6.Libraries.PL.Base.ViewModels.Dialogs;
using NUnit.Framework;

namespace Fenmerex.WP.Frameworks.WizardFrameworkNet6.Libraries.PL.Base.Tests
{
    /// <summary>
    /// An empty DialogPageViewModel subclass, so the shell has a page to hold.
    /// </summary>
    public class NoteDialog : DialogPageViewModel { }

    [TestFixture]
    public class DialogShellViewModelTests
    {
        [Test]
        public async Task ClosingTheWindowCompletesTheResultAsCancelled()
        {
            var shell = new DialogShellViewModel(new NoteDialog());
            ResultCompletionEventArgs completed = null;
            // The handler is attached before activation, so any raise during activation or
            // deactivation is caught.
            shell.Completed += (s, e) => completed = e;
            await ((IActivate)shell).ActivateAsync();

            await ((IDeactivate)shell).DeactivateAsync(true); // the window's close button, neither OK nor Cancel

            Assert.IsNotNull(completed);
            Assert.IsTrue(completed.WasCancelled);
        }
    }
}
