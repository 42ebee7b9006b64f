/*
 * A wizard page that offers named options, each paired with a lazily created wizard definition,
 * and passes the user's pick back to the IOptions model. Populate copies the description and
 * option list from the model, setting SelectedOption enables Next and asks the parent to refresh,
 * and UpdateModel hands the current selection to the model. Next stays disabled from construction
 * until a selection is assigned.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using Caliburn.Micro;
using Fenmerex.WP.Frameworks.WizardFrameworkNet6.Contracts.BL;
using Fenmerex.WP.Frameworks.WizardFrameworkNet6.Contracts.PL;
using Fenmerex.WP.Frameworks.WizardFrameworkNet6.Contracts.PL.Pages.Generic;
using Fenmerex.WP.Frameworks.WizardFrameworkNet6.Contracts.PL.WizardDefinitions;
using Fenmerex.WP.Frameworks.WizardFrameworkNet6.Contracts.UI.ViewContexts;
using Fenmerex.WP.Frameworks.WizardFrameworkNet6.Libraries.PL.Base.ViewModels.Pages.Generic;

namespace Fenmerex.WP.Frameworks.WizardFrameworkNet6.Libraries.PL.ViewModels.Pages.Generic
{
    public sealed class PageRadioArrayViewModel : PageViewModel, IPageRadioArrayViewModel
    {
        private readonly IOptions model;
        private Tuple<string, Lazy<IWizardDefinition>> selectedOption;

        public ObservableCollection<Tuple<string, Lazy<IWizardDefinition>>> Options { get; private set; }

        public Tuple<string, Lazy<IWizardDefinition>> SelectedOption
        {
            get => selectedOption;

            set
            {
                selectedOption = value;
                CanNext = true;
                ParentRefresh();
            }
        }

        public override bool CanPrevious => true;

        public PageRadioArrayViewModel(IOptions model)
        {
            this.model = model;

            CanNext = false;
        }

        public override void Populate()
        {
            Description = model.OptionsDescription;
            // The constructor copies the model's options into a new collection, so the page holds
            // a snapshot taken when Populate runs and does not see later changes to model.Options
            // until Populate runs again.
            Options = new ObservableCollection<Tuple<string, Lazy<IWizardDefinition>>>(model.Options);
        }

        public override void UpdateModel()
        {
            model.SelectedOption(SelectedOption);
        }
    }
}
