using System.Collections.Generic;
using System.Threading;
using Caliburn.Micro;
using NUnit.Framework;
#if NET
using Fenmerex.WP.Frameworks.WizardFrameworkNet6.Contracts.PL.Pages.Generic;
using Fenmerex.WP.Frameworks.WizardFrameworkNet6.Contracts.UI.ViewContexts;
using Fenmerex.WP.Frameworks.WizardFrameworkNet6.Libraries.PL.Base.ViewModels;
using Fenmerex.WP.Frameworks.WizardFrameworkNet6.Libraries.PL.Base.ViewModels.Pages.Generic;
using Fenmerex.WP.Frameworks.WizardFrameworkNet6.Libraries.PL.Base.WizardDefinitions;

namespace Fenmerex.WP.Frameworks.WizardFrameworkNet6.Libraries.PL.Base.Tests
#else
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.PL.Pages.Generic;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.UI.ViewContexts;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.ViewModels;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.ViewModels.Pages.Generic;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.WizardDefinitions;

namespace Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.Tests
#endif
{
    // Compiled into the test projects of both lines (linked into the Net6 one).

    /// <summary>A page on the framework's own PageViewModel whose Next guard the test switches, as a page does.</summary>
    public class GuardedPage : PageViewModel
    {
        public GuardedPage(object model, IPageViewContext pageViewContext)
        {
            Description = pageViewContext.Description;
            CanPrevious = true;
        }

        public void AllowNext(bool allow)
        {
            CanNext = allow;
            ParentRefresh();
        }
    }

    public class GuardedWizard : WizardDefinitionBase
    {
        public GuardedWizard() : base(null) { }

        protected override IList<System.Lazy<IPageViewModel>> InitialisePages()
        {
            return MakeWizard().WithModelOfType(new object())
                .AddPageOfType<GuardedPage>().WithDescription("one")
                .EndsWithPageOfType<GuardedPage>().WithDescription("two");
        }
    }

    // The wizard tests of each line, whose set-up (container, event aggregator, page context) this test takes.
#if NET
    public partial class WizardWalkTests
#else
    public partial class WizardDefinitionTests
#endif
    {
        /// <summary>
        /// The wizard shell, whose Previous and Next the navigation bar's buttons run, enabled by CanPrevious and
        /// CanNext. The shell holds WPF fields (Window, Visibility), so it loads on Windows only.
        /// </summary>
        [Test, Category("WindowsOnly"), Apartment(ApartmentState.STA)]
        public void NextAndPreviousMoveBetweenPagesAndTheGuardsFollowThePage()
        {
            var shell = new WizardShellViewModel(new GuardedWizard());
            ((IActivate)shell).ActivateAsync().Wait();
            var first = (GuardedPage)shell.ActiveItem;
            Assert.AreEqual("one", first.Description);
            var changed = new List<string>();
            shell.PropertyChanged += (sender, e) => changed.Add(e.PropertyName);

            first.AllowNext(false);
            Assert.IsFalse(shell.CanNext);
            Assert.That(changed, Has.Some.Matches<string>(name => name == "" || name == "CanNext"), "the button hears of it");
            first.AllowNext(true);
            Assert.IsTrue(shell.CanNext);

            shell.Next();
            Assert.AreEqual("two", ((GuardedPage)shell.ActiveItem).Description);
            Assert.IsTrue(shell.CanPrevious);

            shell.Previous();
            Assert.AreSame(first, shell.ActiveItem);
        }
    }
}
