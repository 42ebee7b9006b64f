/*
 * Defines a wizard step that shows one radio-button page of choices and then branches into
 * whichever sub-wizard the user picked. Derived classes supply the choices through GetOptions,
 * usually assembling each one with the fluent builder from MakeWizard: pick a model type, give a
 * title, add pages, then end with a finish or report ending. Each ending yields a title paired
 * with a lazily built wizard definition. SelectedOption records the chosen pair, and Next later
 * builds and enters that sub-wizard. Models, pages and sub-wizards are all created through IoC
 * only when first needed.
 */
using System;
using System.Collections.Generic;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.BL;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.PL;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.PL.Pages.Generic;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.PL.WizardDefinitions;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.UI.ViewContexts;
using Fenmerex.WP.Resources.Properties;

namespace Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.WizardDefinitions {
    using Common.Helpers.CaliburnMicroExtensions;

    public abstract class OptionWizardDefinition : WizardDefinitionBase, IOptions, IPageDataModel {
        /// <summary>
        /// Cached result of GetOptions, filled on the first read of Options.
        /// </summary>
        private IList<Tuple<string, Lazy<IWizardDefinition>>> options;
        private string optionsDescription = WPResources.NoResource;
        /// <summary>
        /// Lazy definition of the chosen branch, set by SelectedOption and read by Next once this
        /// step's page has been shown.
        /// </summary>
        private Lazy<IWizardDefinition> nextSelectedVmd;

        protected OptionWizardDefinition(WizardDefinitionBase previousDefinition)
            : base(previousDefinition) {
        }

        public IList<Tuple<string, Lazy<IWizardDefinition>>> Options {
            get {
                // GetOptions runs once and its list is kept; if it returns null, it is called
                // again on the next read.
                options = options ?? GetOptions();
                return options;
            }
        }

        /// <summary>
        /// Holds WPResources.NoResource until a derived class sets it.
        /// </summary>
        public virtual string OptionsDescription {
            get => optionsDescription;
            protected set => optionsDescription = value;
        }

        /// <summary>
        /// The definition has exactly one page: a radio array view model resolved through IoC with
        /// this definition passed as its "model" argument, so the page receives this object, with
        /// its Options, as its data.
        /// </summary>
        protected override IList<Lazy<IPageViewModel>> InitialisePages() {
            return new List<Lazy<IPageViewModel>> {
                new Lazy<IPageViewModel>(() => IoC.Get<IPageRadioArrayViewModel>("model", this))
            };
        }

        /// <summary>
        /// Starts a fluent chain for one option; each call gives a fresh builder bound to this
        /// definition, so separate options do not share pages or models.
        /// </summary>
        protected IWizardOptionBuilder MakeWizard() {
            return new WizardOptionBuilderBuilder(this);
        }

        /// <summary>
        /// Reached through Options, which keeps the returned list for later reads.
        /// </summary>
        public abstract IList<Tuple<string, Lazy<IWizardDefinition>>> GetOptions();

        public override Tuple<IWizardDefinition, IPageViewModel> Next() {
            // Index -1 means this step has not been entered yet, so moving forward shows its own
            // first page, the radio array.
            if (CurrentPageIndex == -1)
                return new Tuple<IWizardDefinition, IPageViewModel>(this, First);

            // Otherwise forward leaves this definition for the chosen branch, so SelectedOption
            // must have been called first. Lazy builds the branch on first access and returns the
            // same instance afterwards, so going back and forward again reuses it unless another
            // option is selected.
            var next = nextSelectedVmd.Value;
            return new Tuple<IWizardDefinition, IPageViewModel>(next, next.First);
        }

        public override Tuple<IWizardDefinition, IPageViewModel> Previous() {
            // With only the choice page here, moving back always returns to the last page of the
            // preceding definition.
            return new Tuple<IWizardDefinition, IPageViewModel>(PreviousDefinition, PreviousDefinition.Last);
        }

        public virtual void SelectedOption(Tuple<string, Lazy<IWizardDefinition>> option) {
            nextSelectedVmd = option.Item2;
        }

        protected static IList<Tuple<string, Lazy<IWizardDefinition>>> BuildOptions(params Tuple<string, Lazy<IWizardDefinition>>[] options) {
            // Copies the given options into a list sized to their count, keeping argument order,
            // which is the order they appear in Options.
            var list = new List<Tuple<string, Lazy<IWizardDefinition>>>(options.Length);
            list.AddRange(options);
            return list;
        }

        /// <summary>
        /// Entry point of the fluent chain; it only fixes the model type before handing over to
        /// WizardOptionBuilder.
        /// </summary>
        private sealed class WizardOptionBuilderBuilder : IWizardOptionBuilder {
            private readonly OptionWizardDefinition owner;

            internal WizardOptionBuilderBuilder(OptionWizardDefinition owner) {
                this.owner = owner;
            }

            public IWizardOptionTitle WithModelOfType<TModel>() {
                // The model is resolved from IoC lazily, one instance per option, and shared by
                // every page added for that option because Lazy caches its value.
                return new WizardOptionBuilder<TModel>(owner, new Lazy<TModel>(IoC.Get<TModel>));
            }
        }

        protected interface IWizardOptionBuilder {
            IWizardOptionTitle WithModelOfType<TModel>();
        }

        protected interface IWizardOptionTitle {
            IWizardOptionPageAdder WithTitle(string title);
        }

        protected internal interface IWizardOptionPageAdder {
            IWizardOptionPageAdder AddPageWithViewContextOfType<TPageViewModel, TPageViewContext>()
                where TPageViewModel : IPageViewModel
                where TPageViewContext : IPageViewContext;

            IWizardOptionPageAdder AddPageWithViewContextOfType<TPageViewModel, TPageViewContext>(string description)
                where TPageViewModel : IPageViewModel
                where TPageViewContext : IPageViewContext;

            IWizardOptionPageAdder AddPageWithDescription<TPageViewModel>(string description)
                where TPageViewModel : IPageViewModel;

            IWizardOptionPageAdder AddPageOfType<TPageViewModel>()
                where TPageViewModel : IPageViewModel;

            IWizardOptionPageAdder AddBrowserPageOfType<TPageViewModel>(string description, string title)
                where TPageViewModel : IPageViewModel, IHandlesABrowserDialog;

            Tuple<string, Lazy<IWizardDefinition>> EndsWithFinishPageWithDescription(string description, bool previousButtonDisabled = false);
            Tuple<string, Lazy<IWizardDefinition>> EndWithReportWizardEndPagesWithViewContextOfType<TReportPrintPreviewPvContext>()
                where TReportPrintPreviewPvContext : IPageViewContext;
            Tuple<string, Lazy<IWizardDefinition>> EndWithReportWizardEndPagesWithDescription(string description);
        }

        /// <summary>
        /// Collects the title and page factories for one option; Pages grows with each Add call and
        /// is handed to the sub-wizard by one of the End methods.
        /// </summary>
        private sealed class WizardOptionBuilder<TModel> : IWizardOptionTitle, IWizardOptionPageAdder {
            /// <summary>
            /// Argument names passed to IoC.Get in alternating name and value pairs.
            /// </summary>
            private const string Model = "model";
            private const string PageViewContext = "pageViewContext";

            private const string Description = "description";
            private readonly OptionWizardDefinition owner;

            internal WizardOptionBuilder(OptionWizardDefinition owner, Lazy<TModel> lazyModel) {
                this.owner = owner;
                Pages = new List<Lazy<IPageViewModel>>();
                LazyModel = lazyModel;
            }

            private List<Lazy<IPageViewModel>> Pages { get; set; }
            private Lazy<TModel> LazyModel { get; set; }

            private string Title { get; set; }

            public IWizardOptionPageAdder WithTitle(string title) {
                Title = title;
                return this;
            }

            public IWizardOptionPageAdder AddPageWithViewContextOfType<TPageViewModel, TPageViewContext>()
                where TPageViewModel : IPageViewModel
                where TPageViewContext : IPageViewContext {
                // Neither the page view model nor its view context is created until the page is
                // first needed; both are then resolved, with the shared model passed in.
                Pages.Add(new Lazy<IPageViewModel>(() => IoC.Get<TPageViewModel>(Model, LazyModel.Value,
                    PageViewContext, IoC.Get<TPageViewContext>())));

                return this;
            }

            public IWizardOptionPageAdder AddPageWithViewContextOfType<TPageViewModel, TPageViewContext>(
                string description)
                where TPageViewModel : IPageViewModel
                where TPageViewContext : IPageViewContext {
                // Same as the overload above, but the view context is resolved with the given
                // description.
                Pages.Add(new Lazy<IPageViewModel>(() => IoC.Get<TPageViewModel>(Model, LazyModel.Value,
                    PageViewContext, IoC.Get<TPageViewContext>(Description, description))));

                return this;
            }

            public IWizardOptionPageAdder AddPageWithDescription<TPageViewModel>(string description)
                where TPageViewModel : IPageViewModel {
                // Uses the plain IPageViewContext type instead of a caller-chosen context type.
                Pages.Add(new Lazy<IPageViewModel>(() => IoC.Get<TPageViewModel>(Model, LazyModel.Value,
                    PageViewContext, IoC.Get<IPageViewContext>(Description, description))));

                return this;
            }

            public IWizardOptionPageAdder AddPageOfType<TPageViewModel>()
                where TPageViewModel : IPageViewModel {
                // This overload passes only the model, with no page view context.
                Pages.Add(new Lazy<IPageViewModel>(() => IoC.Get<TPageViewModel>(Model, LazyModel.Value)));

                return this;
            }

            public IWizardOptionPageAdder AddBrowserPageOfType<TPageViewModel>(string description, string title)
                where TPageViewModel : IPageViewModel, IHandlesABrowserDialog {
                // Browser pages get a file-browser context carrying both the description and the
                // dialog title.
                Pages.Add(new Lazy<IPageViewModel>(() => IoC.Get<TPageViewModel>(Model, LazyModel.Value,
                    PageViewContext, IoC.Get<IFileBrowserPageViewContext>(Description, description,
                        "fileBrowserTitle", title))));
                return this;
            }

            public Tuple<string, Lazy<IWizardDefinition>> EndsWithFinishPageWithDescription(string description, bool previousButtonDisabled = false) {
                // The finish page gets no model; canPrevious is the negation of the flag, so
                // passing true turns off going back from the last page.
                Pages.Add(new Lazy<IPageViewModel>(() =>
                    IoC.Get<IPageFinishedOKViewModel>(PageViewContext,
                        IoC.Get<IPageViewContext>(Description, description), "canPrevious", !previousButtonDisabled)));

                // The sub-wizard is built only when the branch is first entered, receiving the
                // owning definition and the collected pages.
                return new Tuple<string, Lazy<IWizardDefinition>>(Title,
                    new Lazy<IWizardDefinition>(() => new SimpleWizardDefinition(owner, Pages)));
            }

            public Tuple<string, Lazy<IWizardDefinition>> EndWithReportWizardEndPagesWithViewContextOfType<TReportPrintPreviewPvContext>()
                where TReportPrintPreviewPvContext : IPageViewContext {
                // Unlike the finish ending, no page is added to Pages here; the model value, the
                // collected pages and a resolved view context of the given type all go to
                // ReportWizardDefinition when the branch is first built.
                return new Tuple<string, Lazy<IWizardDefinition>>(Title,                    
                    new Lazy<IWizardDefinition>(() => new ReportWizardDefinition<TModel>(owner, LazyModel.Value,
                        Pages, IoC.Get<TReportPrintPreviewPvContext>())));
            }

            public Tuple<string, Lazy<IWizardDefinition>> EndWithReportWizardEndPagesWithDescription(
                string description) {
                // Same as the ending above, but with a plain view context carrying the given
                // description.
                return new Tuple<string, Lazy<IWizardDefinition>>(Title, new Lazy<IWizardDefinition>(() =>
                    new ReportWizardDefinition<TModel>(owner, LazyModel.Value, Pages,
                        IoC.Get<IPageViewContext>(Description, description))));
            }
        }
    }
}
