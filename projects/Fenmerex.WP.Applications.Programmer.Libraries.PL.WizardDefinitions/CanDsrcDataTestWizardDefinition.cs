/*
 * Builds a one-page sub-wizard that shows CanDsrcDataTestViewModel over an ICanDsrcDataTestModel
 * passed to the constructor. CanBusDataTestWizardDefinition opens it on a
 * CanDsrcDataTestWizardMessage. The home action is set to return to this wizard's own start.
 * Dispose unsubscribes from EA once, guarded by the disposing flag.
 */
using System;
using System.Collections.Generic;
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models;
using Fenmerex.WP.Applications.Programmer.Libraries.PL.ViewModels.Pages.MKIII;
using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.PL;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.PL.Pages.Generic;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.PL.WizardDefinitions;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.UI.ViewContexts.Enums;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.WizardDefinitions;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataModels;


namespace Fenmerex.WP.Applications.Programmer.Libraries.PL.WizardDefinitions.MK
{
    public class CanDsrcDataTestWizardDefinition : XSubWizardDefinitionBase<ICanDsrcDataTestModel>
    {
        public CanDsrcDataTestWizardDefinition(ICanDsrcDataTestModel model)
          : base(model)
        {
            WizardHomeChainAction = EnumWizardHomeChainAction.GoToHomeOfThisWizard;
            HelpFileSection = Common.XCut.Enum.EnumHelpFileSection.Bluetooth;
        }

        protected override IList<Lazy<IPageViewModel>> InitialisePages()
        {
            return MakeWizard().EndsWithPageOfType<CanDsrcDataTestViewModel>().WithDescription("");
        }

        public override void Dispose(bool disposeManagedObjects)
        {
            if (!disposing)
            {
                disposing = true;
                // Unsubscribes whatever disposeManagedObjects says.
                // CanBusDataTestWizardDefinition, by contrast, unsubscribes only for managed
                // disposal.
                EA.Unsubscribe(this);
            }
        }
    }
}
