/*
 * Wizard menu page that lists the wizards offered by IAvailableWizards as tuples of two strings
 * and a Type. Choosing one shows its second string in HelpBox and enables Next. UpdateModel hands
 * the chosen tuple back to the model.
 */
using System;
using System.Collections.ObjectModel;
using Fenmerex.WP.Common.Utils;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.BL;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.PL.Pages.Generic;

namespace Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.ViewModels.Pages.Generic
{
    public sealed class PageWizardsMenuViewModel : PageViewModel, IPageWizardsMenuViewModel
    {
        private readonly IAvailableWizards model;

        private ObservableCollection<Tuple<string, string, Type>> wizards;

        private Tuple<string, string, Type> selectedWizard;

        private string helpBox;

        public PageWizardsMenuViewModel(IAvailableWizards model)
        {
            this.model = model;
            selectedWizard = null;
            HelpBox = "HelpBox";
        }

        public ObservableCollection<Tuple<string, string, Type>> Wizards
        {
            get { return wizards; }
            private set { wizards = value; }
        }

        public Tuple<string, string, Type> SelectedWizard
        {
            get { return selectedWizard; }
            set
            {
                selectedWizard = value;
                // The lambda keeps the tuple's second value as the help text; CanNext is computed
                // from selectedWizard, so it is notified by hand.
                selectedWizard.Do((_, desc, __) => HelpBox = desc);
                NotifyOfPropertyChange(() => CanNext);
                ParentRefresh();
            }
        }

        public string HelpBox
        {
            get { return helpBox; }
            private set
            {
                helpBox = value;
                NotifyOfPropertyChange(() => HelpBox);
                ParentRefresh();
            }
        }

        /// <summary>
        /// Null until the user picks a wizard, which keeps Next disabled after construction.
        /// </summary>
        public override bool CanNext
        {
            get { return selectedWizard != null; }
        }

        public override void Populate()
        {
            Description = model.Description;
            // Each Populate builds a new collection from GetWizards.
            Wizards = new ObservableCollection<Tuple<string, string, Type>>(model.GetWizards());

            ParentRefresh();
        }


        public override void UpdateModel()
        {
            model.SelectedWizard(SelectedWizard);
        }
    }
}
