/*
 * Describes a report wizard as an ordered list of lazily built pages that ends with a print
 * preview page followed by a report notes page. A subclass builds the list through a fluent chain:
 * BuildReportWizard, then WithModelOfType to choose the model, then any number of Add calls, then
 * one End call that appends the two closing pages and returns the list. No page or model is
 * created until a page's Lazy value is read, and the pages of one builder then share the single
 * model from the model Lazy. Next on the last page steps back one page instead of running the base
 * navigation.
 */
using System;
using System.Collections.Generic;
using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.BL;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.PL.Pages.Generic;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.PL.WizardDefinitions;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.UI.ViewContexts;

namespace Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.WizardDefinitions
{
    public class ReportWizardDefinition<T> : WizardDefinitionBase
    {
        /// <summary>
        /// Keys passed in name and value pairs to the IoC.Get calls below: Model before the model,
        /// PageViewContext before the view context, and Description and Options before the view
        /// context's inputs.
        /// </summary>
        private const string Model = "model";
        private const string PageViewContext = "pageViewContext";
        private const string Description = "description";
        private const string Options = "options";

        /// <summary>
        /// Set only by the internal constructor; the protected constructor leaves it null, and
        /// InitialisePages then returns null unless a subclass overrides it.
        /// </summary>
        private readonly IList<Lazy<IPageViewModel>> pages;

        protected ReportWizardDefinition(WizardDefinitionBase previousVmd)
            : base(previousVmd)
        {
        }

        // Do not remove
        internal ReportWizardDefinition(WizardDefinitionBase previousVmd, T model, IList<Lazy<IPageViewModel>> pages, IPageViewContext rptPrintPreviewPageViewContext)
            :this(previousVmd)
        {
            // The caller's list is kept and extended in place, so a list of 3 pages becomes 5,
            // with the preview at index 3 and the notes at index 4.
            this.pages = pages;
            // The model and view context are captured now, but each page view model is resolved
            // only when its Lazy is first read.
            this.pages.Add(new Lazy<IPageViewModel>(() => IoC.Get<IPagePrintPreviewViewModel>(Model, model, PageViewContext, rptPrintPreviewPageViewContext)));
            this.pages.Add(new Lazy<IPageViewModel>(() => IoC.Get<IPageReportNotesViewModel>(Model, model)));
        }

        protected override IList<Lazy<IPageViewModel>> InitialisePages()
        {
            return pages;
        }

        public override Tuple<IWizardDefinition, IPageViewModel> Next()
        {
            // Applies only on the last page: with 5 pages and CurrentPageIndex 4, the index drops
            // to 3 and the page at index 3 is returned with this same definition, so Next from the
            // notes page goes back to the page before it.
            if (CurrentPageIndex + 1 == Pages.Count)
            {
                CurrentPageIndex -= 1;

                var tmpVm = Pages[CurrentPageIndex].Value;
                return new Tuple<IWizardDefinition, IPageViewModel>(this, tmpVm);
            }
            return base.Next();
        }

        protected static IWizardOptionBuilder BuildReportWizard()
        {
            // Each call returns a new builder, so separate wizards never share a page list.
            return new ReportWizardBuilder();
        }

        protected interface IWizardOptionBuilder
        {
            IWizardOptionPageAdder WithModelOfType<TModel>()
                where TModel : IHandlesReports;
        }

        protected internal interface IWizardOptionPageAdder
        {
            IWizardOptionPageAdder AddPageWithViewContextOfType
                <TPageViewModel,
                 TPageViewContext>()
                where TPageViewModel : IPageViewModel
                where TPageViewContext : IPageViewContext;

            IWizardOptionPageAdder AddPageWithViewContextOfType
                <TPageViewModel,
                 TPageViewContext>(string description)
                where TPageViewModel : IPageViewModel
                where TPageViewContext : IPageViewContext;

            IWizardOptionPageAdder AddPageOfTypeWithDescription<TPageViewModel>(string description)
                where TPageViewModel : IPageViewModel;

            IWizardOptionPageAdder AddSimpleOptionsPageWithDescriptionAndOptions(string description,
                                                                                 params string[] options);


            IWizardOptionPageAdder AddPageOfType<TPageViewModel>()
                where TPageViewModel : IPageViewModel;

            IList<Lazy<IPageViewModel>> EndWithReportWizardEndPagesWithViewContextOfType<TReportPrintPreviewPvContext>()
                where TReportPrintPreviewPvContext : IPageViewContext;

            IList<Lazy<IPageViewModel>> EndWithReportWizardEndPagesWithDescription(string description);
        }
        
        /// <summary>
        /// One object implements both steps, so every step returns this and all calls append to one
        /// list.
        /// </summary>
        private sealed class ReportWizardBuilder : IWizardOptionBuilder, IWizardOptionPageAdder
        {
            private List<Lazy<IPageViewModel>> Pages { get; set; }
            private Lazy<IHandlesReports> LazyModel { get; set; }

            internal ReportWizardBuilder()
            {
                Pages = new List<Lazy<IPageViewModel>>();
            }

            public IWizardOptionPageAdder WithModelOfType<TModel>()
                where TModel : IHandlesReports
            {
                // Only the resolution is deferred: the Lazy calls IoC.Get once on first use and
                // then keeps the result, so every page from this builder receives the same model
                // instance.
                LazyModel = new Lazy<IHandlesReports>(() => IoC.Get<TModel>());
                return this;
            }

            public IWizardOptionPageAdder AddPageWithViewContextOfType
                <TPageViewModel,
                 TPageViewContext>()
                where TPageViewModel : IPageViewModel
                where TPageViewContext : IPageViewContext
            {
                // LazyModel is read when the page is created, not when it is added, so
                // WithModelOfType only has to run before any page value is read; if it never ran,
                // LazyModel is null at that point and creating the page throws. The view context
                // is resolved with no arguments.
                Pages.Add(new Lazy<IPageViewModel>(() =>
                                                   IoC.Get
                                                       <TPageViewModel>
                                                       (Model,
                                                        LazyModel.Value,
                                                        PageViewContext,
                                                        IoC
                                                            .Get
                                                            <TPageViewContext>())));
                return this;
            }

            public IWizardOptionPageAdder AddPageWithViewContextOfType
                <TPageViewModel,
                 TPageViewContext>(string description)
                where TPageViewModel : IPageViewModel
                where TPageViewContext : IPageViewContext
            {
                // Same as the overload above, except that the view context is resolved with the
                // description passed under the Description key.
                Pages.Add(new Lazy<IPageViewModel>(() =>
                                                   IoC.Get
                                                       <TPageViewModel>
                                                       (Model,
                                                        LazyModel.Value,
                                                        PageViewContext,
                                                        IoC
                                                            .Get
                                                            <TPageViewContext>
                                                            (Description,
                                                             description))));
                return this;
            }

            public IWizardOptionPageAdder AddPageOfTypeWithDescription<TPageViewModel>(string description)
                where TPageViewModel : IPageViewModel
            {
                // The page type is generic here, but the view context is always resolved as the
                // plain IPageViewContext interface.
                Pages.Add(new Lazy<IPageViewModel>(() =>
                                                   IoC.Get
                                                       <TPageViewModel>
                                                       (Model,
                                                        LazyModel.Value,
                                                        PageViewContext,
                                                        IoC
                                                            .Get<IPageViewContext>
                                                            (Description,
                                                             description))));
                return this;
            }

            public IWizardOptionPageAdder AddSimpleOptionsPageWithDescriptionAndOptions(string description,
                                                                                        params string[] options)
            {
                // The description and the whole options array go to one option view context; for
                // example, ("Format", "PDF", "CSV") passes description "Format" and an array of
                // two options.
                Pages.Add(new Lazy<IPageViewModel>(() =>
                                                   IoC.Get<IPageSimpleRadioArrayViewModel>(Model,
                                                                                           LazyModel.Value,
                                                                                           PageViewContext,
                                                                                           IoC
                                                                                               .Get<IOptionPageViewContext>
                                                                                               (Description,
                                                                                                description,
                                                                                                Options,
                                                                                                options))));
                return this;
            }

            public IWizardOptionPageAdder AddPageOfType<TPageViewModel>()
                where TPageViewModel : IPageViewModel
            {
                // Passes only the model, so no view context is created for this page.
                Pages.Add(new Lazy<IPageViewModel>(() =>
                                                   IoC.Get<TPageViewModel>(Model, LazyModel.Value)));
                return this;
            }

            public IList<Lazy<IPageViewModel>> EndWithReportWizardEndPagesWithViewContextOfType<TReportPrintPreviewPvContext>()
                where TReportPrintPreviewPvContext : IPageViewContext
            {
                // The closing pages are appended after every page added so far, so the preview and
                // the notes are the last two entries of the returned list.
                Pages.Add(new Lazy<IPageViewModel>(() => IoC.Get<IPagePrintPreviewViewModel>(Model, LazyModel.Value, PageViewContext, IoC.Get<TReportPrintPreviewPvContext>())));
                Pages.Add(new Lazy<IPageViewModel>(() => IoC.Get<IPageReportNotesViewModel>(Model, LazyModel.Value)));

                // Returns the builder's own list; two Add calls followed by this End call give
                // four entries.
                return Pages;
            }

            public IList<Lazy<IPageViewModel>> EndWithReportWizardEndPagesWithDescription(string description)
            {
                // The same closing pages, but the preview's view context is the plain interface
                // built from the description instead of a given context type.
                Pages.Add(new Lazy<IPageViewModel>(() => IoC.Get<IPagePrintPreviewViewModel>(Model, LazyModel.Value, PageViewContext, IoC.Get<IPageViewContext>(Description,description))));
                Pages.Add(new Lazy<IPageViewModel>(() => IoC.Get<IPageReportNotesViewModel>(Model, LazyModel.Value)));

                return Pages;
            }
        }
    }
}
