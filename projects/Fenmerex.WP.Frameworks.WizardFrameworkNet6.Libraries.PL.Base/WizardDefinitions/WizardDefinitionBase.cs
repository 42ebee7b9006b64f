/*
 * Defines a base for wizards built from an ordered list of lazily created page view models, with a
 * cursor (CurrentPageIndex) that First, Last, Next, Previous and GotoPage move and Current reads,
 * each returning the owning definition paired with the page to show. A wizard may link to a
 * previous definition, so stepping back from its first page lands on that definition's last page,
 * and HomeCore either handles a home action itself or forwards it up this chain to the root.
 * Static helpers start sub-wizards (pushing the caller on WizardStack) or chained wizards, obtain
 * them from IoC.GetWizard and pass a WizardInvokedMessage with the new wizard's first page to
 * EA.Publish; ResumeMainWizard pops the stack. Subclasses supply pages through the constructor or
 * by overriding InitialisePages, usually with the nested fluent builder from MakeWizard, whose
 * chain ends by returning the built list.
 */
using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Frameworks.WizardFrameworkNet6.Contracts.Messages;
using Fenmerex.WP.Frameworks.WizardFrameworkNet6.Contracts.PL;
using Fenmerex.WP.Frameworks.WizardFrameworkNet6.Contracts.PL.Dialogs;
using Fenmerex.WP.Frameworks.WizardFrameworkNet6.Contracts.PL.Pages.Generic;
using Fenmerex.WP.Frameworks.WizardFrameworkNet6.Contracts.PL.WizardDefinitions;
using Fenmerex.WP.Frameworks.WizardFrameworkNet6.Contracts.UI.ViewContexts;
using Fenmerex.WP.Frameworks.WizardFrameworkNet6.Contracts.UI.ViewContexts.Enums;
using Fenmerex.WP.Frameworks.WizardFrameworkNet6.Libraries.Messages;
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace Fenmerex.WP.Frameworks.WizardFrameworkNet6.Libraries.PL.Base.WizardDefinitions
{
    /// <summary>
    /// Keeps a page list and an index into it; every navigation method returns a Tuple of the
    /// definition that owns the page and the page view model, so a caller can switch to another
    /// definition (a parent, or this one restarted) in the same step.
    /// </summary>
    public class WizardDefinitionBase : IWizardDefinition, IDisposable
    {
        /// <summary>
        /// Backing list for Pages; stays null until first read or set, and HomeCore's DoDefault
        /// branch sets it back to null so the next read rebuilds it.
        /// </summary>
        IList<Lazy<IPageViewModel>> pages;
        /// <summary>
        /// Link to the wizard this one came from; null marks the root of a chain. HomeCore casts it
        /// to WizardDefinitionBase when forwarding, so it must hold an instance of this class for
        /// home actions to work.
        /// </summary>
        IWizardDefinition previousDefinition;
        /// <summary>
        /// Names passed before their values in IoC.Get calls; Model and PageViewContext appear in
        /// almost every page factory below.
        /// </summary>
        const string Model = "model";
        const string PageViewContext = "pageViewContext";
        const string Description = "description";
        const string Options = "options";
        const string CanCancel = "canCancel";
        const string CanNext = "canNext";
        const string CanPrevious = "canPrevious";
        const string CanFinish = "canFinish";
        const string PageVm = "pageVm";

        /// <summary>
        /// Starts with CurrentPageIndex at -1, so no page is current and HomeButtonAction or
        /// Current would index out of range until First, Last, Next or GotoPage has moved the
        /// cursor.
        /// </summary>
        protected WizardDefinitionBase(WizardDefinitionBase previousDefinition)
        {
            this.previousDefinition = previousDefinition;
            CurrentPageIndex = -1;
            HelpFileSection = EnumHelpFileSection.NoHelpYet;
        }

        /// <summary>
        /// A wizard with no previous definition (the form DSRCConfigStationWizardDefinition calls).
        /// </summary>
        protected WizardDefinitionBase()
            : this((WizardDefinitionBase)null)
        {
        }

        /// <summary>
        /// Takes a prebuilt page list, so InitialisePages is not reached unless the list is later
        /// cleared.
        /// </summary>
        protected WizardDefinitionBase(WizardDefinitionBase previousDefinition, IList<Lazy<IPageViewModel>> pages)
            : this(previousDefinition)
        {
            this.pages = pages;
        }

        /// <summary>
        /// Exposes the parent link to subclasses; the setter allows re-parenting after
        /// construction.
        /// </summary>
        protected IWizardDefinition PreviousDefinition
        {
            get { return previousDefinition; }
            set { previousDefinition = value; }
        }

        /// <summary>
        /// Empties the WizardStack that InvokeSubWizard pushes onto and ResumeMainWizard pops from.
        /// </summary>
        protected void ClearWizardStack()
        {
            WizardStack.Clear();
        }

        /// <summary>
        /// Builds the list on first read through InitialisePages and caches it in the field.
        /// </summary>
        protected IList<Lazy<IPageViewModel>> Pages
        {
            get
            {
                if (pages == null)
                    return pages = InitialisePages();
                
                return pages;
            }
            set
            {
                pages = value;
            }
        }
        
        /// <summary>
        /// Zero-based cursor into Pages; -1 means no page has been shown yet.
        /// </summary>
        protected int CurrentPageIndex { get; set; }

        /// <summary>
        /// Moves only to an index strictly between 0 and Pages.Count; any other index, 0 included,
        /// goes to the last page instead. With 5 pages, GotoPage(2) returns page 2, while
        /// GotoPage(7) or GotoPage(0) sets the index to 4 through Last.
        /// </summary>
        protected internal Tuple<IWizardDefinition, IPageViewModel> GotoPage(int pageIndex)
        {
            if (pageIndex > 0 && pageIndex < Pages.Count)
            {
                CurrentPageIndex = pageIndex;
                return Current();
            }
            else
            {
                return new Tuple<IWizardDefinition, IPageViewModel>(this, Last);
            }
        }

        public EnumHelpFileSection HelpFileSection
        {
            get;
            set;
        }

        /// <summary>
        /// True only at index 0; false before any page has been shown (index -1).
        /// </summary>
        public bool OnFirstStageOfWizard
        {
            get
            {
                return CurrentPageIndex == 0;
            }
        }

        /// <summary>
        /// Compares with Pages.Count - 1, so reading it may build the page list.
        /// </summary>
        public bool OnLastStageOfWizard
        {
            get
            {
                return CurrentPageIndex == Pages.Count - 1;
            }
        }

        /// <summary>
        /// True whenever a previous definition is linked, which is what makes HomeCore forward
        /// FromHomeOnWizard and AllTheWayToMainMenu upward.
        /// </summary>
        public bool HasParentWizard
        {
            get
            {
                return previousDefinition != null;
            }
        }

        /// <summary>
        /// Reading this creates the current page's view model if its Lazy has not run yet, and
        /// needs a valid CurrentPageIndex; Home reads it for every call where the flag is false.
        /// </summary>
        public EnumHomeButtonAction HomeButtonAction
        {
            get
            {
                return Pages[CurrentPageIndex].Value.HomeButtonAction;
            }
        }

        /// <summary>
        /// Not side-effect free: reading First resets the cursor to 0, so Previous's fallback and
        /// HomeCore's final return both restart the wizard.
        /// </summary>
        public virtual IPageViewModel First
        {
            get
            {
                CurrentPageIndex = 0;
                return Pages[CurrentPageIndex].Value;
            }
        }
                
        /// <summary>
        /// Moves the cursor to the last page as it reads it; with 4 pages the index becomes 3. An
        /// empty list gives index -1 and the indexer throws.
        /// </summary>
        public virtual IPageViewModel Last
        {
            get
            { 
                return Pages[CurrentPageIndex = Pages.Count - 1].Value;
            }
        }

        /// <summary>
        /// Called by the Pages getter when no list is set; the base throws NotImplementedException,
        /// so a subclass that passes no pages to the constructor must override this, typically
        /// returning the result of a MakeWizard chain.
        /// </summary>
        protected virtual IList<Lazy<IPageViewModel>> InitialisePages()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Advances only while another page exists; on the last page the index stays put and Next
        /// returns the same page again. With 3 pages at index 2, 2 + 1 &lt; 3 is false, so page 2
        /// comes back.
        /// </summary>
        public virtual Tuple<IWizardDefinition, IPageViewModel> Next()
        {
            if (CurrentPageIndex + 1 < Pages.Count)
                CurrentPageIndex += 1;
            return Current();
        }

        /// <summary>
        /// Steps back within this wizard while the index is above 0. At index 0 it hands control to
        /// the parent, pairing it with parent.Last, which also moves the parent's cursor to its
        /// last page; a root wizard returns null instead.
        /// </summary>
        protected virtual Tuple<IWizardDefinition, IPageViewModel> PreviousCore()
        {           
            if (CurrentPageIndex - 1 > -1)
            {
                CurrentPageIndex -= 1;
                return Current();
            }
            else
            {
                return previousDefinition != null ? new Tuple<IWizardDefinition, IPageViewModel>(previousDefinition, previousDefinition.Last) : null;
            }
        }
                       
        /// <summary>
        /// Turns PreviousCore's null (a root wizard on its first page) into this wizard's first
        /// page, so callers always get a tuple.
        /// </summary>
        public virtual Tuple<IWizardDefinition, IPageViewModel> Previous()
        {
            return PreviousCore() ?? new Tuple<IWizardDefinition, IPageViewModel>(this, First);
        }

        /// <summary>
        /// Pairs this definition with the page at the cursor, creating the page view model on first
        /// access; CurrentPageIndex must be in range.
        /// </summary>
        public virtual Tuple<IWizardDefinition, IPageViewModel> Current()
        {
            return new Tuple<IWizardDefinition, IPageViewModel>(this, Pages[CurrentPageIndex].Value);
        }

        /// <summary>
        /// Runs at the start of every HomeCore call, so it runs on each wizard an action is
        /// forwarded through, and twice on a wizard that redirects itself to DoDefault.
        /// </summary>
        public virtual void DoHomeActionCleanup()
        {
            Trace.WriteLine(GetType().Name + ".DoHomeActionCleanup() entered.");

            // If any children or other accounted for events need to be unsubscribed from, should be done here.
        }

        /// <summary>
        /// Maps a home action to the definition and page to show next, or null when there is no
        /// page to go to. originator is true only for the wizard where the action started;
        /// forwarded calls pass false and name the forwarding wizard as homeChainPredessor. Every
        /// branch that breaks, and any action value without a case, ends at this wizard's First,
        /// restarting it at page 0.
        /// </summary>
        protected virtual Tuple<IWizardDefinition, IPageViewModel> HomeCore(EnumHomeButtonAction action, bool originator, IWizardDefinition homeChainPredessor = null, EnumWizardHomeChainAction enumWizardHomeChnAct = EnumWizardHomeChainAction.NoAction)
        {
            Trace.WriteLine(GetType()?.ToString() + ".HomeCore() entered.");

            // Cleanup runs before the switch, so it happens even when a branch then returns null.
            DoHomeActionCleanup();

            switch (action)
            {
                case EnumHomeButtonAction.DoDefault:

                    // At the root or at the starting wizard, DoDefault restarts: on page 0 (or
                    // before any page) it returns null, otherwise it disposes this definition and
                    // clears the list so the First read at the end rebuilds every page through
                    // InitialisePages. At index 2, for example, the pages are rebuilt and index 0
                    // is shown.
                    if (previousDefinition == null || originator)
                    {
                        if (CurrentPageIndex < 1)
                            return null;

                        // Dispose(true) only sets the disposing flag on its first call, so later
                        // restarts call it without further effect.
                        Dispose();
                        pages = null;
                    }

                    break;

                // Same index test as DoDefault but without disposing or rebuilding; from index 1
                // or higher it returns the existing first page.
                case EnumHomeButtonAction.ThreeBackArrowsGoToMainMenu:
                    if (previousDefinition == null || originator)
                    {
                        if (CurrentPageIndex < 1)
                            return null;
                    }

                    break;

                case EnumHomeButtonAction.FromHomeOnWizard:

                    // A sub-wizard never answers this itself. The request goes to the parent,
                    // passing itself as homeChainPredessor, so the parent disposes it when the
                    // chain action is CloseAllSubWizards.
                    if (previousDefinition != null)
                    {
                        // If this is a home from some subWizard and the whole chain is to be closed,
                        // the subWizard that started this home is disposed of.
                        if (homeChainPredessor != null && enumWizardHomeChnAct == EnumWizardHomeChainAction.CloseAllSubWizards)
                        {
                            // Reached only in a wizard that still has a parent; it disposes the
                            // child that forwarded to it before passing the request further up.
                            homeChainPredessor.Dispose(true);
                        }

                        // Forwards with originator false, so the parent does not take the restart
                        // path below; the cast requires the parent to be a WizardDefinitionBase.
                        return ((WizardDefinitionBase)previousDefinition).HomeCore(action, false, this, enumWizardHomeChnAct);
                    }

                    if (originator)
                    {
                        // Only a root where the action began gets here; it turns the request into
                        // a DoDefault restart of itself.
                        return HomeCore(EnumHomeButtonAction.DoDefault, true, this, enumWizardHomeChnAct);
                    }

                    // A root reached by forwarding shows its last page: for root -> child ->
                    // grandchild started at the grandchild, each level forwards with originator
                    // false and the root returns itself with its last page, not its first.
                    return new Tuple<IWizardDefinition, IPageViewModel>(this, Last);

                // go all the way to the start when dealing with subWizard
                case EnumHomeButtonAction.AllTheWayToMainMenu:

                    if (previousDefinition == null)
                    {
                        // The root handles it as a DoDefault restart with originator true, so it
                        // returns null on page 0 and otherwise rebuilds its pages.
                        return HomeCore(EnumHomeButtonAction.DoDefault, true, this, enumWizardHomeChnAct);
                    }

                    // Here the forwarding wizard passes itself as homeChainPredessor, as
                    // FromHomeOnWizard does.
                    return ((WizardDefinitionBase)previousDefinition).HomeCore(action, false, this, enumWizardHomeChnAct);
                    
                case EnumHomeButtonAction.DoPrevious:

                    // Ignores the chain and steps back, crossing to the parent's last page from
                    // index 0.
                    return Previous();

                case EnumHomeButtonAction.CloseApplication:

                    // Only a root on its first page returns null; everywhere else the wizard
                    // restarts at its first page.
                    if (previousDefinition == null && CurrentPageIndex == 0)
                    {
                        Debug.WriteLine("Close Application");
                        return null;
                    }

                    break;

                case EnumHomeButtonAction.CloseWindow:

                    // Any root returns null whatever its index; a sub-wizard restarts at its first
                    // page instead.
                    if (previousDefinition == null)
                    {
                        Debug.WriteLine("Close Application");
                        return null;
                    }
                    
                    break;
            }

            // Shared exit for the branches that break and for action values with no case.
            return new Tuple<IWizardDefinition, IPageViewModel>(this, First);
        }

        /// <summary>
        /// Entry point for the home button. When the flag is set the action is FromHomeOnWizard
        /// regardless of the page; otherwise it is the current page's own HomeButtonAction, which
        /// needs a current page. HomeCore is called with originator true and no predecessor.
        /// </summary>
        public virtual Tuple<IWizardDefinition, IPageViewModel> Home(bool homeButtonActionIsLastPageOfPreviousWizard, EnumWizardHomeChainAction enumWizardHomeChnAct)
        {
            // If we are Home, we should stop eventing/messaging.
            EA.Unsubscribe(this);
            return HomeCore(homeButtonActionIsLastPageOfPreviousWizard ? EnumHomeButtonAction.FromHomeOnWizard : HomeButtonAction, true, null, enumWizardHomeChnAct);
        }

        /// <summary>
        /// Starts the fluent chain used in InitialisePages overrides: choose a model, add pages,
        /// then an End or Ends method returns the finished list.
        /// </summary>
        protected static IWizardBuilder MakeWizard()
        {
            return new WizardBuilder();
        }

        /// <summary>
        /// Pushes the calling definition on WizardStack before obtaining the sub-wizard, so
        /// ResumeMainWizard can later pop back to it; the push happens whether or not a wizard is
        /// returned. With no model, the wizard type is requested without parameters; otherwise
        /// msg.Model goes under the name model. Reading First on the new wizard sets its index to 0
        /// before the message reaches EA.Publish, and a null result sends nothing.
        /// </summary>
        protected static void InvokeSubWizard(IWizardDefinition push, IInvokeSubWizardMessage msg, Type wizardType)
        {
            WizardStack.Push(push);

            // If were dealing with a sub wizard without a model
            if (msg.Model == null)
            {
                var wd = (IWizardDefinition)IoC.GetWizard(wizardType);

                if (wd != null)
                    EA.Publish(new WizardInvokedMessage(Tuple.Create(wd, wd.First)));

                return;
            }

            var wds = (IWizardDefinition)IoC.GetWizard(wizardType, Model, msg.Model);

            if (wds != null)
                EA.Publish(new WizardInvokedMessage(Tuple.Create(wds, wds.First)));
        }

        /// <summary>
        /// Generic form that passes typeof(TWizardDefinition) to the overload above.
        /// </summary>
        protected static void InvokeSubWizard<TWizardDefinition>(IWizardDefinition push, IInvokeSubWizardMessage msg) where TWizardDefinition : IWizardDefinition
        {
            InvokeSubWizard(push, msg, typeof(TWizardDefinition));
        }

        /// <summary>
        /// Unlike InvokeSubWizard, nothing is pushed on WizardStack; the caller is passed under the
        /// name previousDefinition, the parameter name of this class's constructors, so the link
        /// back runs through the new wizard's previous definition rather than the stack.
        /// </summary>
        protected static void InvokeChainedWizard<TWizardDefinition>(WizardDefinitionBase previousDefinition) where TWizardDefinition : IWizardDefinition
        {
            var wd = (IWizardDefinition)IoC.GetWizard(typeof(TWizardDefinition), "previousDefinition", previousDefinition);

            if (wd != null)
                EA.Publish(new WizardInvokedMessage(Tuple.Create(wd, wd.First)));
        }

        /// <summary>
        /// Same as the overload above, adding msg.ChainedModel under the name chainedModel.
        /// </summary>
        protected static void InvokeChainedWizard<TWizardDefinition>(WizardDefinitionBase previousDefinition, IInvokeChainedWizardWithModelMessage msg) where TWizardDefinition : IWizardDefinition
        {
            var wd = (IWizardDefinition)IoC.GetWizard(typeof(TWizardDefinition), "previousDefinition", previousDefinition, "chainedModel", msg.ChainedModel);

            if (wd != null)
                EA.Publish(new WizardInvokedMessage(Tuple.Create(wd, wd.First)));
        }

        /// <summary>
        /// Writes each stack entry's type to the trace, then passes whatever WizardStack.Pop
        /// returns in a WizardInvokedMessage to EA.Publish. The trace calls Current() on each
        /// entry, so every stacked wizard needs a valid page index.
        /// </summary>
        protected static void ResumeMainWizard()
        {
            Trace.WriteLine("WizardDefinitionBase.ResumeMainWizard -> WizardStack detail =");

            int x = 0;
            foreach (var def in WizardStack.WStack)
            {
                Trace.WriteLine("Wizard #" + x++ + " is " + def.Current().Item1.GetType().Name);
            }

            EA.Publish(new WizardInvokedMessage(WizardStack.Pop()));
        }

        #region IDisposable

        /// <summary>
        /// Usual dispose pattern: disposes managed state, then stops the finaliser from running for
        /// this instance.
        /// </summary>
        public virtual void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Set on the first Dispose(bool) call and never reset, so every later call, whether from
        /// HomeCore, a parent in a home chain or the finaliser, does nothing.
        /// </summary>
        protected bool disposing = false;

        /// <summary>
        /// Runs only if Dispose() was never called, since Dispose() suppresses finalisation; passes
        /// false so managed objects are left alone.
        /// </summary>
        ~WizardDefinitionBase()
        {
            Trace.WriteLine(GetType().Name + " Finaliser calling Dispose(false)");
            Dispose(false);
        }

        /// <summary>
        /// Public so a parent wizard can dispose a child in HomeCore; overrides that add cleanup
        /// should keep the disposing check so the work runs once.
        /// </summary>
        public virtual void Dispose(bool disposeManagedObjects)
        {
            if (!disposing)
            {
                disposing = true;

                if (disposeManagedObjects)
                {
                }
            }
        }

        #endregion

        #region Wizard Building

        #region Wizard Nested Builder Interfaces

        /// <summary>
        /// Entry stage of the fluent builder: fixes the model type and how it is obtained before
        /// any page is added.
        /// </summary>
        protected internal interface IWizardBuilder
        {
            IWizardPagesBuilder WithModelOfType<TModel>(TModel model);
            IWizardPagesBuilder WithModelOfType<TModel>();
            IWizardPagesBuilder WithModelOfType<TModel>(Lazy<TModel> model);
            /// <summary>
            /// Leads to Set(name).ToValue(value), which obtains the model with one named parameter.
            /// </summary>
            IConstructorParameter WithInitialisedModelOfType<TModel>();
        }

        protected internal interface IConstructorParameter
        {
            IConstructorValue Set(string name);
        }

        protected internal interface IConstructorValue
        {
            IWizardPagesBuilder ToValue(object value);
        }

        /// <summary>
        /// Each stage interface limits which calls may come next, so a chain runs in a fixed order
        /// and returns IWizardPagesBuilder once a page is complete.
        /// </summary>
        protected internal interface IBrowserPageBuilder
        {
            IBrowserPageBuilder WithDescription(string description);
            IWizardPagesBuilder AndBrowserTitle(string title);
        }

        protected internal interface IDownloadProgressPageBuilder
        {
            IDownloadProgressPageBuilder WithDowloadText(string text, bool showArrows = false);
            IDownloadProgressPageBuilder WithSearchText(string text);
            IDownloadProgressPageBuilder WithSaveText(string text);
            IWizardPagesBuilder End();
        }

        protected internal interface IFinishEmbeddedPageBuilder
        {
            IWizardPagesBuilder WithDialogViewContextOfType<TDialogViewContext>() where TDialogViewContext : IEmbeddedPageViewContext;
            IWizardPagesBuilder WithContextDetailsOf(string description, bool canCancel = false, bool canPrevious = false, bool canNext = false, bool canFinish = false);
        }
       
        /// <summary>
        /// Finishing stage: every method adds the last page and returns the whole page list rather
        /// than a builder, ending the chain.
        /// </summary>
        protected internal interface IFinishPageBuilder
        {
            IList<Lazy<IPageViewModel>> WithDescription(string description);
            IList<Lazy<IPageViewModel>> WithPageViewContextOfType<TPageViewContext>() where TPageViewContext : IPageViewContext;
            IList<Lazy<IPageViewModel>> WithPageViewContextOfType<TPageViewContext>(string description) where TPageViewContext : IPageViewContext;
            IList<Lazy<IPageViewModel>> WithDialogViewContextOfType<TDialogViewContext>() where TDialogViewContext : IEmbeddedPageViewContext;
            IList<Lazy<IPageViewModel>> WithContextDetailsOf(string description, bool canCancel = false, bool canPrevious = false, bool canNext = false, bool canFinish = false);
        }

        protected internal interface IOptionsForOptionsPageBuilder
        {
            IWizardPagesBuilder AndOptions(params string[] options);
        }

        protected internal interface IOptionsPageBuilder
        {
            IOptionsForOptionsPageBuilder WithDescription(string description);
        }

        protected internal interface IPageBuilder
        {
            IWizardPagesBuilder WithDescription(string description);
            IWizardPagesBuilder WithDescription(string description, EnumHomeButtonAction homeButtonAction);
            IWizardPagesBuilder WithPageViewContextOfType<TPageViewContext>() where TPageViewContext : IPageViewContext;
            IWizardPagesBuilder WithPageViewContextOfType<TPageViewContext>(string description, params string[] options) where TPageViewContext : IPageViewContext;
            IWizardPagesBuilder WithContextDetailsOf(string description, bool canCancel = false, bool canPrevious = false, bool canNext = false, bool canFinish = false);
        }

        /// <summary>
        /// Main stage, returned once the model is chosen and after each page is added; Add methods
        /// continue the chain, while End/Ends methods lead to a finished list.
        /// </summary>
        protected internal interface IWizardPagesBuilder
        {
            // Proof of concept chain - starting - ability to have all pages with out of the box items, or defaults

            IPageBuilder AddPageOfType<TPageViewModel>() where TPageViewModel : IPageViewModel;

            /// <summary>
            /// Adds the Page VM of type TPageViewModel, and uses its default Page VC for it. No description is included.
            /// </summary>
            /// <typeparam name="TPageViewModel">The page view model type.</typeparam>            
            IWizardPagesBuilder AddPageWithDefaultContext<TPageViewModel>() where TPageViewModel : IPageViewModel;

            IBrowserPageBuilder AddBrowserPageOfType<TPageViewModel>() where TPageViewModel : IPageViewModel, IHandlesABrowserDialog;
            IOptionsPageBuilder AddSimpleOptionsPage();
            IDownloadProgressPageBuilder AddDownloadProgressPageWithDescription(string description);
            IFinishEmbeddedPageBuilder AddEmbeddedDialogPageThatDisplaysADialogOfType<TPageViewModel>() where TPageViewModel : IPageViewModel;
            IWizardPagesBuilder AddDialogLauncherPageThatDisplaysADialogOfType<TDialogViewModel>() where TDialogViewModel : IDialogPageViewModel;

            // Proof of concept chain - ending - ability to complete wizard with out of the box items, or defaults

            IFinishPageBuilder EndsWithPageOfType<TPageViewModel>() where TPageViewModel : IPageViewModel;
            IList<Lazy<IPageViewModel>> EndWithDialogLauncherPageThatDisplaysADialogOfType<TDialogViewModel>() where TDialogViewModel : IDialogPageViewModel;
            IFinishPageBuilder EndWithEmbeddedDialogPageWithDialogOfType<TPageViewModel>() where TPageViewModel : IPageViewModel;
            IList<Lazy<IPageViewModel>> EndsWithFinishPageWithDescription(string description, bool previousButtonDisabled = false);
        }

        #endregion

        #region Wizard Nested Builder Class Implementations

        /// <summary>
        /// Set records the parameter name, then ToValue wraps IoC.Get of TModel with that one
        /// name/value pair in a Lazy, so the model is built only when the first page needs it.
        /// </summary>
        sealed class ModelBuilder<TModel> : IConstructorParameter, IConstructorValue
        {
            string paramName;

            public IConstructorValue Set(string name)
            {
                paramName = name;
                return this;
            }

            public IWizardPagesBuilder ToValue(object value)
            {
                // The lambda reads paramName when the Lazy runs, not when ToValue is called.
                return new WizardPagesBuilder<TModel>(new Lazy<TModel>(() => IoC.Get<TModel>(paramName, value)));
            }
        }

        /// <summary>
        /// Each overload creates a fresh WizardPagesBuilder; an existing instance, a given Lazy or
        /// a parameterless IoC.Get of TModel becomes the shared model.
        /// </summary>
        sealed class WizardBuilder : IWizardBuilder
        {
            public IWizardPagesBuilder WithModelOfType<TModel>(TModel model)
            {
                return new WizardPagesBuilder<TModel>(model);
            }

            public IWizardPagesBuilder WithModelOfType<TModel>()
            {
                return new WizardPagesBuilder<TModel>();
            }

            public IWizardPagesBuilder WithModelOfType<TModel>(Lazy<TModel> model)
            {
                return new WizardPagesBuilder<TModel>(model);
            }

            public IConstructorParameter WithInitialisedModelOfType<TModel>()
            {
                return new ModelBuilder<TModel>();
            }
        }

        /// <summary>
        /// Two-step stage: the description is stored first, and AndOptions adds an
        /// IPageSimpleRadioArrayViewModel page whose option view context receives both the
        /// description and the option strings.
        /// </summary>
        sealed class OptionsPageBuilder<TModel> : IOptionsPageBuilder, IOptionsForOptionsPageBuilder
        {
            readonly WizardPagesBuilder<TModel> owner;
            string description = string.Empty;

            internal OptionsPageBuilder(WizardPagesBuilder<TModel> owner)
            {
                this.owner = owner;
            }

            public IOptionsForOptionsPageBuilder WithDescription(string desc)
            {
                description = desc;
                return this;
            }

            public IWizardPagesBuilder AndOptions(params string[] options)
            {
                // Both the page and its context are obtained inside the lambda, so nothing is
                // created until the page's Lazy is read.
                return owner.Add(() => IoC.Get<IPageSimpleRadioArrayViewModel>(Model, owner.LazyModel.Value, PageViewContext, IoC.Get<IOptionPageViewContext>(Description, description, Options, options)));
            }
        }

        /// <summary>
        /// Adds a TPageViewModel page whose file browser view context gets the stored description
        /// (empty if WithDescription was skipped) and the title given to AndBrowserTitle.
        /// </summary>
        sealed class BrowserPageBuilder<TModel, TPageViewModel> : IBrowserPageBuilder where TPageViewModel : IPageViewModel, IHandlesABrowserDialog
        {
            readonly WizardPagesBuilder<TModel> owner;
            string description = string.Empty;
            
            internal BrowserPageBuilder(WizardPagesBuilder<TModel> owner)
            {
                this.owner = owner;
            }

            public IBrowserPageBuilder WithDescription(string desc)
            {
                description = desc;
                return this;
            }

            public IWizardPagesBuilder AndBrowserTitle(string title)
            {
                return owner.Add(() => IoC.Get<TPageViewModel>(Model, owner.LazyModel.Value, PageViewContext, IoC.Get<IFileBrowserPageViewContext>(Description, description, "fileBrowserTitle", title)));
            }
        }

        /// <summary>
        /// Collects texts for a download progress page; each text defaults to an empty string and
        /// arrows to false when its With method is not called.
        /// </summary>
        sealed class DownloadProgressPageBuilder<TModel> : IDownloadProgressPageBuilder
        {
            readonly WizardPagesBuilder<TModel> owner;
            readonly string description;
            bool arrows;
            string downloadText = string.Empty, saveText = string.Empty, searchText = string.Empty;
            
            public DownloadProgressPageBuilder(WizardPagesBuilder<TModel> owner, string description)
            {
                this.owner = owner;
                this.description = description;
            }

            public IDownloadProgressPageBuilder WithDowloadText(string text, bool showArrows = false)
            {
                downloadText = text;
                arrows = showArrows;
                return this;
            }

            public IDownloadProgressPageBuilder WithSearchText(string text)
            {
                searchText = text;
                return this;
            }

            public IDownloadProgressPageBuilder WithSaveText(string text)
            {
                saveText = text;
                return this;
            }

            public IWizardPagesBuilder End()
            {
                // The context is obtained with only the description, then the three texts and the
                // arrows flag are assigned as properties on that instance.
                var lazyContext = new Lazy<IProgressPageViewContext>(() =>
                {
                    var context = IoC.Get<IProgressPageViewContext>(Description, description);
                    context.DownloadText = downloadText;
                    context.Arrows = arrows;
                    context.SaveText = saveText;
                    context.SearchText = searchText;
                    return context;
                });

                // The page factory captures lazyContext, so this page gets one context instance
                // built on first use.
                return owner.Add(() => IoC.Get<IPageDownloadProgressViewModel>(Model, owner.LazyModel.Value, PageViewContext, lazyContext.Value));
            }
        }

        /// <summary>
        /// Adds a single TPageViewModel page; the method chosen decides which view context type is
        /// obtained and which named values it receives.
        /// </summary>
        sealed class PageBuilder<TModel, TPageViewModel> : IPageBuilder where TPageViewModel : IPageViewModel
        {
            readonly WizardPagesBuilder<TModel> owner;
            internal PageBuilder(WizardPagesBuilder<TModel> owner)
            {
                this.owner = owner;
            }

            public IWizardPagesBuilder WithDescription(string description)
            {
                return owner.Add(() => IoC.Get<TPageViewModel>(Model, owner.LazyModel.Value, PageViewContext, IoC.Get<IPageViewContext>(Description, description)));
            }

            /// <summary>
            /// Sets HomeButtonAction on the page after it is created, which is the value
            /// HomeButtonAction and Home read while this page is current.
            /// </summary>
            public IWizardPagesBuilder WithDescription(string description, EnumHomeButtonAction homeButtonAction)
            {
                return owner.Add(() =>
                {
                    var pageVm = IoC.Get<TPageViewModel>(Model, owner.LazyModel.Value, PageViewContext, IoC.Get<IPageViewContext>(Description, description));
                    pageVm.HomeButtonAction = homeButtonAction;
                    return pageVm;
                });
            }

            public IWizardPagesBuilder WithPageViewContextOfType<TPageViewContext>() where TPageViewContext : IPageViewContext
            {
                return owner.Add(() => IoC.Get<TPageViewModel>(Model, owner.LazyModel.Value, PageViewContext, IoC.Get<TPageViewContext>()));
            }

            public IWizardPagesBuilder WithPageViewContextOfType<TPageViewContext>(string description, params string[] options) where TPageViewContext : IPageViewContext
            {
                return owner.Add(() => IoC.Get<TPageViewModel>(Model, owner.LazyModel.Value, PageViewContext, IoC.Get<TPageViewContext>(Description, description, Options, options)));
            }

            public IWizardPagesBuilder WithContextDetailsOf(string description, bool canCancel = false, bool canPrevious = false, bool canNext = false, bool canFinish = false)
            {
                // The description and the four flags go to an IEmbeddedPageViewContext as
                // name/value pairs.
                return owner.Add(() => IoC.Get<TPageViewModel>(Model, owner.LazyModel.Value, PageViewContext, IoC.Get<IEmbeddedPageViewContext>(Description, description, CanCancel, canCancel, CanPrevious, canPrevious, CanNext, canNext, CanFinish, canFinish)));
            }
        }
         
        /// <summary>
        /// Despite its interface name this stage returns the pages builder, so more pages may
        /// follow; each method wraps the TPageViewModel in an IPageEmbeddedDialogViewModel under
        /// the name pageVm.
        /// </summary>
        sealed class FinishEmbeddedPageBuilder<TModel, TPageViewModel> : IFinishEmbeddedPageBuilder where TPageViewModel : IPageViewModel
        {
            readonly WizardPagesBuilder<TModel> owner;
            
            internal FinishEmbeddedPageBuilder(WizardPagesBuilder<TModel> owner)
            {
                this.owner = owner;
            }

            public IWizardPagesBuilder WithDialogViewContextOfType<TDialogViewContext>() where TDialogViewContext : IEmbeddedPageViewContext
            {
                owner.Add(() => IoC.Get<IPageEmbeddedDialogViewModel>(PageVm, IoC.Get<TPageViewModel>(Model, owner.LazyModel.Value, PageViewContext, IoC.Get<TDialogViewContext>())));
                return owner;
            }

            public IWizardPagesBuilder WithContextDetailsOf(string description, bool canCancel = true, bool canPrevious = false, bool canNext = false, bool canFinish = false)
            {
                owner.Add(() => IoC.Get<IPageEmbeddedDialogViewModel>(PageVm, IoC.Get<TPageViewModel>(Model, owner.LazyModel.Value, PageViewContext, IoC.Get<IEmbeddedPageViewContext>(Description, description, CanCancel, canCancel, CanPrevious, canPrevious, CanNext, canNext, CanFinish, canFinish))));
                return owner;
            }
        }

        /// <summary>
        /// Adds the final page and returns owner.Pages, the list an InitialisePages override
        /// returns. Only WithDialogViewContextOfType wraps the page in an
        /// IPageEmbeddedDialogViewModel; the others add the TPageViewModel itself.
        /// </summary>
        sealed class FinishPageBuilder<TModel, TPageViewModel> : IFinishPageBuilder where TPageViewModel : IPageViewModel
        {
            readonly WizardPagesBuilder<TModel> owner;

            internal FinishPageBuilder(WizardPagesBuilder<TModel> owner)
            {
                this.owner = owner;
            }

            public IList<Lazy<IPageViewModel>> WithDescription(string description)
            {
                owner.Add(() => IoC.Get<TPageViewModel>(Model, owner.LazyModel.Value, PageViewContext, IoC.Get<IPageViewContext>(Description, description)));
                return owner.Pages;
            }

            public IList<Lazy<IPageViewModel>> WithPageViewContextOfType<TPageViewContext>() where TPageViewContext : IPageViewContext
            {
                owner.Add(() => IoC.Get<TPageViewModel>(Model, owner.LazyModel.Value, PageViewContext, IoC.Get<TPageViewContext>()));
                return owner.Pages;
            }

            public IList<Lazy<IPageViewModel>> WithPageViewContextOfType<TPageViewContext>(string description) where TPageViewContext : IPageViewContext
            {
                owner.Add(() => IoC.Get<TPageViewModel>(Model, owner.LazyModel.Value, PageViewContext, IoC.Get<TPageViewContext>(Description, description)));
                return owner.Pages;
            }

            public IList<Lazy<IPageViewModel>> WithDialogViewContextOfType<TDialogViewContext>() where TDialogViewContext : IEmbeddedPageViewContext
            {
                // The model and a resolved TDialogViewContext are passed when this page is built.
                owner.Add(() => IoC.Get<IPageEmbeddedDialogViewModel>(PageVm, IoC.Get<TPageViewModel>(Model, owner.LazyModel.Value, PageViewContext, IoC.Get<TDialogViewContext>())));
                return owner.Pages;
            }

            public IList<Lazy<IPageViewModel>> WithContextDetailsOf(string description, bool canCancel = false, bool canPrevious = false, bool canNext = false, bool canFinish = false)
            {
                owner.Add(() => IoC.Get<TPageViewModel>(Model, owner.LazyModel.Value, PageViewContext, IoC.Get<IEmbeddedPageViewContext>(Description, description, CanCancel, canCancel, CanPrevious, canPrevious, CanNext, canNext, CanFinish, canFinish)));
                return owner.Pages;
            }
        }

        /// <summary>
        /// Holds the page list being built and the Lazy model every page factory reads, so all
        /// pages built here share one model instance, created when the first page is built.
        /// </summary>
        internal sealed class WizardPagesBuilder<TModel> : IWizardPagesBuilder
        {
            const string DialogVm = "dialogVm";
            const string CloseWizardOnOK = "closeWizardOnOK";

            /// <summary>
            /// Wraps an existing model, which the Lazy returns as is.
            /// </summary>
            internal WizardPagesBuilder(TModel model)
            {
                Pages = new List<Lazy<IPageViewModel>>();
                LazyModel = new Lazy<TModel>(() => model);
            }

            internal WizardPagesBuilder(Lazy<TModel> model)
            {
                Pages = new List<Lazy<IPageViewModel>>();
                LazyModel = model;
            }

            /// <summary>
            /// Obtains TModel through IoC.Get with no parameters, deferred until first use.
            /// </summary>
            internal WizardPagesBuilder()
                : this(new Lazy<TModel>(IoC.Get<TModel>))
            { }
            
            internal List<Lazy<IPageViewModel>> Pages { get; private set; }
            internal Lazy<TModel> LazyModel { get; private set; }

            public IPageBuilder AddPageOfType<TPageViewModel>() where TPageViewModel : IPageViewModel
            {
                return new PageBuilder<TModel, TPageViewModel>(this);
            }

            /// <summary>
            /// Adds a page whose IPageViewContext is obtained without a description.
            /// </summary>
            public IWizardPagesBuilder AddPageWithDefaultContext<TPageViewModel>() where TPageViewModel : IPageViewModel
            {
                Add(() => IoC.Get<TPageViewModel>(Model, LazyModel.Value, PageViewContext, IoC.Get<IPageViewContext>()));
                return this;
            }

            public IBrowserPageBuilder AddBrowserPageOfType<TPageViewModel>() where TPageViewModel : IPageViewModel, IHandlesABrowserDialog
            {
                return new BrowserPageBuilder<TModel, TPageViewModel>(this);
            }

            public IOptionsPageBuilder AddSimpleOptionsPage()
            {
                return new OptionsPageBuilder<TModel>(this);
            }
            
            public IDownloadProgressPageBuilder AddDownloadProgressPageWithDescription(string description)
            {
                return new DownloadProgressPageBuilder<TModel>(this, description);
            }

            public IFinishEmbeddedPageBuilder AddEmbeddedDialogPageThatDisplaysADialogOfType<TPageViewModel>() where TPageViewModel : IPageViewModel
            {
                return new FinishEmbeddedPageBuilder<TModel, TPageViewModel>(this);
            }

            public IWizardPagesBuilder AddDialogLauncherPageThatDisplaysADialogOfType<TDialogViewModel>() where TDialogViewModel : IDialogPageViewModel
            {
                // The dialog view model gets only the model; the launcher page receives it under
                // dialogVm with closeWizardOnOK false, whereas the End variant below passes true.
                Add(() => IoC.Get<IPageDialogLauncherViewModel>(DialogVm, IoC.Get<TDialogViewModel>(Model, LazyModel.Value), CloseWizardOnOK, false));
                return this;
            }

            public IList<Lazy<IPageViewModel>> EndWithDialogLauncherPageThatDisplaysADialogOfType<TDialogViewModel>() where TDialogViewModel : IDialogPageViewModel
            {
                Add(() => IoC.Get<IPageDialogLauncherViewModel>(DialogVm, IoC.Get<TDialogViewModel>(Model, LazyModel.Value), CloseWizardOnOK, true));
                return Pages;
            }
                        
            public IFinishPageBuilder EndWithEmbeddedDialogPageWithDialogOfType<TPageViewModel>() where TPageViewModel : IPageViewModel
            {
                // Returns the same FinishPageBuilder as EndsWithPageOfType.
                return new FinishPageBuilder<TModel, TPageViewModel>(this);
            }

            public IFinishPageBuilder EndsWithPageOfType<TPageViewModel>() where TPageViewModel : IPageViewModel
            {
                return new FinishPageBuilder<TModel, TPageViewModel>(this);
            }

            public IList<Lazy<IPageViewModel>> EndsWithFinishPageWithDescription(string description, bool previousButtonDisabled = false)
            {
                // Adds a finished page directly, without the model; its can-previous value is the
                // negation of previousButtonDisabled, so the default false leaves going back
                // enabled.
                Pages.Add(new Lazy<IPageViewModel>(() => IoC.Get<IPageFinishedOKViewModel>(PageViewContext, IoC.Get<IPageViewContext>(Description, description), CanPrevious, !previousButtonDisabled)));
                return Pages;
            }

            /// <summary>
            /// Each page added through here is stored as a Lazy, so its view model is created the
            /// first time Pages[i].Value is read and the same instance is returned afterwards.
            /// </summary>
            internal IWizardPagesBuilder Add(Func<IPageViewModel> func)
            {
                Pages.Add(new Lazy<IPageViewModel>(func));
                return this;
            }
        }

        #endregion

        #endregion
    }
}
