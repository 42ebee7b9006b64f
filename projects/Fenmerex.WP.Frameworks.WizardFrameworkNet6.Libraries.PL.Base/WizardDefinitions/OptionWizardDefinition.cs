/*
 * Defines an abstract wizard step that shows one radio-array page listing options, where each
 * option pairs a title with a lazily built follow-on wizard definition. Subclasses supply the list
 * through GetOptions, usually by chaining the nested builder from MakeWizard: choose a model type,
 * set a title, add pages, then end with a finish or report method that yields the option tuple.
 * The Options property caches that list on first read. Next stays on this step's page while
 * CurrentPageIndex is -1 and otherwise jumps into the definition stored by SelectedOption, so an
 * option must be selected before the wizard moves past the radio page.
 */
using System;
using System.Collections.Generic;
using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
using Fenmerex.WP.Frameworks.WizardFrameworkNet6.Contracts.BL;
using Fenmerex.WP.Frameworks.WizardFrameworkNet6.Contracts.PL;
using Fenmerex.WP.Frameworks.WizardFrameworkNet6.Contracts.PL.Pages.Generic;
using Fenmerex.WP.Frameworks.WizardFrameworkNet6.Contracts.PL.WizardDefinitions;
using Fenmerex.WP.Frameworks.WizardFrameworkNet6.Contracts.UI.ViewContexts;
using Fenmerex.WP.Resources.Properties;
// ReSharper disable UnusedMethodReturnValue.Global

namespace Fenmerex.WP.Frameworks.WizardFrameworkNet6.Libraries.PL.Base.WizardDefinitions
{
    public abstract class OptionWizardDefinition : WizardDefinitionBase, IOptions
    {
        /// <summary>
        /// Holds the follow-on definition of the chosen option; it stays null until SelectedOption
        /// runs, and Next reads it once the radio page has been shown.
        /// </summary>
        private Lazy<IWizardDefinition> nextSelectedVmd;
        /// <summary>
        /// Cache for the GetOptions result, filled by the Options getter on first access.
        /// </summary>
        private IList<Tuple<string, Lazy<IWizardDefinition>>> options;

        /// <summary>
        /// Called through Options only while the cache is null, so a non-null list is built once
        /// per instance; a null result makes every later read call it again.
        /// </summary>
        public abstract IList<Tuple<string, Lazy<IWizardDefinition>>> GetOptions();

        private string optionsDescription = WPResources.NoResource;

        protected OptionWizardDefinition(WizardDefinitionBase previousDefinition) 
            : base(previousDefinition)
        {

        }

        public IList<Tuple<string, Lazy<IWizardDefinition>>> Options
        {
            get
            {
                options = options ?? GetOptions();
                return options;
            }
        }

        public virtual string OptionsDescription
        {
            get
            {
                return optionsDescription;
            }
            protected set
            {
                optionsDescription = value;
            }
        }

        /// <summary>
        /// This step has exactly one page: a radio-array page view model resolved from IoC on first
        /// access, with this definition passed under the "model" argument so the page can read
        /// Options and report the choice.
        /// </summary>
        protected override IList<Lazy<IPageViewModel>> InitialisePages()
        {
            return new List<Lazy<IPageViewModel>>
                {
                    new Lazy<IPageViewModel>(()=>IoC.Get<IPageRadioArrayViewModel>("model",this))
                };
        }

        /// <summary>
        /// Starts the fluent chain; the nested interfaces allow only the order model type, then
        /// title, then pages, then one terminating End method.
        /// </summary>
        protected IWizardOptionBuilder MakeWizard()
        {
            return new WizardOptionBuilderBuilder(this);
        }

        private sealed class WizardOptionBuilderBuilder : IWizardOptionBuilder
        {
            private readonly OptionWizardDefinition owner;
            internal WizardOptionBuilderBuilder(OptionWizardDefinition owner)
            {
                this.owner = owner;
            }
            public IWizardOptionTitle WithModelOfType<TModel>()
            {
                // The Lazy wraps IoC.Get<TModel> as its factory, so the model is resolved on the
                // first Value read and that same instance is shared by every page and report
                // definition built for this option.
                return new WizardOptionBuilder<TModel>(owner, new Lazy<TModel>(IoC.Get<TModel>));
            }
        }

        private sealed class WizardOptionBuilder<TModel> : IWizardOptionTitle, IWizardOptionPageAdder
        {
            /// <summary>
            /// Argument names under which values are handed to IoC.Get when page view models and
            /// view contexts are resolved.
            /// </summary>
            private const string Model = "model";
            private const string PageViewContext = "pageViewContext";
            private const string Description = "description";

            private readonly OptionWizardDefinition owner;

            internal WizardOptionBuilder(OptionWizardDefinition owner, Lazy<TModel> lazyModel)
            {
                this.owner = owner;
                Pages = new List<Lazy<IPageViewModel>>();
                LazyModel = lazyModel;
            }

            /// <summary>
            /// Pages accumulate in the order the Add methods are called, and this same list is
            /// later passed to the wizard definition the option builds.
            /// </summary>
            private List<Lazy<IPageViewModel>> Pages { get; set; }

            private Lazy<TModel> LazyModel { get; set; }
            private string Title { get; set; }

            public IWizardOptionPageAdder WithTitle(string title)
            {
                Title = title;
                return this;
            }

            public IWizardOptionPageAdder AddPageWithViewContextOfType<TPageViewModel, TPageViewContext>()
                where TPageViewModel : IPageViewModel
                where TPageViewContext : IPageViewContext
            {

                // Both the page view model and its view context are resolved only when the page is
                // first needed, which also forces the shared model into existence.
                Pages.Add(new Lazy<IPageViewModel>(()=>IoC.Get<TPageViewModel>(Model, LazyModel.Value, PageViewContext, IoC.Get<TPageViewContext>()))); 
                
                return this;
            }

            public IWizardOptionPageAdder AddPageWithViewContextOfType<TPageViewModel, TPageViewContext>(string description)
                where TPageViewModel : IPageViewModel
                where TPageViewContext : IPageViewContext
            {
                // Same as the overload without arguments, except the view context is resolved with
                // the given description.
                Pages.Add(new Lazy<IPageViewModel>(() => IoC.Get<TPageViewModel>(
                    Model, LazyModel.Value, 
                    PageViewContext, IoC.Get<TPageViewContext>(
                        Description,description)))); // inject the PageViewContext into the TPageViewModel

                return this;
            }

            public IWizardOptionPageAdder AddPageWithDescription<TPageViewModel>(string description)
                where TPageViewModel : IPageViewModel
            {
                // Uses the general IPageViewContext type, so only the page view model type needs
                // to be named.
                Pages.Add(new Lazy<IPageViewModel>(() => IoC.Get<TPageViewModel>(
                    Model, LazyModel.Value,
                    PageViewContext, IoC.Get<IPageViewContext>(
                        Description, description))));
                
                return this;
            }


            public IWizardOptionPageAdder AddPageOfType<TPageViewModel>()
                where TPageViewModel : IPageViewModel
            {
                // Passes only the model; no view context is supplied to the resolved page.
                Pages.Add(new Lazy<IPageViewModel>(() => IoC.Get<TPageViewModel>(
                    Model, LazyModel.Value)));

                return this;
            }


            public IWizardOptionPageAdder AddBrowserPageOfType<TPageViewModel>(string description, string title)
                where TPageViewModel : IPageViewModel, IHandlesABrowserDialog
            {

                // The file-browser context receives both the description and the dialog title, the
                // latter under "fileBrowserTitle".
                Pages.Add(new Lazy<IPageViewModel>(() => IoC.Get<TPageViewModel>(Model, LazyModel.Value,
                                                                                        PageViewContext,
                                                                                        IoC.Get<IFileBrowserPageViewContext>(
                                                                                            Description, description,
                                                                                            "fileBrowserTitle", title))));
                return this;
            }

            public Tuple<string, Lazy<IWizardDefinition>> EndsWithFinishPageWithDescription(string description, bool previousButtonDisabled = false)
            {

                // The finish page is appended last and gets no model; canPrevious is the negation
                // of the flag, so passing true for previousButtonDisabled passes false.
                Pages.Add(new Lazy<IPageViewModel>((
                    ) => IoC.Get<IPageFinishedOKViewModel>(PageViewContext, IoC.Get<IPageViewContext>(Description, description),
                    "canPrevious", !previousButtonDisabled)));

                // The SimpleWizardDefinition is built only when the option's Lazy is read, using
                // the owner as its previous definition and the accumulated page list.
                return new Tuple<string, Lazy<IWizardDefinition>>(
                    Title,
                    new Lazy<IWizardDefinition>(() => new SimpleWizardDefinition(owner, Pages)));
            }

            public Tuple<string, Lazy<IWizardDefinition>> EndWithReportWizardEndPagesWithViewContextOfType<TReportPrintPreviewPvContext>()
                where TReportPrintPreviewPvContext : IPageViewContext
            {
                // No finish page is appended here; the report definition receives the resolved
                // model, the accumulated pages and a print-preview view context of the requested
                // type, all resolved at once on first Value.
                return new Tuple<string, Lazy<IWizardDefinition>>(
                    Title, 
                    new Lazy<IWizardDefinition>(() => new ReportWizardDefinition<TModel>(owner, 
                        LazyModel.Value, 
                        Pages, 
                        IoC.Get<TReportPrintPreviewPvContext>())));
            }

            /// <summary>
            /// Same as the typed variant, but the print-preview context is a general
            /// IPageViewContext carrying the description.
            /// </summary>
            public Tuple<string, Lazy<IWizardDefinition>> EndWithReportWizardEndPagesWithDescription(string description)
            {
                return new Tuple<string, Lazy<IWizardDefinition>>(
                Title,
                new Lazy<IWizardDefinition>(() => new ReportWizardDefinition<TModel>(owner,
                    LazyModel.Value,
                    Pages,
                    IoC.Get<IPageViewContext>(Description, description))));
        }
        }

        /// <summary>
        /// First stage of the chain: only the model type can be chosen.
        /// </summary>
        protected interface IWizardOptionBuilder
        {
            IWizardOptionTitle WithModelOfType<TModel>();
        }

        /// <summary>
        /// Second stage: setting the title is the only way to reach the page-adding methods.
        /// </summary>
        protected interface IWizardOptionTitle
        {
            IWizardOptionPageAdder WithTitle(string title);
        }

        /// <summary>
        /// Page-adding stage; Add methods return the same builder for chaining, and End methods
        /// return the finished option tuple.
        /// </summary>
        protected internal interface IWizardOptionPageAdder
        {
            IWizardOptionPageAdder AddPageWithViewContextOfType<TPageViewModel, TPageViewContext>()
                where TPageViewModel : IPageViewModel
                where TPageViewContext : IPageViewContext;

            IWizardOptionPageAdder AddPageWithViewContextOfType<TPageViewModel, TPageViewContext>(string description)
                where TPageViewModel : IPageViewModel
                where TPageViewContext : IPageViewContext;

            IWizardOptionPageAdder AddPageWithDescription<TPageViewModel>(string description)
                where TPageViewModel : IPageViewModel;

            IWizardOptionPageAdder AddPageOfType<TPageViewModel>() where TPageViewModel : IPageViewModel;

            IWizardOptionPageAdder AddBrowserPageOfType<TPageViewModel>(string description, string title)
                where TPageViewModel : IPageViewModel, IHandlesABrowserDialog;

            Tuple<string, Lazy<IWizardDefinition>> EndsWithFinishPageWithDescription(string description, bool previousButtonDisabled = false);

            Tuple<string, Lazy<IWizardDefinition>>
                EndWithReportWizardEndPagesWithViewContextOfType<TReportPrintPreviewPvContext>()
                    where TReportPrintPreviewPvContext : IPageViewContext;

            Tuple<string, Lazy<IWizardDefinition>> EndWithReportWizardEndPagesWithDescription(string description);

        }


        /// <summary>
        /// While CurrentPageIndex is -1 this step has not been entered yet, so the result stays on
        /// this definition and shows its radio page; any later call moves into the selected option.
        /// </summary>
        public override Tuple<IWizardDefinition, IPageViewModel> Next()
        {
            if (CurrentPageIndex == -1)
            {
                return new Tuple<IWizardDefinition, IPageViewModel>(this, First);
            }

            // Reading Value builds the chosen definition the first time and reuses it afterwards;
            // if SelectedOption was never called the field is still null here.
            var val = nextSelectedVmd.Value;
            return new Tuple<IWizardDefinition, IPageViewModel>(val, val.First);
        }

        public override Tuple<IWizardDefinition, IPageViewModel> Previous()
        {
            // Going back always leaves this step and lands on the last page of the definition that
            // preceded it.
            return new Tuple<IWizardDefinition, IPageViewModel>(PreviousDefinition, PreviousDefinition.Last);
        }

        /// <summary>
        /// Only the lazy definition is kept and the title is ignored; choosing another option
        /// replaces it before Next reads it.
        /// </summary>
        public virtual void SelectedOption(Tuple<string, Lazy<IWizardDefinition>> option)
        {
            nextSelectedVmd = option.Item2;
        }

        /// <summary>
        /// Helper for GetOptions overrides that copies the params array into a list presized to its
        /// length, keeping the given order.
        /// </summary>
        protected static IList<Tuple<string, Lazy<IWizardDefinition>>> BuildOptions(params Tuple<string, Lazy<IWizardDefinition>>[] options)
        {
            var aList = new List<Tuple<string, Lazy<IWizardDefinition>>>(options.Length);
            aList.AddRange(options);
            return aList;
        }
    }
}
