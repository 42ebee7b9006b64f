/*
 * Helper types and walk tests for the WizardFrameworkNet6 wizard bases: a model, a context, a
 * permissive page, a three-page wizard, a two-page sub-wizard, two chained wizards and a listener
 * that keeps the last WizardInvokedMessage. SetUp points IoC's three hooks at a new Unity
 * container that also registers itself and one event aggregator. The tests walk forward, back and
 * home, open a sub-wizard and return from it, and follow a chain and step back, comparing
 * definitions and page objects by identity and pages by Description.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Caliburn.Micro;
using Fenmerex.WP.Frameworks.WizardFrameworkNet6.Contracts.PL.Pages.Generic;
using Fenmerex.WP.Frameworks.WizardFrameworkNet6.Contracts.PL.WizardDefinitions;
using Fenmerex.WP.Frameworks.WizardFrameworkNet6.Contracts.UI.ViewContexts;
using Fenmerex.WP.Frameworks.WizardFrameworkNet6.Contracts.UI.ViewContexts.Enums;
using Fenmerex.WP.Frameworks.WizardFrameworkNet6.Libraries.Messages;
using Fenmerex.WP.Frameworks.WizardFrameworkNet6.Libraries.PL.Base.WizardDefinitions;
using NUnit.Framework;
using Unity;
using Unity.Injection;
using EA = Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions.EA;
using IoC = Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions.IoC;

namespace Fenmerex.WP.Frameworks.WizardFrameworkNet6.Libraries.PL.Base.Tests
{
    /// <summary>
    /// Empty; its type is what the TestPage and SubWizard constructors ask for.
    /// </summary>
    public class TestModel { }

    public class TestContext : IPageViewContext
    {
        public TestContext(string description) { Description = description; }
        public string Description { get; }
    }

    /// <summary>A plain page: everything allowed, the description taken from its context.</summary>
    public class TestPage : Screen, IPageViewModel
    {
        /// <summary>
        /// The model is ignored and the description is copied once; the tests identify pages by
        /// this string.
        /// </summary>
        public TestPage(TestModel model, IPageViewContext pageViewContext) { Description = pageViewContext.Description; }
        public string Description { get; }
        public string HelpBookmark => "";
        public bool CanCancel => true;
        /// <summary>
        /// Every Can check answers true except help and printing, so no page blocks Next, Previous
        /// or Finish.
        /// </summary>
        public bool CanFinish => true;
        public bool CanNext => true;
        public bool CanPrevious => true;
        public bool CanHelp => false;
        public bool CanDigiPrint => false;
        public bool CanNavigate => true;
        /// <summary>
        /// The only settable state on a page; tests set it to steer what Home does from that page.
        /// </summary>
        public EnumHomeButtonAction HomeButtonAction { get; set; }
        public void InitialisationAction() { }
        public void Populate() { }
        public void UpdateModel() { }
        public bool Validate() => true;
        public bool Cancel() => true;
        public bool OnError() => true;
        public bool CanWizardMoveForward() => true;
        public bool CanWizardMoveBackwards() => true;
    }

    public class WalkWizard : WizardDefinitionBase
    {
        public WalkWizard() : base(null) { }
        /// <summary>
        /// All three pages are TestPage, so only their descriptions "one", "two" and "three" tell
        /// them apart.
        /// </summary>
        protected override IList<Lazy<IPageViewModel>> InitialisePages() =>
            MakeWizard().WithModelOfType(new TestModel())
                .AddPageOfType<TestPage>().WithDescription("one")
                .AddPageOfType<TestPage>().WithDescription("two")
                .EndsWithPageOfType<TestPage>().WithDescription("three");
        /// <summary>
        /// Opens SubWizard with this wizard as parent and a message with a null argument.
        /// </summary>
        public void OpenSubWizard() => InvokeSubWizard<SubWizard>(this, new InvokeSubWizardMessage(null));
    }

    public class SubWizard : SubWizardDefinitionBase<TestModel>
    {
        /// <summary>
        /// The only constructor takes a TestModel, so whatever builds a SubWizard must supply one.
        /// </summary>
        public SubWizard(TestModel model) : base(model) { }
        /// <summary>
        /// No WithModelOfType here; the model passed to the constructor is the one the base keeps.
        /// </summary>
        protected override IList<Lazy<IPageViewModel>> InitialisePages() =>
            MakeWizard()
                .AddPageOfType<TestPage>().WithDescription("sub one")
                .EndsWithPageOfType<TestPage>().WithDescription("sub two");
    }

    public class FirstOfChain : ChainableWizardDefinitionBase<ChainNextWizardMessage>
    {
        public FirstOfChain() : base(null) { }
        protected override IList<Lazy<IPageViewModel>> InitialisePages() =>
            MakeWizard().WithModelOfType(new TestModel()).EndsWithPageOfType<TestPage>().WithDescription("first");
    }

    public class SecondOfChain : WizardDefinitionBase
    {
        /// <summary>
        /// The only constructor takes the wizard it follows; the chain test expects Previous from
        /// its page to return to that wizard.
        /// </summary>
        public SecondOfChain(WizardDefinitionBase previousDefinition) : base(previousDefinition) { }
        protected override IList<Lazy<IPageViewModel>> InitialisePages() =>
            MakeWizard().WithModelOfType(new TestModel()).EndsWithPageOfType<TestPage>().WithDescription("second");
    }

    public class InvokedListener : IHandle<WizardInvokedMessage>
    {
        /// <summary>
        /// Overwritten on every message, so it holds only the most recent (definition, page) pair.
        /// </summary>
        public Tuple<IWizardDefinition, IPageViewModel> Wizard;
        public Task HandleAsync(WizardInvokedMessage message, CancellationToken cancellationToken) { Wizard = message.Wizard; return Task.CompletedTask; }
    }

    [TestFixture]
    public partial class WizardWalkTests
    {
        [SetUp]
        public void SetUp()
        {
            IUnityContainer unity = new UnityContainer();
            // The container registers itself, so a request for IUnityContainer resolves to this
            // same container.
            unity.RegisterInstance(unity);
            unity.RegisterInstance<IEventAggregator>(new EventAggregator());
            // As part 159's plug-in maps the page view context: the description comes in as the string argument.
            unity.RegisterType<IPageViewContext, TestContext>(new InjectionConstructor(typeof(string)));
            IoC.GetInstance = (type, key) => unity.Resolve(type, key);
            IoC.GetAllInstances = type => unity.ResolveAll(type);
            // IoC.BuildUp injects into an existing instance through the same container, using its
            // runtime type.
            IoC.BuildUp = instance => unity.BuildUp(instance.GetType(), instance);
        }

        [Test]
        public void WalksForwardBackAndFinishesToAFreshFirstPage()
        {
            var wizard = new WalkWizard();
            // First gives the first page without moving; here it is "one".
            var first = wizard.First;
            Assert.AreEqual("one", first.Description);
            Assert.AreEqual("two", wizard.Next().Item2.Description);
            Assert.AreEqual("three", wizard.Next().Item2.Description);
            // Next on the last page returns the last page again, which the message of this
            // assertion states.
            Assert.AreEqual("three", wizard.Next().Item2.Description, "Next stays on the last page");
            Assert.AreEqual("two", wizard.Previous().Item2.Description);
            wizard.Next();
            // The cast calls the interface's Home taking only the finish flag; Home(true) from
            // "three" must return this wizard on a new "one" page.
            var home = ((IWizardDefinition)wizard).Home(true);
            Assert.AreSame(wizard, home.Item1);
            Assert.AreEqual("one", home.Item2.Description);
            Assert.AreNotSame(first, home.Item2, "finishing rebuilds the pages");
        }

        [Test]
        public void SubWizardReturnsToTheParentPageItWasOpenedFrom()
        {
            var listener = new InvokedListener();
            EA.Subscribe(listener);
            var parent = new WalkWizard();
            // First is read before Next so that the following Next lands on "two", the page kept
            // as parentPage.
            _ = parent.First;
            var parentPage = parent.Next().Item2;
            parent.OpenSubWizard();
            // OpenSubWizard returns nothing, so the sub-wizard is taken from the listener; it is
            // expected to start on "sub one".
            var sub = listener.Wizard.Item1;
            Assert.IsInstanceOf<SubWizard>(sub);
            Assert.AreEqual("sub one", listener.Wizard.Item2.Description);
            Assert.AreEqual("sub two", sub.Next().Item2.Description);
            // Next from "sub two", the sub's last page, must hand back the parent and the exact
            // page object it left.
            var back = sub.Next();
            Assert.AreSame(parent, back.Item1);
            Assert.AreSame(parentPage, back.Item2);
        }

        [Test]
        public void ChainedWizardFollowsOnNextAndGoesBackToItsPredecessor()
        {
            var first = new FirstOfChain();
            Assert.AreEqual("first", first.First.Description);
            EA.Publish(new ChainNextWizardMessage(typeof(SecondOfChain)));
            var next = first.Next();
            Assert.IsInstanceOf<SecondOfChain>(next.Item1);
            Assert.AreEqual("second", next.Item2.Description);
            // Previous from SecondOfChain's only page must return the first wizard on its "first"
            // page.
            var back = next.Item1.Previous();
            Assert.AreSame(first, back.Item1);
            Assert.AreEqual("first", back.Item2.Description);
        }
    }
}
