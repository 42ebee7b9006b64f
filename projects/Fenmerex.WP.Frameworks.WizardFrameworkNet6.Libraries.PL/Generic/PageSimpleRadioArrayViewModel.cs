/*
 * A wizard page that shows plain string options from an option view context and passes the chosen
 * string to the ISimpleOptions model. Description is read from the view context, Options is filled
 * in Populate, and setting SelectedOption enables Next and refreshes the parent. When the model
 * also implements IVisibilityChanger, its WizardVisibility flag decides whether any options are
 * shown.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using Caliburn.Micro;
using Fenmerex.WP.Frameworks.WizardFrameworkNet6.Contracts.BL;
using Fenmerex.WP.Frameworks.WizardFrameworkNet6.Contracts.PL;
using Fenmerex.WP.Frameworks.WizardFrameworkNet6.Contracts.PL.Pages.Generic;
using Fenmerex.WP.Frameworks.WizardFrameworkNet6.Contracts.UI.ViewContexts;
using Fenmerex.WP.Frameworks.WizardFrameworkNet6.Libraries.PL.Base.ViewModels.Pages.Generic;

namespace Fenmerex.WP.Frameworks.WizardFrameworkNet6.Libraries.PL.ViewModels.Pages.Generic
{
    public sealed class PageSimpleRadioArrayViewModel : PageViewModel, IPageSimpleRadioArrayViewModel
    {
        private readonly ISimpleOptions model;
        private readonly IOptionPageViewContext pageViewContext;

        private string selectedOption;

        public PageSimpleRadioArrayViewModel(ISimpleOptions model, IOptionPageViewContext pageViewContext)
        {
            this.model = model;
            this.pageViewContext = pageViewContext;

            CanNext = false;
        }

        public ObservableCollection<string> Options { get; private set; }

        public string SelectedOption
        {
            get => selectedOption;

            set
            {
                selectedOption = value;
                CanNext = true;
                ParentRefresh();
            }
        }

        public override string Description
        {
            // The getter reads the view context, so a value the protected setter stores in the
            // base is not what this property returns.
            get => ((IPageViewContext)pageViewContext).Description;

            protected set => base.Description = value;
        }

        public override bool CanPrevious => true;

        public override void Populate()
        {
            if (model is IVisibilityChanger)
            {
                // Example: with WizardVisibility false the list is empty and CanNext becomes true,
                // so the page can be passed without a choice. With it true, all options appear and
                // Next stays disabled until one is picked.
                Options = (model as IVisibilityChanger).WizardVisibility ? new ObservableCollection<string>(pageViewContext.Options) : new ObservableCollection<string>();
                CanNext = !(model as IVisibilityChanger).WizardVisibility;
            }
            else
            {
                Options = new ObservableCollection<string>(pageViewContext.Options);
            }
        }

        public override void UpdateModel()
        {
            model.SelectedOption(SelectedOption);
        }
    }
}
