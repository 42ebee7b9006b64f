namespace Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.ViewModels.Pages.Generic
{
    using System.Collections.ObjectModel;
    using Fenmerex.WP.Frameworks.WizardFramework.Contracts.BL;
    using Fenmerex.WP.Frameworks.WizardFramework.Contracts.PL;
    using Fenmerex.WP.Frameworks.WizardFramework.Contracts.PL.Pages.Generic;
    using Fenmerex.WP.Frameworks.WizardFramework.Contracts.UI.ViewContexts;
    using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.ViewModels.Pages.Generic;

    /// <summary>
    /// Represents a <c>PageViewModel</c> with a simple "radio" selection <c>array</c>.
    /// </summary>
    public sealed class PageSimpleRadioArrayViewModel : PageViewModel, IPageSimpleRadioArrayViewModel
    {
        private readonly ISimpleOptions model;
        private readonly IOptionPageViewContext pageViewContext;

        private string selectedOption;
        private ObservableCollection<string> options;

        /// <summary>
        /// Initializes a new instance of the <see cref="PageSimpleRadioArrayViewModel"/> class.
        /// </summary>
        /// <param name="model">The model.</param>
        /// <param name="pageViewContext">The page view context.</param>
        public PageSimpleRadioArrayViewModel(ISimpleOptions model, IOptionPageViewContext pageViewContext)
        {
            this.model = model;
            this.pageViewContext = pageViewContext;
            // Next stays disabled until an option is chosen, or until Populate finds the options
            // hidden.
            this.CanNext = false;
        }           

        /// <summary>
        /// Gets The options.
        /// </summary>
        public ObservableCollection<string> Options
        {
            get
            {
                return this.options;
            }
            
            private set
            {
                this.options = value;
            }
        }

        /// <summary>
        /// Gets or sets The selected option.
        /// </summary>
        public string SelectedOption
        {
            get
            {
                return this.selectedOption;
            }

            // Any assignment, even null or the same value, enables Next and refreshes the parent
            // wizard so it re-reads the navigation state.
            set
            {
                this.selectedOption = value;
                this.CanNext = true;
                this.ParentRefresh();
            }
        }

        /// <summary>
        /// Gets The description.
        /// </summary>
        public override string Description
        {
            get
            {
                // The text comes from the view context on every read, so a value passed to the
                // setter is stored in the base but not returned here.
                return this.pageViewContext.Description;
            }

            protected set
            {
                base.Description = value;
            }
        }        

        /// <summary>
        /// Gets a value indicating whether can previous.
        /// </summary>
        public override bool CanPrevious
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// The populate.
        /// </summary>
        public override void Populate()
        {
            // Models that do not implement IVisibilityChanger always get the full option list and
            // leave CanNext as it was.
            if (this.model as IVisibilityChanger != null)
            {
                // When the wizard hides the options the list is empty, and Next is enabled at once
                // because nothing can be selected.
                this.Options = (this.model as IVisibilityChanger).WizardVisibility ? new ObservableCollection<string>(this.pageViewContext.Options) : new ObservableCollection<string>();
                this.CanNext = !(this.model as IVisibilityChanger).WizardVisibility;
            }
            else
            {
                // A fresh collection copies the context options, so adding or removing items in
                // the view does not change the context's list.
                this.Options = new ObservableCollection<string>(this.pageViewContext.Options);    
            }
            
        }

        /// <summary>
        /// The update model.
        /// </summary>
        public override void UpdateModel()
        {
            // Passes the current selection, which is null if the user never picked one and
            // Populate hid the options.
            this.model.SelectedOption(this.SelectedOption);
        }
    }
}
