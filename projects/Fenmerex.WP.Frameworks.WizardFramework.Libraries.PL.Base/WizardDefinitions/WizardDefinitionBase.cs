/*
 * Drives navigation through a wizard's ordered list of lazily created page view models, tracking
 * the position in CurrentPageIndex, and links wizards either through a parent definition (chained
 * wizards) or through WizardStack (sub wizards). Navigation methods return a pair of the
 * definition now in charge and the page to show, and Previous and the Home handling can hand
 * control to a parent definition. Derived wizards supply pages by overriding InitialisePages,
 * typically with the fluent builder started by MakeWizard. Its nested builder classes append
 * factory-backed Lazy entries that resolve view models and contexts through IoC.Get only when a
 * page is first read. Starting another wizard resolves it through IoC.GetWizard and passes its
 * first page to EA.Publish inside a WizardInvokedMessage.
 */
namespace Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.WizardDefinitions
{
  using System;
  using System.Collections.Generic;
  using Enums;
  using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
  using Fenmerex.WP.Common.XCut.Enum;
  using Fenmerex.WP.Frameworks.WizardFramework.Contracts.PL;
  using Fenmerex.WP.Frameworks.WizardFramework.Contracts.PL.Dialogs;
  using Fenmerex.WP.Frameworks.WizardFramework.Contracts.PL.Pages.Generic;
  using Fenmerex.WP.Frameworks.WizardFramework.Contracts.PL.WizardDefinitions;
  using Fenmerex.WP.Frameworks.WizardFramework.Contracts.UI.ViewContexts;
  using Fenmerex.WP.Frameworks.WizardFramework.Contracts.UI.ViewContexts.Enums;
  using Libraries.Messages;
  using Fenmerex.WP.Frameworks.WizardFramework.Contracts.Messages;

  public class WizardDefinitionBase : IWizardDefinition, IDisposable
  {
    /// <summary>
    /// Name strings that the builders and invoke methods below pass to IoC.Get and IoC.GetWizard;
    /// each one is placed immediately before the value it labels.
    /// </summary>
    private const string Model = "model";
    private const string PageViewContext = "pageViewContext";
    private const string Description = "description";
    private const string Options = "options";
    private const string CanCancel = "canCancel";
    private const string CanNext = "canNext";
    private const string CanPrevious = "canPrevious";
    private const string CanFinish = "canFinish";
    private const string PageVm = "pageVm";

    /// <summary>
    /// Null until a constructor or the Pages setter sets it, or until the first read of Pages fills
    /// it from InitialisePages; HomeCore sets it back to null so the next read rebuilds it.
    /// </summary>
    private IList<Lazy<IPageViewModel>> pages;
    /// <summary>
    /// Parent definition. When it is non-null, Previous from the first page and the DeferRoot and
    /// PreviousInCurrent home actions move into it, and HasParentWizard reports true.
    /// </summary>
    private IWizardDefinition previousDefinition;

    /// <summary>
    /// Gets or sets the current page index.
    /// </summary>
    /// <value>
    /// The current page index.
    /// </value>
    protected int CurrentPageIndex { get; set; }

    /// <summary>
    /// Initializes a new instance of the <see cref="WizardDefinitionBase" /> class.
    /// </summary>
    /// <param name="previousDefinition">The previous definition.</param>
    protected WizardDefinitionBase(WizardDefinitionBase previousDefinition)
    {
      this.previousDefinition = previousDefinition;
      // -1 means no page is selected yet; Next moves it to 0. Current and HomeButtonAction index
      // Pages with this value, so they need First, Next, Last or GotoPage to have run first.
      CurrentPageIndex = -1;
      HelpFileSection = EnumHelpFileSection.None;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="WizardDefinitionBase" /> class.
    /// </summary>
    /// <param name="previousDefinition">The previous definition.</param>
    /// <param name="pages">The pages.</param>
    /// <summary>
    /// Initializes a new instance of the <see cref="WizardDefinitionBase" /> class for a wizard with no
    /// previous definition (the form the application wizards call).
    /// </summary>
    protected WizardDefinitionBase()
      : this((WizardDefinitionBase)null)
    {
    }

    /// <summary>
    /// Lets a derived class hand over a ready page list, so Pages falls back to InitialisePages
    /// only if the list is later set to null.
    /// </summary>
    protected WizardDefinitionBase(WizardDefinitionBase previousDefinition, IList<Lazy<IPageViewModel>> pages)
      : this(previousDefinition)
    {
      this.pages = pages;
    }

    /// <summary>
    /// Gets or sets the previous definition.
    /// </summary>
    /// <value>
    /// The previous definition.
    /// </value>
    protected IWizardDefinition PreviousDefinition
    {
      get
      {
        return previousDefinition;
      }

      set
      {
        previousDefinition = value;
      }
    }
    
    /// <summary>
    /// Clears the wizard stack.
    /// </summary>
    protected void ClearWizardStack()
    {
      // This is the same WizardStack that InvokeSubWizard pushes to and ResumeMainWizard pops
      // from.
      WizardStack.Clear();
    }

    /// <summary>
    /// Gets or sets the pages.
    /// </summary>
    /// <value>
    /// The pages.
    /// </value>
    protected IList<Lazy<IPageViewModel>> Pages 
    { 
      // The first read calls InitialisePages and caches its list. The base InitialisePages throws
      // NotImplementedException, so a derived class must override it or supply pages through the
      // constructor or the setter.
      get { return pages ?? (pages = InitialisePages()); }

      set { pages = value; }
    }

    /// <summary>
    /// Goes to the page with the given index.
    /// </summary>
    /// <param name="pageIndex">The page index.</param>
    /// <returns>
    /// the requested page, or the last page when the index is out of range.
    /// </returns>
    protected internal Tuple<IWizardDefinition, IPageViewModel> GotoPage(int pageIndex)
    {
      // An in-range index selects that page; anything else falls back to Last, which also moves
      // the index. Example: with 4 pages, GotoPage(2) selects index 2, while GotoPage(7) or
      // GotoPage(-1) sets the index to 3 and returns that page.
      if (pageIndex >= 0 && pageIndex < Pages.Count)
      {
        CurrentPageIndex = pageIndex;

        return Current();
      }

      return new Tuple<IWizardDefinition, IPageViewModel>(this, Last);
    }

    /// <summary>
    /// Gets the help file section.
    /// </summary>
    /// <value>
    /// The help file section.
    /// </value>
    public EnumHelpFileSection HelpFileSection { get; set; }

    /// <summary>
    /// Gets a <see cref="bool" />, when <c>true</c> indicates that this is the first page of the wizard.
    /// </summary>
    /// <value>
    /// A <see cref="bool" />, when <c>true</c> indicates that this is the first page of the wizard.
    /// </value>
    public bool OnFirstStageOfWizard
    {
      // True only at index 0, so it is false before any page has been selected, while the index is
      // still -1.
      get { return CurrentPageIndex == 0; }
    }

    /// <summary>
    /// Gets a <see cref="bool" />, when <c>true</c> indicates that this is the last page of the wizard.
    /// </summary>
    /// <value>
    /// A <see cref="boolean" />, when <c>true</c> indicates that this is the last page of the wizard.
    /// </value>
    public bool OnLastStageOfWizard
    {
      // Compares against Count - 1, so it is true at index 2 of 3 pages; reading it can trigger
      // InitialisePages through Pages.
      get { return CurrentPageIndex == Pages.Count - 1; }
    }

    /// <summary>
    /// Gets a value indicating whether this instance has a parent wizard - e.g. when a wizard
    /// has been invoked from another wizard (parentWizard).
    /// </summary>
    /// <value>
    ///   <c>true</c> if this instance has a parent wizard; otherwise, <c>false</c>.
    /// </value>
    public bool HasParentWizard
    {
      get { return previousDefinition != null; }
    }

    /// <summary>
    /// Defines any behaviour expected when the Home button is clicked.
    /// </summary>
    public EnumHomeButtonAction HomeButtonAction
    {
      // Reads the setting from the current page view model and creates that view model through its
      // Lazy if needed; Home depends on this, so the index must point at a page.
      get { return Pages[CurrentPageIndex].Value.HomeButtonAction; }
    }

    /// <summary>
    /// Gets the first page of the wizard.
    /// </summary>
    /// <value>
    /// The first page.
    /// </value>
    public virtual IPageViewModel First 
    { 
      get 
      {
        // Reading First moves the position back to the start, not just returns the first page. The
        // invoke methods rely on this so that a newly published wizard begins at page 0.
        CurrentPageIndex = 0;

        return Pages[CurrentPageIndex].Value;
      }
    }

    /// <summary>
    /// Gets the last page of the wizard.
    /// </summary>
    /// <value>
    /// The last page.
    /// </value>
    public virtual IPageViewModel Last
    {
      get
      {
        // The assignment inside the indexer moves the position to the last page before reading it,
        // so with 5 pages the index becomes 4. An empty list gives -1 and the indexer fails.
        return Pages[CurrentPageIndex = Pages.Count - 1].Value;
      }
    }

    /// <summary>
    /// Initialises the pages.
    /// </summary>
    /// <returns>
    /// the list of pages specific to the wizard.
    /// </returns>
    /// <exception cref="System.NotImplementedException">
    /// </exception>
    protected virtual IList<Lazy<IPageViewModel>> InitialisePages()
    {
      // Derived wizards override this to build their page list, usually by returning the list
      // produced by the closing call of a MakeWizard chain.
      throw new NotImplementedException();
    }

    /// <summary>
    /// Navigate to the next page in sequence.
    /// </summary>
    public virtual Tuple<IWizardDefinition, IPageViewModel> Next()
    {
      // Stops at the last page instead of wrapping: with 3 pages at index 2, the index stays 2 and
      // the last page is returned again. From the initial -1, the first call lands on index 0.
      if (CurrentPageIndex + 1 < Pages.Count)
        ++CurrentPageIndex;

      return Current();
    }

    /// <summary>
    /// Previouses the core.
    /// </summary>
    /// 
    /// <returns>
    /// </returns>
    protected virtual Tuple<IWizardDefinition, IPageViewModel> PreviousCore()
    {
      // Steps back within this wizard while the index is above 0. From index 0 or -1 it hands
      // control to the parent, whose Last also moves the parent to its final page. With no parent
      // it returns null so that Previous chooses the fallback.
      if (CurrentPageIndex - 1 > -1)
      {
        --CurrentPageIndex;

        return Current();
      }

      return previousDefinition != null ? new Tuple<IWizardDefinition, IPageViewModel>(previousDefinition, previousDefinition.Last) : null;
    }

    /// <summary>
    /// Navigate to the prior page in sequence.
    /// </summary>
    public virtual Tuple<IWizardDefinition, IPageViewModel> Previous()
    {
      // A null from PreviousCore means there is nowhere earlier to go, so the wizard stays on its
      // own first page and resets its index to 0.
      return PreviousCore() ?? new Tuple<IWizardDefinition, IPageViewModel>(this, First);
    }

    /// <summary>
    /// Get the current IPage in the wizard.
    /// </summary>
    /// <returns>
    /// the current IPage.
    /// </returns>
    public virtual Tuple<IWizardDefinition, IPageViewModel> Current()
    {
      // Pairing the page with this definition lets callers tell which wizard in a chain owns the
      // page; the view model is created on the first read of its Lazy.
      return new Tuple<IWizardDefinition, IPageViewModel>(this, Pages[CurrentPageIndex].Value);
    }

    /// <summary>
    /// Do any cleanup that is applicable to specific home button action.
    /// </summary>
    public virtual void DoHomeActionCleanup()
    {
      // The base implementation only writes a trace line. HomeCore calls it on every definition it
      // visits, so derived wizards override it for cleanup specific to the home action.
      System.Diagnostics.Trace.WriteLine(GetType().Name + ".DoHomeActionCleanup() entered.");

      // Do Nothing
    }

    /// <summary>
    /// Defines any behaviour expected when the Home button is clicked.
    /// </summary>
    protected virtual Tuple<IWizardDefinition, IPageViewModel> HomeCore(
      EnumHomeButtonAction action, bool originator, IWizardDefinition homeChainPredessor = null,
      EnumWizardHomeChainAction enumWizardHomeChnAct = EnumWizardHomeChainAction.None)
    {
      System.Diagnostics.Trace.WriteLine(GetType() + ".HomeCore() entered.");

      // Always do cleanup when user has clicked the Home Button
      DoHomeActionCleanup();

      // Returns the definition and page to show next, or null where a case returns null. Each
      // recursive call runs DoHomeActionCleanup again on the definition it is made on, including
      // this same instance when DeferRoot or PreviousInCurrent redirect to First.
      switch (action)
      {
        case EnumHomeButtonAction.First:
          // Acts only for a root wizard or for the definition Home was called on. At index 0 or -1
          // it returns null; otherwise it disposes this definition and drops the page list, so
          // First at the end rebuilds every page through InitialisePages and starts at index 0. A
          // non-originating parent skips this and returns its existing first page.
          if (previousDefinition == null || originator)
          {
            // Only return a valid wizard instance if the user is not on the first page,
            //  otherwise cannot go back
            if (CurrentPageIndex < 1)
            {
              return null;
            }

            // Dispose runs Dispose(true) through any override and suppresses finalisation; the
            // same instance is still the definition returned below.
            Dispose();
            this.pages = null;
          }

          break;
        case EnumHomeButtonAction.FirstInCurrent:
          // Same null rule as First, but the pages are kept, so the fall-through to First returns
          // the already created first page view model along with its state.
          if (previousDefinition == null || originator)
          {
            // If the wizard has no previous definition then we don't need to reset.
            if (CurrentPageIndex < 1) // Only bother if we are not on the first page already
            {
              return null;
            }
          }

          break;
        case EnumHomeButtonAction.DeferRoot:
          // Climbs to the root: each parent is called with originator false and itself as
          // homeChainPredessor. Example with C invoked from B and B from A: C calls B with
          // predecessor B; B, seeing DisposeChain, disposes B and calls A with predecessor A; A
          // has no parent and is not the originator, so the result is A with its last page.
          if (previousDefinition != null)
          {
            // this wizard was invoked from a parent wizard so must call HomeCore on the parent 
            //       and pass the parent as the homeChainPredessor
            if (homeChainPredessor != null &&
                enumWizardHomeChnAct == EnumWizardHomeChainAction.DisposeChain)
            {
              // The chain action is consulted only here; with any value other than DisposeChain,
              // this case disposes nothing in the chain.
              homeChainPredessor.Dispose(disposeManagedObjects: true);
            }

            // The cast requires the parent to be a WizardDefinitionBase; any other
            // IWizardDefinition throws InvalidCastException here.
            return
                ((WizardDefinitionBase)previousDefinition).HomeCore(
                    action, false, previousDefinition, enumWizardHomeChnAct);
          }

          if (!originator)
          {
            // There is no previous definition, so as part of the chain return the Last
            //    page of this wizard.
            return new Tuple<IWizardDefinition, IPageViewModel>(this, Last);
          }

          // A root wizard that started the Home request treats DeferRoot as First on itself.
          return HomeCore(EnumHomeButtonAction.First, true, this, enumWizardHomeChnAct);
        case EnumHomeButtonAction.PreviousInCurrent:
          // A root wizard behaves as for First. Otherwise control passes to the parent with the
          // same action and originator false, so the climb continues until a definition without a
          // parent resets to its first page, or returns null if that root is already at index 0 or
          // -1.
          return this.previousDefinition == null
            ? HomeCore(EnumHomeButtonAction.First, originator: true, homeChainPredessor: this, enumWizardHomeChnAct: enumWizardHomeChnAct)
            : ((WizardDefinitionBase)previousDefinition).HomeCore(action, false, this, enumWizardHomeChnAct);
        case EnumHomeButtonAction.Previous:
          // Behaves like pressing Previous: it may move into the parent wizard or stay on this
          // wizard's first page.
          return Previous();
        case EnumHomeButtonAction.CloseApplicationAtFirst:
          {
            // Only a root wizard on its first page returns null; any other position falls through
            // and resets to this wizard's first page.
            if (previousDefinition == null && CurrentPageIndex == 0)
            {
              System.Diagnostics.Debug.WriteLine("Close Application");

              return null;
            }

            break;
          }
        case EnumHomeButtonAction.CloseApplication:
          {
            // A root wizard returns null from any page; a wizard with a parent falls through to
            // its own first page.
            if (previousDefinition == null)
            {
              System.Diagnostics.Debug.WriteLine("Close Application");

              return null;
            }

            break;
          }
      }

      // Reached by break from First, FirstInCurrent, CloseApplicationAtFirst and CloseApplication,
      // and by any action value that has no case; reading First moves the index to 0.
      return new Tuple<IWizardDefinition, IPageViewModel>(this, First);
    }

    /// <summary>
    /// Navigate to the home page in sequence.
    /// </summary>
    public virtual Tuple<IWizardDefinition, IPageViewModel> Home(
      bool homeButtonActionIsLastPageOfPreviousWizard,
      EnumWizardHomeChainAction enumWizardHomeChnAct)
    {
      // EA.Unsubscribe(this) runs before any navigation, even when HomeCore then returns null.
      EA.Unsubscribe(this);

      // The flag forces DeferRoot; otherwise the current page's own HomeButtonAction decides,
      // which needs a selected page. This call is the originator, so originator is true and no
      // predecessor is passed.
      return HomeCore(homeButtonActionIsLastPageOfPreviousWizard ? EnumHomeButtonAction.DeferRoot :
        HomeButtonAction, true, enumWizardHomeChnAct: enumWizardHomeChnAct);
    }

    /// <summary>
    /// Used to make an instance of <see cref="IWizardBuilder" />.
    /// </summary>
    /// <returns>
    /// a new <see cref="IWizardBuilder" />.
    /// </returns>
    protected static IWizardBuilder MakeWizard()
    {
      // Starts the fluent chain: WizardBuilder chooses how the model is obtained,
      // WizardPagesBuilder appends pages, and the closing calls return the page list that an
      // InitialisePages override can return.
      return new WizardBuilder();
    }

    /// <summary>
    /// Invokes a sub wizard.
    /// </summary>
    /// <param name="push">
    /// The <see cref="IWizardDefinition" /> to push.
    /// </param>
    /// <param name="msg">
    /// The message.
    /// </param>
    /// <param name="wizardType">
    /// The <see cref="Type" /> of <see cref="IWizardDefinition" />.
    /// </param>
    protected static void InvokeSubWizard(IWizardDefinition push, IInvokeSubWizardMessage msg, Type wizardType)
    {
      // The pushed definition is stored before the new wizard is resolved, so it sits on
      // WizardStack even when IoC.GetWizard returns null and nothing is published.
      WizardStack.Push(push);

      IWizardDefinition wizardDefinition;

      // Without a model only the type is passed; with one, msg.Model is passed paired with the
      // Model name string.
      if (msg.Model == null)
      {
        wizardDefinition = (IWizardDefinition)(IoC.GetWizard(wizardType));

        if (wizardDefinition != null)
        {
          // wizardDefinition.First also sets the new wizard's index to 0 and can trigger its
          // InitialisePages before the message is published.
          EA.Publish(new WizardInvokedMessage(
            new Tuple<IWizardDefinition, IPageViewModel>(wizardDefinition, wizardDefinition.First)));
        }
      }
      else
      {
        wizardDefinition = (IWizardDefinition)(IoC.GetWizard(wizardType, Model, msg.Model));

        if (wizardDefinition != null)
        {
          EA.Publish(new WizardInvokedMessage(
            new Tuple<IWizardDefinition, IPageViewModel>(wizardDefinition, wizardDefinition.First)));
        }
      }
    }

    /// <summary>
    /// Invokes a sub wizard.
    /// </summary>
    /// <typeparam name="TWizardDefinition">The type of the wizard definition.</typeparam>
    /// <param name="push">The item to push.</param>
    /// <param name="msg">The message.</param>
    protected static void InvokeSubWizard<TWizardDefinition>(IWizardDefinition push, IInvokeSubWizardMessage msg) where TWizardDefinition : IWizardDefinition
    {

      // Generic shortcut that supplies typeof(TWizardDefinition); the caller still chooses which
      // definition goes onto the stack.
      InvokeSubWizard(push, msg, typeof(TWizardDefinition));
    }
    
    /// <summary>
    /// Invokes the chained wizard.
    /// </summary>
    /// <typeparam name="TWizardDefinition">
    /// The <see cref="Type" /> of <see cref="IWizardDefinition" />.
    /// </typeparam>
    /// <param name="previousDefinition">
    /// The chained wizard.
    /// </param>
    /// <summary>
    /// Invokes a sub wizard of this wizard (this wizard is pushed and resumed when it is done).
    /// </summary>
    protected void InvokeSubWizard<TWizardDefinition>(IInvokeSubWizardMessage msg) where TWizardDefinition : IWizardDefinition
    {
      // Pushes this definition, so a later ResumeMainWizard pops this wizard back.
      InvokeSubWizard<TWizardDefinition>(this, msg);
    }

    protected static void InvokeChainedWizard<TWizardDefinition>(
      WizardDefinitionBase previousDefinition) where TWizardDefinition : IWizardDefinition
    {
      // Unlike InvokeSubWizard, nothing is pushed onto WizardStack. The given definition is passed
      // paired with the name previousDefinition, which matches this class's constructor parameter
      // name.
      IWizardDefinition wizardDefinition = (IWizardDefinition)IoC.GetWizard(typeof(TWizardDefinition), 
        "previousDefinition", previousDefinition);
      
      if(wizardDefinition != null)
      {
        EA.Publish(new WizardInvokedMessage(
          new Tuple<IWizardDefinition, IPageViewModel>(wizardDefinition, wizardDefinition.First)));
      }
    }

    /// <summary>
    /// Invokes the chained wizard.
    /// </summary>
    /// <typeparam name="TWizardDefinition">
    /// The <see cref="Type" /> of <see cref="IWizardDefinition" />.
    /// </typeparam>
    /// <param name="previousDefinition">
    /// The previous definition.
    /// </param>
    /// <param name="msg">
    /// The message.
    /// </param>
    protected static void InvokeChainedWizard<TWizardDefinition>(
      WizardDefinitionBase previousDefinition, IInvokeChainedWizardWithModelMessage msg)
      where TWizardDefinition : IWizardDefinition
    {
      // Also passes msg.ChainedModel paired with chainedModel; if resolution returns null, nothing
      // is published.
      IWizardDefinition wizardDefinition = (IWizardDefinition)IoC.GetWizard(typeof(TWizardDefinition),
          "previousDefinition", previousDefinition,
          "chainedModel", msg.ChainedModel);

      if (wizardDefinition != null)
      {
        EA.Publish(new WizardInvokedMessage(
          new Tuple<IWizardDefinition, IPageViewModel>(wizardDefinition, wizardDefinition.First)));
      }
    }


    /// <summary>
    /// Resume main wizard;
    /// </summary>
    protected static void ResumeMainWizard()
    {
      // Object is in the wizard stack so pop it off and invoke it
      System.Diagnostics.Trace.WriteLine("WizardDefinitionBase.ResumeMainWizard -> WizardStack detail =");

      var idx = 0;

      // Diagnostics only: lists each stacked definition in WStack, numbered from 0. Each entry's
      // Current() indexes its own pages, so every stacked definition needs a selected page.
      foreach (var wiz in WizardStack.WStack)
      {
        System.Diagnostics.Trace.WriteLine("Wizard #" + idx++ + " is " + wiz.Current().Item1.GetType().Name);
      }

      // The pop happens after the trace loop, so the listing includes the definition being
      // resumed.
      EA.Publish(new WizardInvokedMessage(WizardStack.Pop()));
    }

    #region Dispose Pattern

    /// <summary>
    /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
    /// </summary>
    /// <filterpriority>2</filterpriority>
    public virtual void Dispose()
    {
      // Runs the overridable cleanup with managed disposal, then stops the finaliser from running
      // it again.
      Dispose(disposeManagedObjects: true);

      GC.SuppressFinalize(this);
    }

    // Finaliser 
    ~WizardDefinitionBase()
    {
      System.Diagnostics.Trace.WriteLine(GetType().Name + " Finaliser calling Dispose(false)");

      // Passes false so that overrides can tell they are running from the finaliser.
      Dispose(disposeManagedObjects: false);
    }

    /// <summary>
    /// Provides base class cleanup
    /// </summary>
    /// <param name="disposeManagedObjects">
    /// The dispose Managed Objects.
    /// </param>
    public virtual void Dispose(bool disposeManagedObjects)
    {
      // The flag makes only the first call do any work; later calls, including one from the
      // finaliser, return at once.
      if (!this.disposing)
      {
        this.disposing = true;

        if (disposeManagedObjects)
        {
          // Unhook...
        }
      }
    }

    /// <summary>
    /// Set by the first Dispose(bool) call; it is protected so derived overrides can check it.
    /// </summary>
    protected bool disposing = false;
    #endregion Dispose Pattern
    
    #region Nested classes
    /// <summary>
    /// Backs WithInitialisedModelOfType: Set stores a name, and ToValue returns a pages builder
    /// whose model is resolved with that name and value only when the first page reads
    /// LazyModel.Value. The lambda reads paramName at that moment, not when ToValue is called.
    /// </summary>
    private sealed class ModelBuilder<TModel> : IConstructorParameter, IConstructorValue
    {
      private string paramName;

      public IConstructorValue Set(string name)
      {
        paramName = name;
        return this;
      }

      public IWizardPagesBuilder ToValue(object value)
      {
        return new WizardPagesBuilder<TModel>(new Lazy<TModel>(
          () => (TModel)IoC.Get<TModel>(paramName, value)));
      }
    }
    /// <summary>
    /// Each overload fixes how the model is obtained: an existing instance, resolution through
    /// IoC.Get on first use, a Lazy supplied by the caller, or resolution with a named value
    /// through ModelBuilder.
    /// </summary>
    private sealed class WizardBuilder : IWizardBuilder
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
    /// The two interfaces enforce order: only WithDescription returns
    /// IOptionsForOptionsPageBuilder, so the description comes first, and AndOptions then adds the
    /// page. The description field is read when the page is first created.
    /// </summary>
    private sealed class OptionsPageBuilder<TModel> : IOptionsPageBuilder, IOptionsForOptionsPageBuilder
    {
      private readonly WizardPagesBuilder<TModel> owner;
      private string description = string.Empty;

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
        return owner.Add( 
          () => (IPageSimpleRadioArrayViewModel)IoC.Get<IPageSimpleRadioArrayViewModel>(Model, owner.LazyModel.Value, PageViewContext, 
            IoC.Get<IOptionPageViewContext>(Description, description, Options, options)) );
      }
    }
    /// <summary>
    /// Here WithDescription is optional; skipping it leaves an empty description. AndBrowserTitle
    /// adds the page and returns the owner.
    /// </summary>
    private sealed class BrowserPageBuilder<TModel, TPageViewModel> : IBrowserPageBuilder
      where TPageViewModel : IPageViewModel, IHandlesABrowserDialog
    {
      private readonly WizardPagesBuilder<TModel> owner;
      private string description = string.Empty;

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
        return owner.Add(
          () => IoC.Get<TPageViewModel>(Model, owner.LazyModel.Value, PageViewContext, 
          IoC.Get<IFileBrowserPageViewContext>(Description, description, "fileBrowserTitle", title)));
      }
    }
    /// <summary>
    /// Collects optional texts (each empty by default, with arrows off) and adds the page on End.
    /// Every setter returns the same builder, so they can be chained in any order.
    /// </summary>
    private sealed class DownloadProgressPageBuilder<TModel> : IDownloadProgressPageBuilder
    {
      private readonly WizardPagesBuilder<TModel> owner;
      private readonly string description;
      private bool arrows;
      private string downloadText = string.Empty;
      private string saveText = string.Empty;
      private string searchText = string.Empty;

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
        // A single Lazy context is shared by the page factory, so the context is resolved once, on
        // first page creation, and filled with the texts held at that time.
        var lazyContext = new Lazy<IProgressPageViewContext>(
          () =>
          {
            var context = IoC.Get<IProgressPageViewContext>(Description, description);

            context.DownloadText = downloadText;
            context.Arrows = arrows;
            context.SaveText = saveText;
            context.SearchText = searchText;

            return context;
          });

        return owner.Add(
          () => (IPageDownloadProgressViewModel)IoC.Get<IPageDownloadProgressViewModel>(Model, owner.LazyModel.Value, PageViewContext,
            lazyContext.Value)); 
      }
    }
    /// <summary>
    /// Each method adds exactly one page through owner.Add and returns the owner, so a page begun
    /// with AddPageOfType exists only after one of these methods is called.
    /// </summary>
    private sealed class PageBuilder<TModel, TPageViewModel> : IPageBuilder
      where TPageViewModel : IPageViewModel
    {
      private readonly WizardPagesBuilder<TModel> owner;

      internal PageBuilder(WizardPagesBuilder<TModel> owner)
      {
        this.owner = owner;
      }

      public IWizardPagesBuilder WithDescription(string description)
      {
        return owner.Add(
          () => (TPageViewModel)IoC.Get<TPageViewModel>(Model, owner.LazyModel.Value, PageViewContext, 
            IoC.Get<IPageViewContext>(Description, description)));
      }

      public IWizardPagesBuilder WithDescription(string description,
        EnumHomeButtonAction homeButtonAction)
      {
        return owner.Add(
          () =>
          {
            var vm =
              (TPageViewModel)IoC.Get<TPageViewModel>(Model, owner.LazyModel.Value, PageViewContext,
                IoC.Get<IPageViewContext>(Description, description));

            // Stored on the view model, this is the value the outer HomeButtonAction property
            // returns while this page is current, and so it is what Home uses.
            vm.HomeButtonAction = homeButtonAction;

            return vm;
          });
      }

      public IWizardPagesBuilder WithPageViewContextOfType<TPageViewContext>()
        where TPageViewContext : IPageViewContext
      {
        return owner.Add(
          () => (TPageViewModel)IoC.Get<TPageViewModel>(Model, owner.LazyModel.Value, PageViewContext, IoC.Get<TPageViewContext>()));
      }

      public IWizardPagesBuilder WithPageViewContextOfType<TPageViewContext>(
        string description, params string[] options) where TPageViewContext : IPageViewContext
      {
        return owner.Add(
          () =>
          (TPageViewModel)
          IoC.Get<TPageViewModel>(Model, owner.LazyModel.Value, PageViewContext, IoC.Get<TPageViewContext>(Description, description, Options, options)));
      }

      /// <summary>
      /// The button flags default to false here and in IPageBuilder; each is paired with its name
      /// string for the embedded context.
      /// </summary>
      public IWizardPagesBuilder WithContextDetailsOf(string description, bool canCancel = false, bool canPrevious = false, bool canNext = false, bool canFinish = false)
      {
        return owner.Add(
          () =>
          (TPageViewModel)
          IoC.Get<TPageViewModel>(Model, owner.LazyModel.Value, PageViewContext, IoC.Get<IEmbeddedPageViewContext>(Description, description, CanCancel, canCancel, CanPrevious, canPrevious, CanNext, canNext, CanFinish, canFinish)));
      }
    }
    /// <summary>
    /// Wraps the page view model in an IPageEmbeddedDialogViewModel under the PageVm name, so the
    /// list entry is the wrapper, not TPageViewModel itself.
    /// </summary>
    private sealed class FinishEmbeddedPageBuilder<TModel, TPageViewModel> : IFinishEmbeddedPageBuilder
      where TPageViewModel : IPageViewModel
    {
      private readonly WizardPagesBuilder<TModel> owner;

      internal FinishEmbeddedPageBuilder(WizardPagesBuilder<TModel> owner)
      {
        this.owner = owner;
      }

      public IWizardPagesBuilder WithDialogViewContextOfType<TDialogViewContext>()
        where TDialogViewContext : IEmbeddedPageViewContext
      {
        owner.Add(
          () =>
          IoC.Get<IPageEmbeddedDialogViewModel>(PageVm,
            (TPageViewModel)
            IoC.Get<TPageViewModel>(Model, owner.LazyModel.Value, PageViewContext, IoC.Get<TDialogViewContext>())));

        return owner;
      }

      /// <summary>
      /// This class declares canCancel = true, but IFinishEmbeddedPageBuilder declares false. C#
      /// takes optional defaults from the static type, so calls made through the interface get
      /// false.
      /// </summary>
      public IWizardPagesBuilder WithContextDetailsOf(string description, bool canCancel = true, bool canPrevious = false, bool canNext = false, bool canFinish = false)
      {
        owner.Add(
          () =>
          IoC.Get<IPageEmbeddedDialogViewModel>(PageVm,
            (TPageViewModel)
            IoC.Get<TPageViewModel>(Model, owner.LazyModel.Value, PageViewContext, IoC.Get<IEmbeddedPageViewContext>(Description, description, CanCancel, canCancel, CanPrevious, canPrevious, CanNext, canNext, CanFinish, canFinish))));

        return owner;
      }
    }
    /// <summary>
    /// Closes a chain: every method adds one page and returns owner.Pages, the list that an
    /// InitialisePages override can return.
    /// </summary>
    private sealed class FinishPageBuilder<TModel, TPageViewModel> : IFinishPageBuilder
      where TPageViewModel : IPageViewModel
    {
      private readonly WizardPagesBuilder<TModel> owner;

      internal FinishPageBuilder(WizardPagesBuilder<TModel> owner)
      {
        this.owner = owner;
      }
      
      public IList<Lazy<IPageViewModel>> WithDescription(string description)
      {
        owner.Add(
          () => (TPageViewModel)IoC.Get<TPageViewModel>(Model, owner.LazyModel.Value, PageViewContext, IoC.Get<IPageViewContext>(Description, description)));

        return owner.Pages;
      }

      public IList<Lazy<IPageViewModel>> WithPageViewContextOfType<TPageViewContext>()
        where TPageViewContext : IPageViewContext
      {
        owner.Add(
          () => (TPageViewModel)IoC.Get<TPageViewModel>(Model, owner.LazyModel.Value, PageViewContext, IoC.Get<TPageViewContext>()));

        return owner.Pages;
      }

      public IList<Lazy<IPageViewModel>> WithPageViewContextOfType<TPageViewContext>(
        string description) where TPageViewContext : IPageViewContext
      {
        owner.Add(
          () =>
          (TPageViewModel)IoC.Get<TPageViewModel>(Model, owner.LazyModel.Value, PageViewContext, IoC.Get<TPageViewContext>(Description, description)));

        return owner.Pages;
      }

      public IList<Lazy<IPageViewModel>> WithDialogViewContextOfType<TDialogViewContext>()
        where TDialogViewContext : IEmbeddedPageViewContext
      {
        owner.Add(
          () =>
          IoC.Get<IPageEmbeddedDialogViewModel>(
            PageVm,
            (TPageViewModel)
            IoC.Get<TPageViewModel>(Model, owner.LazyModel.Value, PageViewContext, IoC.Get<TDialogViewContext>())));

        return owner.Pages;
      }

      public IList<Lazy<IPageViewModel>> WithContextDetailsOf(string description, bool canCancel = false, bool canPrevious = false, bool canNext = false, bool canFinish = false)
      {
        owner.Add(
          () =>
          (TPageViewModel)
          IoC.Get<TPageViewModel>(Model, owner.LazyModel.Value, PageViewContext, IoC.Get<IEmbeddedPageViewContext>(Description, description, CanCancel, canCancel, CanPrevious, canPrevious, CanNext, canNext, CanFinish, canFinish)));

        return owner.Pages;
      }
    }
    /// <summary>
    /// Holds the growing page list and the shared model. Every page factory reads LazyModel.Value
    /// and Lazy caches its result, so all pages from one builder share one model instance, created
    /// along with the first page built.
    /// </summary>
    internal sealed class WizardPagesBuilder<TModel> : IWizardPagesBuilder
    {
      private const string DialogVm = "dialogVm";
      private const string CloseWizardOnOK = "closeWizardOnOK";

      internal WizardPagesBuilder(TModel model)
      {
        // The instance is captured in a closure so that it fits the same Lazy<TModel> shape as the
        // other constructors; no resolution takes place.
        Func<TModel> func = () => model;

        Pages = new List<Lazy<IPageViewModel>>();
        LazyModel = new Lazy<TModel>(func);
      }

      internal WizardPagesBuilder(Lazy<TModel> model)
      {
        Pages = new List<Lazy<IPageViewModel>>();
        LazyModel = model;
      }

      /// <summary>
      /// The IoC.Get&lt;TModel&gt; method group becomes the Lazy factory, so the model is resolved
      /// on first use, not when the builder is created.
      /// </summary>
      internal WizardPagesBuilder()
        :
          this(new Lazy<TModel>(IoC.Get<TModel>))
      {
      }

      internal List<Lazy<IPageViewModel>> Pages { get; private set; }

      internal Lazy<TModel> LazyModel { get; private set; }

      public IPageBuilder AddPageOfType<TPageViewModel>() where TPageViewModel : IPageViewModel
      {
        return new PageBuilder<TModel, TPageViewModel>(this);
      }

      public IWizardPagesBuilder AddPageWithDefaultContext<TPageViewModel>() where TPageViewModel : IPageViewModel
      {
        // The context comes from IoC.Get<IPageViewContext>() with no name/value pairs, and the
        // call stays on this builder so more pages can follow.
        Add(
          () =>
          (TPageViewModel)
          IoC.Get<TPageViewModel>(Model, LazyModel.Value, PageViewContext, IoC.Get<IPageViewContext>()));

        return this;
      }

      public IBrowserPageBuilder AddBrowserPageOfType<TPageViewModel>()
        where TPageViewModel : IPageViewModel, IHandlesABrowserDialog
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

      public IFinishEmbeddedPageBuilder AddEmbeddedDialogPageThatDisplaysADialogOfType<TPageViewModel>()
        where TPageViewModel : IPageViewModel
      {
        return new FinishEmbeddedPageBuilder<TModel, TPageViewModel>(this);
      }
      
      public IWizardPagesBuilder AddDialogLauncherPageThatDisplaysADialogOfType<TDialogViewModel>()
        where TDialogViewModel : IDialogPageViewModel
      {
        // closeWizardOnOK is false for a launcher in the middle of the wizard and true in the
        // closing variant below; the dialog view model receives only the model.
        Add(
          () =>
          IoC.Get<IPageDialogLauncherViewModel>(DialogVm,
            IoC.Get<TDialogViewModel>(Model, LazyModel.Value), CloseWizardOnOK, false));

        return this;
      }

      public IList<Lazy<IPageViewModel>> EndWithDialogLauncherPageThatDisplaysADialogOfType<TDialogViewModel>()
        where TDialogViewModel : IDialogPageViewModel
      {
        Add(
          () =>
          IoC.Get<IPageDialogLauncherViewModel>(DialogVm,
            IoC.Get<TDialogViewModel>(Model, LazyModel.Value), CloseWizardOnOK, true));

        return Pages;
      }

      /// <summary>
      /// This and EndsWithPageOfType return the same FinishPageBuilder, so they differ only in the
      /// name the caller uses.
      /// </summary>
      public IFinishPageBuilder EndWithEmbeddedDialogPageWithDialogOfType<TPageViewModel>()
        where TPageViewModel : IPageViewModel
      {
        return new FinishPageBuilder<TModel, TPageViewModel>(this);
      }

      public IFinishPageBuilder EndsWithPageOfType<TPageViewModel>() where TPageViewModel : IPageViewModel
      {
        return new FinishPageBuilder<TModel, TPageViewModel>(this);
      }

      public IList<Lazy<IPageViewModel>> EndsWithFinishPageWithDescription(string description, bool previousButtonDisabled = false)
      {
        // Added directly rather than through Add, and without the model. canPrevious is the
        // inverse of the flag, so the default previousButtonDisabled = false gives canPrevious
        // true.
        Pages.Add(
          new Lazy<IPageViewModel>(
            () =>
            IoC.Get<IPageFinishedOKViewModel>(PageViewContext, IoC.Get<IPageViewContext>(Description, description), CanPrevious, !previousButtonDisabled)));
        
        return Pages;
      }

      internal IWizardPagesBuilder Add(Func<IPageViewModel> func)
      {
        // Wrapping each factory in a Lazy means each page view model is created at most once, on
        // the first read of Pages[i].Value during navigation, not while the list is built.
        Pages.Add(new Lazy<IPageViewModel>(func));

        return this;
      }
    }
    #endregion Nested classes

    #region Nested interfaces
    protected internal interface IBrowserPageBuilder
    {
      IBrowserPageBuilder WithDescription(string description);

      IWizardPagesBuilder AndBrowserTitle(string title);
    }

    /// <summary>
    /// IConstructorParameter and IConstructorValue split Set and ToValue so that the name has to be
    /// given before the value.
    /// </summary>
    protected internal interface IConstructorParameter
    {
      IConstructorValue Set(string name);
    }

    protected internal interface IConstructorValue
    {
      IWizardPagesBuilder ToValue(object value);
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
      IWizardPagesBuilder WithDialogViewContextOfType<TDialogViewContext>()
        where TDialogViewContext : IEmbeddedPageViewContext;

      IWizardPagesBuilder WithContextDetailsOf(string description, bool canCancel = false, bool canPrevious = false, bool canNext = false, bool canFinish = false);
    }

    protected internal interface IFinishPageBuilder
    {
      IList<Lazy<IPageViewModel>> WithDescription(string description);

      IList<Lazy<IPageViewModel>> WithPageViewContextOfType<TPageViewContext>()
        where TPageViewContext : IPageViewContext;

      IList<Lazy<IPageViewModel>> WithPageViewContextOfType<TPageViewContext>(string description)
        where TPageViewContext : IPageViewContext;

      IList<Lazy<IPageViewModel>> WithDialogViewContextOfType<TDialogViewContext>()
        where TDialogViewContext : IEmbeddedPageViewContext;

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

      IWizardPagesBuilder WithPageViewContextOfType<TPageViewContext>()
        where TPageViewContext : IPageViewContext;

      IWizardPagesBuilder WithPageViewContextOfType<TPageViewContext>(string description, params string[] options)
        where TPageViewContext : IPageViewContext;

      IWizardPagesBuilder WithContextDetailsOf(string description, bool canCancel = false, bool canPrevious = false, bool canNext = false, bool canFinish = false);
    }

    /// <summary>
    /// Entry interface returned by MakeWizard; each method yields the pages builder, or
    /// IConstructorParameter when the model needs a named value.
    /// </summary>
    protected internal interface IWizardBuilder
    {
      IWizardPagesBuilder WithModelOfType<TModel>(TModel model);

      IWizardPagesBuilder WithModelOfType<TModel>();

      IWizardPagesBuilder WithModelOfType<TModel>(Lazy<TModel> model);

      IConstructorParameter WithInitialisedModelOfType<TModel>();
    }

    /// <summary>
    /// Methods returning IWizardPagesBuilder continue the chain; those returning a page list or
    /// IFinishPageBuilder close it with the last page.
    /// </summary>
    protected internal interface IWizardPagesBuilder
    {
      IPageBuilder AddPageOfType<TPageViewModel>() where TPageViewModel : IPageViewModel;

      IWizardPagesBuilder AddPageWithDefaultContext<TPageViewModel>() where TPageViewModel : IPageViewModel;

      IBrowserPageBuilder AddBrowserPageOfType<TPageViewModel>()
        where TPageViewModel : IPageViewModel, IHandlesABrowserDialog;

      IOptionsPageBuilder AddSimpleOptionsPage();

      IDownloadProgressPageBuilder AddDownloadProgressPageWithDescription(string description);

      IFinishEmbeddedPageBuilder AddEmbeddedDialogPageThatDisplaysADialogOfType<TPageViewModel>()
        where TPageViewModel : IPageViewModel;

      IWizardPagesBuilder AddDialogLauncherPageThatDisplaysADialogOfType<TDialogViewModel>()
        where TDialogViewModel : IDialogPageViewModel;

      IFinishPageBuilder EndsWithPageOfType<TPageViewModel>() where TPageViewModel : IPageViewModel;

      IList<Lazy<IPageViewModel>> EndWithDialogLauncherPageThatDisplaysADialogOfType<TDialogViewModel>()
        where TDialogViewModel : IDialogPageViewModel;

      IFinishPageBuilder EndWithEmbeddedDialogPageWithDialogOfType<TPageViewModel>()
        where TPageViewModel : IPageViewModel;

      IList<Lazy<IPageViewModel>> EndsWithFinishPageWithDescription(string description, bool previousButtonDisabled = false);
    }
    #endregion Nested interfaces
  }
}
