/*
 * Defines the tacho-menu wizard for the serial data test: a single page over SerialDataTestModel,
 * described by the SERIALDATA resource text, with help set to the SerialData section.
 */
#region

using System;
using System.Collections.Generic;
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models;
using Fenmerex.WP.Applications.Programmer.Libraries.BL.Models;
using Fenmerex.WP.Applications.Programmer.Libraries.PL.ViewModels.Pages.MKIII;
using Fenmerex.WP.Common.Attributes;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.PL.Pages.Generic;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.WizardDefinitions;
using Fenmerex.WP.Resources.Properties;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Enums;

#endregion

namespace Fenmerex.WP.Applications.Programmer.Libraries.PL.WizardDefinitions.MK
{
    /// <summary>
    /// Group2, order 14; the PIN wizard in the same group uses order 13.
    /// </summary>
    [TachoMenu(nameResource: nameof(WPResources.SERIALDATA), buttonGroup: ButtonGroup.Group2, imagesPath: "/Images/T5/T5",
    buttonOnImageResource: "svg_serial_btn_up", buttonOffImageResource: "svg_serial_btn_down", buttonDisabledImageResource: "svg_serial_btn_disabled", order: 14)]
    public class SerialDataTestWizardDefinition : WizardDefinitionBase
    {
        public SerialDataTestWizardDefinition(WizardDefinitionBase previousDefinition)
          : base(previousDefinition)
        {
            HelpFileSection = EnumHelpFileSection.SerialData;
        }

        protected override IList<Lazy<IPageViewModel>> InitialisePages()
        {
            // The attribute takes the resource's name through nameof, while this description takes
            // the resource's value. The model is named by a concrete class rather than an
            // interface.
            return MakeWizard()
              .WithModelOfType<SerialDataTestModel>().EndsWithPageOfType<SerialDataTestViewModel>().WithDescription(WPResources.SERIALDATA);
        }
    }
}
