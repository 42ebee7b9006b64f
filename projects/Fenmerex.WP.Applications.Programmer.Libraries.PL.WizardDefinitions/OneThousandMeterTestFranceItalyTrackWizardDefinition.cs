/*
 * Defines the track variant of the France/Italy thousand-metre test as a wizard with a single page
 * and no message handling.
 */
namespace Fenmerex.WP.Applications.Programmer.Libraries.PL.WizardDefinitions.MK
{
	using System;
	using System.Collections.Generic;

	using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models;
	using Fenmerex.WP.Applications.Programmer.Libraries.PL.ViewModels.Pages.MKIII;
	using Fenmerex.WP.Common.Attributes;
	using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
	using Fenmerex.WP.Frameworks.WizardFramework.Contracts.PL.Pages.Generic;
	using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.WizardDefinitions;
	using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Enums;
	using CommonHelpFile = Fenmerex.WP.Common.XCut.Enum.EnumHelpFileSection;

    /// <summary>
    /// France / Italy '1,000 Meter Test' Track Wizard Definition.
    /// </summary>
    [TachographWizardInfo(Country = "France;Italy;Spain", IsDigital = true)]
    [TachoMenu("OneThousandMeterTestTrack", ButtonGroup.Group2, "/Images/T5/T5", "svg_dist1_btn_up", "svg_dist1_btn_down", "svg_dist1_btn_disabled", 3, "FRANCEITALYTESTSELECTION")]
    public sealed class OneThousandMeterTestFranceItalyTrackWizardDefinition 
        : WizardDefinitionBase
    {
		#region Constructors
		/// <summary>
		/// Initializes a new instance of the <see cref="OneThousandMeterTestFranceItalyTrackWizardDefinition"/> class.
		/// </summary>
		/// <param name="previousDefinition">
		/// The previous definition.
		/// </param>
		public OneThousandMeterTestFranceItalyTrackWizardDefinition(WizardDefinitionBase previousDefinition)
            : base(previousDefinition)
		{
            // Uses the same help section as the France/Italy selection wizard, not the
            // rolling-road section.
            HelpFileSection = CommonHelpFile.ODO_TRACK_RR;
        }
        #endregion

        /// <inheritdoc/>
        protected override IList<Lazy<IPageViewModel>> InitialisePages()
        {
            // Only the model interface is named and no instance is passed, unlike wizards that
            // hand over a model. The single page is also the closing page and carries an empty
            // description.
            return
                MakeWizard().WithModelOfType<IOneThousandMeterTestFranceItalyTrackModel>()
                            .EndsWithPageOfType<OneThousandMeterTestFranceItalyTrackViewModel>()
                            .WithDescription(string.Empty);
        }
    }
}
