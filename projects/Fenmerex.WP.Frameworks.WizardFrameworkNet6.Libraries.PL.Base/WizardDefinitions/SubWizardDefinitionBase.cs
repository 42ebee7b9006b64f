/*
 * Base for wizards nested inside another wizard. Each one holds a single model, builds its pages
 * around it through MakeWizard, and leaves through WizardStack. Previous and Next step normally
 * while pages remain. When PreviousCore returns null or the last page is reached, they pop the
 * stack, so control resumes at the wizard and page stored there. Home pops one entry after
 * cleanup. The X variant instead keeps only the top entry as PreviousDefinition, clears the stack
 * and runs the base-class home logic through BaseHome.
 */
using System;
using System.Diagnostics;
using Fenmerex.WP.Frameworks.WizardFrameworkNet6.Contracts.PL.Pages.Generic;
using Fenmerex.WP.Frameworks.WizardFrameworkNet6.Contracts.PL.WizardDefinitions;
using Fenmerex.WP.Frameworks.WizardFrameworkNet6.Contracts.UI.ViewContexts.Enums;

namespace Fenmerex.WP.Frameworks.WizardFrameworkNet6.Libraries.PL.Base.WizardDefinitions
{
    public abstract class SubWizardDefinitionBase<TModel> : WizardDefinitionBase
    {
        #region Private State
        private readonly TModel model;
        #endregion

        #region Constructor
        protected SubWizardDefinitionBase(TModel model) : this(null, model)
        {
        }

        protected SubWizardDefinitionBase(WizardDefinitionBase previousDefinition, TModel model) :
            base(previousDefinition)
        {
            this.model = model;
        }
        #endregion

        #region Public Overrides of WizardDefinitionBase
        public override Tuple<IWizardDefinition, IPageViewModel> Previous()
        {

            // A null from PreviousCore means this wizard cannot step back on its own, so the
            // stack's top entry becomes the result.
            var result = this.PreviousCore() ??
                         WizardStack.Pop();
            return result;
        }

        public override Tuple<IWizardDefinition, IPageViewModel> Next()
        {
            // Example with 3 pages: at index 0 or 1 the base class advances; at index 2 the stack
            // is popped instead of moving past the end.
            if (this.CurrentPageIndex + 1 < this.Pages.Count)
                return base.Next();
            return WizardStack.Pop();
        }

        public override Tuple<IWizardDefinition, IPageViewModel> Home(bool homeButtonActionIsLastPageOfPreviousWizard, EnumWizardHomeChainAction enumWizardHomeChnAct)
        {
            // sub wizard home action achieves same end result as user pressing previous button until we pop into the
            // wizard whose home button was pressed
            this.DoHomeActionCleanup();
            

            // Tracing only: lists each stacked wizard's current definition type, then the type
            // about to be popped.
            Trace.WriteLine(this.GetType().Name+"::{SubWizardDefinitionBase}.Home() -> WizardStack detail =");
            var ctr = 0;
            foreach (var wizard in WizardStack.WStack) Trace.WriteLine("Wizard #" + ctr++ + " is " + wizard.Current().Item1.GetType().Name);

            Trace.WriteLine(this.GetType().Name + " Popping " + WizardStack.Peek().Item1.GetType().Name + ".Current() from top of sub WizardStack as return Tuple<IWizardDefinition, IPageViewModel> for Home() action.");
            return WizardStack.Pop();
        }

        /// <summary>
        /// Lets derived classes reach WizardDefinitionBase.Home without running the popping
        /// override above; the X variant depends on this.
        /// </summary>
        protected virtual Tuple<IWizardDefinition, IPageViewModel> BaseHome(bool homeButtonActionIsLastPageOfPreviousWizard, EnumWizardHomeChainAction enumWizardHomeChnAct)
        {
            return base.Home(homeButtonActionIsLastPageOfPreviousWizard, enumWizardHomeChnAct);
        }
        #endregion

        #region Protected Overrides of WizardDefinitionBase

        protected WizardDefinitionBase.IWizardPagesBuilder MakeWizard()
        {
            // Wraps the model this wizard already holds in a Lazy, so the builder gets this
            // wizard's instance rather than resolving a new one.
            return new WizardDefinitionBase.WizardPagesBuilder<TModel>(new Lazy<TModel>(() => model));
        }
        #endregion
    }

    public abstract class XSubWizardDefinitionBase<TModel> : SubWizardDefinitionBase<TModel>
    {
        #region Private State
        private readonly TModel model;
        /// <summary>
        /// Passed to BaseHome in place of the Home argument. Unless a derived class assigns it, it
        /// holds the enum's default value.
        /// </summary>
        protected EnumWizardHomeChainAction WizardHomeChainAction;
        #endregion

        protected XSubWizardDefinitionBase(TModel model) : this(null, model)
        {
        }

        protected XSubWizardDefinitionBase(WizardDefinitionBase previousDefinition, TModel model) :
            base(previousDefinition, model)
        {
            this.model = model;
        }


        public override  Tuple<IWizardDefinition, IPageViewModel> Home(bool homeButtonActionIsLastPageOfPreviousWizard, EnumWizardHomeChainAction enumWizardHomeChnAct)
        // sub wizard home action achieves same end result as user pressing previous button until we pop into the
        // wizard whose home button was pressed
        {
            // Keeps the top stack entry as the definition to return to and discards the rest. An
            // empty stack throws before any home logic runs.
            if (WizardStack.Count > 0)
            {
                this.PreviousDefinition = WizardStack.Pop().Item1;
                WizardStack.Clear();
            }
            else
            {
                throw new ArgumentOutOfRangeException();
            }
            // base.BaseHome calls WizardDefinitionBase.Home directly, so the stack-popping Home of
            // SubWizardDefinitionBase does not run. The enumWizardHomeChnAct argument is not used
            // here.
            return base.BaseHome(homeButtonActionIsLastPageOfPreviousWizard, WizardHomeChainAction);
        }


    }
}
