/*
 * Shows the list of available wizards as a menu page and reports the chosen one back to
 * IAvailableWizards. Populate loads the model's description and its wizards as string-string-Type
 * tuples. Selecting a wizard puts its second tuple item into HelpBox and enables Next, and
 * UpdateModel passes the selection to the model.
 */
using Fenmerex.WP.Frameworks.WizardFrameworkNet6.Contracts.BL;
using Fenmerex.WP.Frameworks.WizardFrameworkNet6.Contracts.PL.Pages.Generic;
using Fenmerex.WP.Common.Utils;
using System;
using System.Collections.ObjectModel;
using Fenmerex.WP.Common.XCut;

namespace Fenmerex.WP.Frameworks.WizardFrameworkNet6.Libraries.PL.Base.ViewModels.Pages.Generic
{
    public sealed class PageWizardsMenuViewModel : PageViewModel, IPageWizardsMenuViewModel
    {
        private readonly IAvailableWizards model;
        private Tuple<string, string, Type> selectedWizard;
        private string helpBox;

        public PageWizardsMenuViewModel(IAvailableWizards model)
        {
            this.model = model;
            selectedWizard= null;
            // The literal text stays as the help box content until a wizard is selected.
            HelpBox = "HelpBox";
        }

        /// <summary>
        /// Raises no change notification of its own; Populate fills it and then calls
        /// ParentRefresh.
        /// </summary>
        public ObservableCollection<Tuple<string, string, Type>> Wizards { get; private set; }

        public Tuple<string, string, Type> SelectedWizard
        {
            get => selectedWizard;
            set
            {
                selectedWizard = value;
                // The HelpBox setter also calls ParentRefresh, so one selection refreshes the
                // parent twice.
                selectedWizard.Do((_, desc, __) => HelpBox = desc);

                NotifyOfPropertyChange(() => CanNext);
                ParentRefresh();
            }
        }

        public string HelpBox
        {
            get => helpBox;
            private set
            {
                helpBox = value;
                NotifyOfPropertyChange(() => HelpBox);
                ParentRefresh();
            }
        }

        /// <summary>
        /// Reads the field, so Next is enabled as soon as any wizard tuple is selected.
        /// </summary>
        public override bool CanNext => selectedWizard != null;

        public override void Populate()
        {
            Description = model.Description;

            Wizards = new ObservableCollection<Tuple<string, string, Type>>(model.GetWizards());

            ParentRefresh();
        }

        public override void UpdateModel() => model.SelectedWizard(SelectedWizard);
    }
}
