/*
 * Declares a wizard page model that lists the available wizards as two strings plus a type and
 * takes the chosen one.
 */
using System;
using System.Collections.Generic;

namespace Fenmerex.WP.Frameworks.WizardFrameworkNet6.Contracts.BL
{
    public interface IAvailableWizards : IPageDataModel
    {
        IEnumerable<Tuple<string, string, Type>> GetWizards();
        void SelectedWizard(Tuple<string, string, Type> wizardType);

        string Description { get; }
    }
}
