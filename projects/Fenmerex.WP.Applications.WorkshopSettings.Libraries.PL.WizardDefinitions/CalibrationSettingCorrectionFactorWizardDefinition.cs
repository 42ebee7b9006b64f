/*
 * Defines a one-page sub-wizard that shows CorrectionFactorViewModel for an
 * ICompanyDetailsUpdateModel. CalibrationSettingsWizardDefinition opens it through InvokeSubWizard
 * when a CalibrationSettingsCorrectionFactorWizardMessage arrives. Unlike the other single-page
 * definitions here, its constructor also calls EA.Subscribe(this) once the base constructor has
 * run.
 */
using System.Collections.Generic;
using Caliburn.Micro;
using Fenmerex.WP.Applications.WorkshopSettings.BL.Interfaces.Models;
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.PL.Interfaces.WizardDefinitions;
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.PL.ViewModels.Pages;
using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.WizardDefinitions;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.PL.Pages.Generic;

namespace Fenmerex.WP.Applications.WorkshopSettings.Libraries.PL.WizardDefinitions
{
    public class CalibrationSettingCorrectionFactorWizardDefinition : SubWizardDefinitionBase<ICompanyDetailsUpdateModel>, ICalibrationSettingsUpdateWizardDefinition
    {
        public CalibrationSettingCorrectionFactorWizardDefinition(ICompanyDetailsUpdateModel model)
            : base(model)
        {
            EA.Subscribe(this);
        }

        protected override IList<System.Lazy<IPageViewModel>> InitialisePages()
        {
            // Passes an empty description, as the other single-page update definitions do; only
            // the closing page is named.
            return MakeWizard()
                .EndsWithPageOfType<CorrectionFactorViewModel>()
                    .WithDescription("");
        }
    }
}
