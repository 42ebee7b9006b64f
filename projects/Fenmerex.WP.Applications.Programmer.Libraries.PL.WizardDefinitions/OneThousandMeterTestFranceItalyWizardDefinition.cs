/*
 * Opens the France/Italy thousand-metre test with a selection page. It reuses the construction of
 * the general thousand-metre test definition and replaces only the help section and the page list.
 * The tachograph type comes from the inherited tachoModel field; when it is UK_AL994XX, a warning
 * page comes before the selection page.
 */
namespace Fenmerex.WP.Applications.Programmer.Libraries.PL.WizardDefinitions.MK
{
	using System;
	using System.Collections.Generic;

	using Fenmerex.MkIII.Applications.Programmer.DA.Interfaces.DataProviders;
	using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models;
	using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataProviders;
	using Fenmerex.WP.Applications.Programmer.Libraries.PL.ViewModels.Pages.MKIII;
	using Fenmerex.WP.Common.Attributes;
	using Fenmerex.WP.Frameworks.WizardFramework.Contracts.PL.Pages.Generic;
	using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.WizardDefinitions;
	using Fenmerex.WP.Resources.Properties;

    using CommonHelpFile = Fenmerex.WP.Common.XCut.Enum.EnumHelpFileSection;

    /// <summary>
    /// '1000 France Italy Test' Wizard Definition.
    /// </summary>
    [TachographWizardInfo(Country = "France;Italy;Spain", IsDigital = true)]
    public sealed class OneThousandMeterTestFranceItalyWizardDefinition 
        : OneThousandMeterTestWizardDefinition
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="OneThousandMeterTestFranceItalyWizardDefinition"/> class.
        /// </summary>
        /// <param name="previousDefinition">
        /// The previous definition.
        /// </param>
        /// <param name="tachoDataProvider">
        /// The tacho data Provider.
        /// </param>
        /// <param name="settingsDataProvider">
        /// The settings DataProvider.
        /// </param>
        public OneThousandMeterTestFranceItalyWizardDefinition(
            WizardDefinitionBase previousDefinition
            , ITachoDataProvider tachoDataProvider
            , ISettingsDataProvider settingsDataProvider)
            : base(previousDefinition, tachoDataProvider, settingsDataProvider)
        {
            // Set after the base constructor has run, so it overrides any help section that
            // constructor chose.
            HelpFileSection = CommonHelpFile.ODO_TRACK_RR;
        }

        /// <inheritdoc/>
        protected override IList<Lazy<IPageViewModel>> InitialisePages()
        {
            // The selection model is given by type only, with no instance passed.
            var wizard = MakeWizard().WithModelOfType<IOneThousandMeterTestSelectionModel>();

            wizard = this.tachoModel == Common.XCut.Enum.EnumSupportedTachographModel.UK_AL994XX ? wizard
                                                                                                      .AddPageOfType<WarningMessageViewModel>()
                                                                                                      .WithDescription(WPResources.WARNING) : wizard;

            // The selection page always ends the wizard, with an empty description. For UK_AL994XX
            // the wizard has two pages, warning then selection; for every other type it has this
            // page alone.
            return wizard.EndsWithPageOfType<OneThousandMeterTestSelectionViewModel>()
                  .WithDescription(string.Empty);
        }
    }
}
