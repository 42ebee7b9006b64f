/*
 * Tests for the wizard definition base classes: walking a fluent wizard forward and back, opening
 * a sub-wizard and coming back to the parent, a sub-wizard that stops hearing messages once left,
 * and a chainable wizard handing on to the one named in a published message. SetUp gives each test
 * a new Unity container holding one event aggregator and mapping IPageViewContext to TestContext,
 * and points IoC.GetInstance at it, so the pages the wizards build are TestPage subclasses. Each
 * test observes the wizards only through the (definition, page) tuples that Next, Previous and
 * WizardInvokedMessage return, comparing page types and Description strings.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Caliburn.Micro;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.Messages;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.PL.Pages.Generic;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.UI.ViewContexts;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.UI.ViewContexts.Enums;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.Messages;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.WizardDefinitions;
using NUnit.Framework;
using Unity;
using IoC = Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions.IoC;
using EA = Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions.EA;

namespace Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.Tests
{
    // Plain pages and contexts of the test's own (no WPF), built by the wizards through the container.
    public class TestContext : IPageViewContext
    {
        /// <summary>
        /// Description is set only here and is read-only outside the class; the pages copy it, and
        /// that copy is how every test tells which page it is on.
        /// </summary>
        public TestContext(string description) { Description = description; }
        public string Description { get; private set; }
    }

    public class TestPage : Screen, IPageViewModel
    {
        /// <summary>
        /// The model is ignored; only the context's Description is kept, so two pages of one type
        /// differ only by the description the wizard gave them.
        /// </summary>
        public TestPage(object model, IPageViewContext pageViewContext) { Description = pageViewContext.Description; }
        public string Description { get; private set; }
        /// <summary>
        /// HelpBookmark reuses Description instead of holding its own value.
        /// </summary>
        public string HelpBookmark { get { return Description; } }
        public bool CanCancel { get { return true; } }
        public bool CanFinish { get { return false; } }
        public bool CanNext { get { return true; } }
        public bool CanPrevious { get { return true; } }
        public bool CanHelp { get { return false; } }
        public bool CanDigiPrint { get { return false; } }
        public bool CanNavigate { get { return true; } }
        public EnumHomeButtonAction HomeButtonAction { get; set; }
        public void InitialisationAction() { }
        public void Populate() { }
        public void UpdateModel() { }
        /// <summary>
        /// Every check and hook answers true or does nothing, so no page ever holds up Next or
        /// Previous in these tests.
        /// </summary>
        public bool Validate() { return true; }
        public bool Cancel() { return true; }
        public bool OnError() { return true; }
        public bool CanWizardMoveForward() { return true; }
        public bool CanWizardMoveBackwards() { return true; }
    }

    /// <summary>
    /// Three empty subclasses give the pages distinct types, so assertions such as
    /// IsInstanceOf&lt;PageC&gt; can tell the last page from the others; each passes its arguments
    /// straight to TestPage.
    /// </summary>
    public class PageA : TestPage { public PageA(object model, IPageViewContext pageViewContext) : base(model, pageViewContext) { } }
    public class PageB : TestPage { public PageB(object model, IPageViewContext pageViewContext) : base(model, pageViewContext) { } }
    public class PageC : TestPage { public PageC(object model, IPageViewContext pageViewContext) : base(model, pageViewContext) { } }

    public class ThreePageWizard : WizardDefinitionBase, IHandle<ISubWizardDoneMessage>
    {
        /// <summary>
        /// There is no previous definition, and subscribing here lets HandleAsync receive the
        /// ISubWizardDoneMessage that a test publishes after opening a sub-wizard.
        /// </summary>
        public ThreePageWizard() : base(null) { EA.Subscribe(this); }

        protected override IList<Lazy<IPageViewModel>> InitialisePages()
        {
            // Pages are declared in walking order and EndsWithPageOfType marks the last; the
            // descriptions "first", "second" and "last" are the strings the tests assert on.
            return MakeWizard().WithModelOfType(new object())
                .AddPageOfType<PageA>().WithDescription("first")
                .AddPageOfType<PageB>().WithDescription("second")
                .EndsWithPageOfType<PageC>().WithDescription("last");
        }

        /// <summary>
        /// The parameterless overload always opens OnePageWizard.
        /// </summary>
        public void StartSubWizard() { StartSubWizard<OnePageWizard>(); }

        /// <summary>
        /// The parent passes itself and a message with a null argument; the constraint limits
        /// TWizard to wizard definitions, so any definition type can be opened as the sub-wizard.
        /// </summary>
        public void StartSubWizard<TWizard>() where TWizard : Contracts.PL.WizardDefinitions.IWizardDefinition { InvokeSubWizard<TWizard>(this, new InvokeSubWizardMessage(null)); }

        public Task HandleAsync(ISubWizardDoneMessage message, CancellationToken cancellationToken)
        {
            // On a done message the parent resumes; SubWizardDoneReturnsToParent expects this to
            // publish a second WizardInvokedMessage naming the parent and the page it was on.
            ResumeMainWizard();
            return Task.CompletedTask;
        }
    }

    public class OnePageWizard : WizardDefinitionBase
    {
        public OnePageWizard() : base(null) { }

        /// <summary>
        /// This second constructor lets a caller hand in the definition this wizard follows; the
        /// parameterless one starts with none.
        /// </summary>
        public OnePageWizard(WizardDefinitionBase previousDefinition) : base(previousDefinition) { }

        protected override IList<Lazy<IPageViewModel>> InitialisePages()
        {
            return MakeWizard().WithModelOfType(new object()).EndsWithPageOfType<PageC>().WithDescription("only");
        }
    }

    /// <summary>A sub-wizard listening from its constructor on, as WorkshopSettings' settings wizards do.</summary>
    public class ListeningSubWizard : SubWizardDefinitionBase<object>, IHandle<InvokeSubWizardMessage>
    {
        /// <summary>
        /// Heard counts every InvokeSubWizardMessage this instance receives; the test expects it to
        /// stay 0 once the sub-wizard has been left.
        /// </summary>
        public int Heard;

        /// <summary>
        /// A new object is the model, and subscribing in the constructor means the instance would
        /// hear InvokeSubWizardMessage for as long as it stays subscribed.
        /// </summary>
        public ListeningSubWizard() : base(new object()) { EA.Subscribe(this); }

        protected override IList<Lazy<IPageViewModel>> InitialisePages()
        {
            // MakeWizard is given no model here; the object passed to the base constructor is the
            // only model this class supplies.
            return MakeWizard()
                .AddPageOfType<PageA>().WithDescription("sub first")
                .EndsWithPageOfType<PageC>().WithDescription("sub last");
        }

        public Task HandleAsync(InvokeSubWizardMessage message, CancellationToken cancellationToken)
        {
            Heard++;
            return Task.CompletedTask;
        }
    }

    /// <summary>
    /// The generic argument names ChainNextWizardMessage as the message this wizard reacts to; its
    /// single page is where the chain starts.
    /// </summary>
    public class ChainingWizard : ChainableWizardDefinitionBase<ChainNextWizardMessage>
    {
        public ChainingWizard() : base(null) { }

        protected override IList<Lazy<IPageViewModel>> InitialisePages()
        {
            return MakeWizard().WithModelOfType(new object()).EndsWithPageOfType<PageA>().WithDescription("chain start");
        }
    }

    public class InvokedRecorder : IHandle<WizardInvokedMessage>
    {
        /// <summary>
        /// Each entry is message.Wizard as published: Item1 the definition now showing and Item2
        /// its page, kept in arrival order.
        /// </summary>
        public readonly List<Tuple<Contracts.PL.WizardDefinitions.IWizardDefinition, IPageViewModel>> Invoked =
            new List<Tuple<Contracts.PL.WizardDefinitions.IWizardDefinition, IPageViewModel>>();

        public Task HandleAsync(WizardInvokedMessage message, CancellationToken cancellationToken)
        {
            Invoked.Add(message.Wizard);
            return Task.CompletedTask;
        }
    }

    [TestFixture]
    public partial class WizardDefinitionTests
    {
        [SetUp]
        public void SetUp()
        {
            // A new container and a new aggregator for every test; since IoC.GetInstance is
            // replaced below, anything resolved through IoC during a test comes from this test's
            // container.
            IUnityContainer container = new UnityContainer();
            container.RegisterInstance<IEventAggregator>(new EventAggregator());
            // Mapping the context to TestContext is what lets the wizards build pages whose
            // constructors ask for an IPageViewContext.
            container.RegisterType<IPageViewContext, TestContext>();
            IoC.GetInstance = (type, key) => container.Resolve(type, key);
        }

        [Test]
        public void FluentWizardWalksForwardAndBackAndFinishes()
        {
            var wizard = new ThreePageWizard();

            // A new wizard's first Next lands on the first page; the walk then goes first, second,
            // back to first, second, and finally the last page, a PageC.
            Assert.AreEqual("first", wizard.Next().Item2.Description);
            Assert.AreEqual("second", wizard.Next().Item2.Description);
            Assert.AreEqual("first", wizard.Previous().Item2.Description);
            wizard.Next();
            var last = wizard.Next();
            Assert.IsInstanceOf<PageC>(last.Item2);
            Assert.IsTrue(wizard.OnLastStageOfWizard);
        }

        [Test]
        public void SubWizardDoneReturnsToParent()
        {
            // The recorder subscribes before the parent exists, so it sees every invocation in
            // this test.
            var recorder = new InvokedRecorder();
            EA.Subscribe(recorder);
            var parent = new ThreePageWizard();
            // The parent moves onto "first", the page it must come back to.
            parent.Next();

            parent.StartSubWizard();
            // The parent's HandleAsync resumes it, so two invocations are expected: the sub-wizard
            // first and then the parent on "first".
            EA.Publish<ISubWizardDoneMessage>(new SubWizardDoneMessage());

            Assert.AreEqual(2, recorder.Invoked.Count);
            Assert.IsInstanceOf<OnePageWizard>(recorder.Invoked[0].Item1);
            Assert.AreSame(parent, recorder.Invoked[1].Item1);
            Assert.AreEqual("first", recorder.Invoked[1].Item2.Description);
        }

        /// <summary>A sub-wizard left for its parent, with Next from its last page or Previous from its first, hears no more.</summary>
        [TestCase(true, TestName = "{m}(Next)")]
        [TestCase(false, TestName = "{m}(Previous)")]
        public void SubWizardLeftForItsParentStopsListening(bool byNext)
        {
            var recorder = new InvokedRecorder();
            EA.Subscribe(recorder);
            var parent = new ThreePageWizard();
            parent.Next();
            parent.StartSubWizard<ListeningSubWizard>();
            // StartSubWizard returns nothing, so the sub-wizard instance is taken from the first
            // invocation the recorder heard.
            var sub = (ListeningSubWizard)recorder.Invoked[0].Item1;

            // By Next: the first Next goes to the sub's last page and Next from there hands back
            // to the parent; by Previous: Previous from the sub's first page hands back at once.
            var back = byNext ? sub.Next().Item1.Next() : sub.Previous();
            // Published after the sub-wizard was left, so Heard staying 0 shows the sub no longer
            // receives this message.
            EA.Publish(new InvokeSubWizardMessage(null));

            Assert.AreSame(parent, back.Item1);
            Assert.AreEqual(0, sub.Heard);
        }

        [Test]
        public void ChainedWizardHandsOnToNext()
        {
            var wizard = new ChainingWizard();
            // Next moves onto the single "chain start" page before the chain message is published.
            wizard.Next();

            // The message names the type of the wizard to follow; the next Next is expected to
            // show that wizard on its "only" page.
            EA.Publish(new ChainNextWizardMessage(typeof(OnePageWizard)));
            var next = wizard.Next();

            Assert.IsInstanceOf<OnePageWizard>(next.Item1);
            Assert.AreEqual("only", next.Item2.Description);
        }
    }
}
