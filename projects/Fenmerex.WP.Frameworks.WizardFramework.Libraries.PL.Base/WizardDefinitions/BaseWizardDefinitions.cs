using System;
using System.Diagnostics;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.PL.Pages.Generic;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.PL.WizardDefinitions;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.UI.ViewContexts.Enums;

namespace Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.WizardDefinitions
{
    /// <summary>
    /// Base for a wizard that runs inside a parent; leaving it by Next on the last page, Back from
    /// the first page, or Home resumes whichever definition is on top of the shared WizardStack.
    /// </summary>
    public abstract class SubWizardDefinitionBase<TModel> : WizardDefinitionBase
    {
        private readonly TModel model;

        protected SubWizardDefinitionBase(TModel model) : this(null, model)
        {
        }

        protected SubWizardDefinitionBase(WizardDefinitionBase previousDefinition, TModel model) : base(previousDefinition)
        {
            this.model = model;
        }

        public override Tuple<IWizardDefinition, IPageViewModel> Previous()
        {
            // PreviousCore returning null means there is no earlier page here, so control goes
            // back to the parent's current page; null again if the stack is empty. Leaving so, the
            // wizard unsubscribes, as Next does from its last page.
            var previous = PreviousCore();
            if (previous == null)
                Common.Helpers.CaliburnMicroExtensions.EA.Unsubscribe(this);
            return previous ?? WizardStack.Pop();
        }

        public override Tuple<IWizardDefinition, IPageViewModel> Next()
        {
            // On the last page, Next pops the parent instead of advancing, e.g. with 3 pages and
            // index 2, 2+1 is not below 3. Leaving so, the wizard unsubscribes, as its Home cleanup does:
            // a left wizard still hearing a nested sub-wizard's end would pop the stack a second time.
            if (OnLastStageOfWizard)
                Common.Helpers.CaliburnMicroExtensions.EA.Unsubscribe(this);
            return CurrentPageIndex + 1 < Pages.Count ? base.Next() : WizardStack.Pop();
        }

        public override Tuple<IWizardDefinition, IPageViewModel> Home(bool homeButtonActionIsLastPageOfPreviousWizard, EnumWizardHomeChainAction enumWizardHomeChnAct)
        {
            DoHomeActionCleanup();
            Trace.WriteLine(GetType().Name + "::{SubWizardDefinitionBase}.Home() -> WizardStack detail =");
            int index = 0;
            foreach (IWizardDefinition wizardDefinition in WizardStack.WStack)
            {
                Trace.WriteLine("Wizard #" + index++ + " is " + wizardDefinition.Current().Item1.GetType().Name);
            }
            // Peek throws on an empty stack, so Home expects a parent to have been pushed.
            Trace.WriteLine(GetType().Name + " Popping " + WizardStack.Peek().Item1.GetType().Name + ".Current() from top of sub WizardStack as return Tuple<IWizardDefinition, IPageViewModel> for Home() action.");
            return WizardStack.Pop();
        }

        protected virtual Tuple<IWizardDefinition, IPageViewModel> BaseHome(bool homeButtonActionIsLastPageOfPreviousWizard, EnumWizardHomeChainAction enumWizardHomeChnAct)
        {
            return base.Home(homeButtonActionIsLastPageOfPreviousWizard, enumWizardHomeChnAct);
        }

        protected IWizardPagesBuilder MakeWizard()
        {
            return new WizardPagesBuilder<TModel>(new Lazy<TModel>(() => model));
        }
    }

    public abstract class XSubWizardDefinitionBase<TModel> : SubWizardDefinitionBase<TModel>
    {
        private readonly TModel model;
        protected EnumWizardHomeChainAction WizardHomeChainAction;

        protected XSubWizardDefinitionBase(TModel model) : this(null, model)
        {
        }
        protected XSubWizardDefinitionBase(WizardDefinitionBase previousDefinition, TModel model) : base(previousDefinition, model)
        {
            this.model = model;
        }

        /// <summary>
        /// Restarts the chain: the top definition becomes PreviousDefinition, every other pushed
        /// wizard is dropped, and the stored WizardHomeChainAction replaces the argument.
        /// </summary>
        public override Tuple<IWizardDefinition, IPageViewModel> Home(bool homeButtonActionIsLastPageOfPreviousWizard, EnumWizardHomeChainAction enumWizardHomeChnAct)
        {
            if (WizardStack.Count > 0)
            {
                PreviousDefinition = WizardStack.Pop().Item1;
                WizardStack.Clear();
            }
            else throw new ArgumentOutOfRangeException();

            // Calls the base-class Home through BaseHome, skipping SubWizardDefinitionBase.Home,
            // which would pop the just-cleared stack.
            return base.BaseHome(homeButtonActionIsLastPageOfPreviousWizard, WizardHomeChainAction);
        }
    }
}
