namespace Fenmerex.WP.Applications.Programmer.Libraries.PL.WizardDefinitions.MK
{
	using System;
	using System.Collections.Generic;

	using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models;
	using Fenmerex.WP.Applications.Programmer.Libraries.PL.ViewModels.Pages.MKIII;
	using Fenmerex.WP.Frameworks.WizardFramework.Contracts.PL.Pages.Generic;
	using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.WizardDefinitions;
	using CommonHelpFile = Fenmerex.WP.Common.XCut.Enum.EnumHelpFileSection;

    /// <summary>
    /// Wizard Definition to enter the L Factor manually.
    /// </summary>
    public sealed class ManualLFactorEntryWizardDefinition 
        : SubWizardDefinitionBase<IManualLFactorEntryModel>
    {
		#region Constructors
		/// <summary>
		/// Initializes a new instance of the <see cref="ManualLFactorEntryWizardDefinition"/> class.
		/// </summary>
		/// <param name="model">
		/// The model.
		/// </param>
		public ManualLFactorEntryWizardDefinition(IManualLFactorEntryModel model)
            : base(model)
		{
            // Uses the same help section as the rolling-road test that invokes this sub-wizard.
            HelpFileSection = CommonHelpFile.ODO_RR;
        }
        #endregion

        /// <inheritdoc/>
        protected override IList<Lazy<IPageViewModel>> InitialisePages()
        {
            // The single page is also the end page. There is no model-type call here, because the
            // model is passed through the base constructor.
            return
                MakeWizard().EndsWithPageOfType<ManualLFactorEntryViewModel>()
                            .WithDescription(string.Empty);
        }
    }
}
