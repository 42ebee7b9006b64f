/*
 * Builds report wizards from lazily created pages. BuildReportWizard starts a fluent builder that
 * first takes the model type, then collects pages as Lazy factories. Each factory resolves its
 * view model, and any view context, from IoC when first read. A list comes out only through the
 * End methods, which append a print-preview page and then a report-notes page. The internal
 * constructor appends the same closing pair to the list it is given, and InitialisePages hands
 * that list to the base class. Next keeps the wizard from running past its final page.
 */
using System;
using System.Collections.Generic;
using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
using Fenmerex.WP.Frameworks.WizardFrameworkNet6.Contracts.BL;
using Fenmerex.WP.Frameworks.WizardFrameworkNet6.Contracts.PL.Pages.Generic;
using Fenmerex.WP.Frameworks.WizardFrameworkNet6.Contracts.PL.WizardDefinitions;
using Fenmerex.WP.Frameworks.WizardFrameworkNet6.Contracts.UI.ViewContexts;

namespace Fenmerex.WP.Frameworks.WizardFrameworkNet6.Libraries.PL.Base.WizardDefinitions
{
    public class ReportWizardDefinition<T> : WizardDefinitionBase
    {
        #region Private State

        /// <summary>
        /// Page factories in wizard order. This field is assigned only by the internal constructor,
        /// so it stays null when only the protected constructor runs.
        /// </summary>
        private readonly IList<Lazy<IPageViewModel>> pages;

        /// <summary>
        /// These are argument keys, each followed by its value, in the IoC.Get calls that resolve
        /// page view models and view contexts.
        /// </summary>
        private const string Model = "model";
        private const string PageViewContext = "pageViewContext";
        private const string Description = "description";
        private const string Options = "options";

        #endregion


        #region Constructors

        protected ReportWizardDefinition(WizardDefinitionBase previousVmd) : base(previousVmd)
        {
        }

        /// <summary>
        /// Appends the preview and notes pages to the caller's list itself, not to a copy, so the
        /// caller sees them too. The list must accept Add; an array would throw
        /// NotSupportedException. Both pages get the model passed here, and neither is resolved
        /// until its Lazy is first read.
        /// </summary>
        internal ReportWizardDefinition(WizardDefinitionBase previousVmd, T model, IList<Lazy<IPageViewModel>> pages, 
            IPageViewContext rptPrintPreviewPageViewContext)
            : this(previousVmd)
        {
            this.pages = pages;
            this.pages.Add(new Lazy<IPageViewModel>(() => IoC.Get<IPagePrintPreviewViewModel>(Model, model, PageViewContext, rptPrintPreviewPageViewContext)));
            this.pages.Add(new Lazy<IPageViewModel>(() => IoC.Get<IPageReportNotesViewModel>(Model, model)));
        }
        #endregion

        #region Protected Overidden Function - Initialise Pages

        /// <summary>
        /// Gives the base class the list that the internal constructor filled.
        /// </summary>
        protected override IList<Lazy<IPageViewModel>> InitialisePages() => this.pages;

        #endregion 

        #region Protected Overidden Function - Next Page

        public override Tuple<IWizardDefinition, IPageViewModel> Next()
        {
            // On the last page Next does not advance: it moves the index back one and returns that
            // page. Example: with four pages and CurrentPageIndex 3 (the notes page, when the
            // internal constructor built the list), the index becomes 2 and the preview page is
            // returned. Otherwise the base class decides.
            if (this.CurrentPageIndex + 1 == this.Pages.Count)
            {
                this.CurrentPageIndex -= 1;
                // Reading Value resolves the page from IoC on first use; later reads return the
                // same instance.
                var pageVm = this.Pages[this.CurrentPageIndex].Value;
                return new Tuple<IWizardDefinition, IPageViewModel>(this, pageVm);
            }

            return base.Next();
        }

        #endregion

        #region Protected Functions - Build Report Wizard

        /// <summary>
        /// Entry point of the chain. Because it returns IWizardOptionBuilder, WithModelOfType must
        /// be called before any page can be added.
        /// </summary>
        protected static IWizardOptionBuilder BuildReportWizard()
        {
            return new ReportWizardBuilder();
        }

        #endregion

        #region Protected Interfaces

        protected interface IWizardOptionBuilder
        {
            IWizardOptionPageAdder WithModelOfType<TModel>() where TModel : IHandlesReports;
        }

        /// <summary>
        /// public so AddPagesTo() of wizard derived impl may use. An 
	    /// alternative arrangement would be for base.AddPages() to take a collabroating 
	    /// strategy to add pages via protected members of this class. As is, base.AddPages is
	    /// responsible for the existence of all pages in a report wizard. 
	    /// IoC container should not be specified within report wizard
        /// derived custome defn class of base report wizard defnition
        /// 
        /// WithModelOfType define to protected to prevent Wizard impl definition from
        /// specifying IoC container atm.
        /// </summary>
        protected internal interface IWizardOptionPageAdder
        {
            IWizardOptionPageAdder AddPageWithViewContextOfType<TPageViewModel, TPageViewContext>() where TPageViewModel : IPageViewModel
                where TPageViewContext : IPageViewContext;

            IWizardOptionPageAdder AddPageWithViewContextOfType<TPageViewModel, TPageViewContext>(string description)
                where TPageViewModel : IPageViewModel where TPageViewContext : IPageViewContext;

            IWizardOptionPageAdder AddPageOfTypeWithDescription<TPageViewModel>(string description)
                where TPageViewModel : IPageViewModel;

            IWizardOptionPageAdder AddSimpleOptionsPageWithDescriptionAndOptions(string description,params string[] options);

            IWizardOptionPageAdder AddPageOfType<TPageViewModel>() where TPageViewModel : IPageViewModel;
            /// <summary>
            /// neither model nor description are modifiable below, puts the cartwheel on 
            /// force assuming default model and description property state 
            /// </summary>
            IList<Lazy<IPageViewModel>> EndWithReportWizardEndPagesWithViewContextOfType<TReportPrintPreviewPvContext>()
                where TReportPrintPreviewPvContext : IPageViewContext;
            IList<Lazy<IPageViewModel>> EndWithReportWizardEndPagesWithDescription(string description);
        }
        #endregion

        #region ReportWizardBuilder
        /// <summary>
        /// A single object implements both stages of the chain, so WithModelOfType returns this.
        /// Every page lambda reads LazyModel from this instance at the moment the lambda runs, not
        /// when the page is added.
        /// </summary>
        private sealed class ReportWizardBuilder : IWizardOptionBuilder, IWizardOptionPageAdder
        {
            #region Private State

            /// <summary>
            /// Grows with each Add call. The End methods return this same list, not a copy.
            /// </summary>
            private List<Lazy<IPageViewModel>> Pages { get; set; }

            /// <summary>
            /// Set by WithModelOfType and read by every page lambda, so it must be set before any
            /// page's Value is read; the interface order ensures that. Because there is one Lazy,
            /// the model is resolved by the first page evaluated and then shared by all pages.
            /// </summary>
            private Lazy<IHandlesReports> LazyModel { get; set; }

            #endregion

            #region Construction

            internal ReportWizardBuilder()
            {
                this.Pages = new List<Lazy<IPageViewModel>>();
            }

            #endregion


            #region IWizardOptionBuilder impl
            /// <summary>
            /// just mixing it up - WithModelOfType is polymorphic through its generic typearg
            /// since many PLs require same model - caller needs only specify it once.
            /// </summary>
            public IWizardOptionPageAdder WithModelOfType<TModel>() where TModel : IHandlesReports
            {
                // IoC.Get<TModel> runs only when a page first asks for the model.
                this.LazyModel = new Lazy<IHandlesReports>(() => IoC.Get<TModel>());
                return this;
            }

            #endregion

            #region IWizardOptionPagerAdder impl
            public IWizardOptionPageAdder AddPageWithViewContextOfType<TPageViewModel, TPageViewContext>()
                where TPageViewModel : IPageViewModel
                where TPageViewContext : IPageViewContext
            {
                // Both the view context and the page view model are resolved inside the lambda, so
                // neither exists until this page's Lazy is read. The view context is resolved with
                // no arguments.
                this.Pages.Add(new Lazy<IPageViewModel>(() =>
                    IoC.Get<TPageViewModel>(Model,this.LazyModel.Value, 
                        PageViewContext, IoC.Get<TPageViewContext>())));
                return this;
            }
            public IWizardOptionPageAdder AddPageWithViewContextOfType<TPageViewModel, TPageViewContext>(
                string description)
                where TPageViewModel : IPageViewModel
                where TPageViewContext : IPageViewContext
            {
                // Same as the overload above, except that the view context is resolved with the
                // description under the Description key.
                this.Pages.Add(new Lazy<IPageViewModel>(() =>
                    IoC.Get<TPageViewModel>(Model,this.LazyModel.Value, 
                        PageViewContext, IoC.Get<TPageViewContext>(Description, description))));
                return this;
                
            }

            public IWizardOptionPageAdder AddPageOfTypeWithDescription<TPageViewModel>(string description) where TPageViewModel : IPageViewModel
            {
                // The view context type is fixed to IPageViewContext; only the page view model
                // type varies.
                this.Pages.Add(new Lazy<IPageViewModel>(() =>
                    IoC.Get<TPageViewModel>(Model,this.LazyModel.Value, 
                        PageViewContext, IoC.Get<IPageViewContext>(Description, description))));
                return this;
            }

            public IWizardOptionPageAdder AddSimpleOptionsPageWithDescriptionAndOptions(string description, params string[] options)
            {
                // Always resolves IPageSimpleRadioArrayViewModel. Its IOptionPageViewContext
                // receives both the description and the options array.
                this.Pages.Add(new Lazy<IPageViewModel>(() =>
                    IoC.Get<IPageSimpleRadioArrayViewModel>(Model,this.LazyModel.Value, 
                        PageViewContext, IoC.Get<IOptionPageViewContext>(Description,description,Options,options))));
                return this;
            }

            public IWizardOptionPageAdder AddPageOfType<TPageViewModel>() where TPageViewModel : IPageViewModel
            {
                // Resolves the page with the model only; no view context key is passed.
                this.Pages.Add(new Lazy<IPageViewModel>(() => IoC.Get<TPageViewModel>(Model,this.LazyModel.Value)));
                return this;
            }

            public IList<Lazy<IPageViewModel>> EndWithReportWizardEndPagesWithViewContextOfType<TReportPrintPreviewPvContext>() where TReportPrintPreviewPvContext : IPageViewContext
            {
                // Appends the preview page, whose view context has the given type, and then the
                // notes page. So in the returned list notes is last and preview is second to last.
                this.Pages.Add(new Lazy<IPageViewModel>(() =>
                    IoC.Get<IPagePrintPreviewViewModel>(Model,this.LazyModel.Value, 
                        PageViewContext, IoC.Get<TReportPrintPreviewPvContext>())));

                this.Pages.Add(new Lazy<IPageViewModel>(() => IoC.Get<IPageReportNotesViewModel>(Model,this.LazyModel.Value)));

                return Pages;
            }

            public IList<Lazy<IPageViewModel>> EndWithReportWizardEndPagesWithDescription(string description)
            {
                // Same closing pair as above, but the preview's view context is a plain
                // IPageViewContext resolved with the description.
                this.Pages.Add(new Lazy<IPageViewModel>(() =>
                    IoC.Get<IPagePrintPreviewViewModel>(Model,this.LazyModel.Value, 
                        PageViewContext, IoC.Get<IPageViewContext>(Description, description))));

                this.Pages.Add(new Lazy<IPageViewModel>(() => IoC.Get<IPageReportNotesViewModel>(Model,this.LazyModel.Value)));

                return Pages;
            }

 

            #endregion
        }

        #endregion
    }
}
