/*
 * Base definition for the one-thousand-meter test, offered as a calibration menu button through
 * TachoMenu and chained onward through OneThousandMeterTestChainNextWizardMessage. The constructor
 * reads the tachograph model and current country once and fills the warning message model.
 * InitialisePages later uses those two fields to decide whether a warning page comes before the
 * test page. Subclasses such as the Portugal variant reuse the fields and override the page list.
 */
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models;
using Fenmerex.WP.Applications.Programmer.Libraries.BL.Models.Messages;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataProviders;
using Fenmerex.WP.Applications.Programmer.Libraries.PL.ViewModels.Pages.MKIII;
using Fenmerex.WP.Common.Attributes;
using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.Messages;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.PL.Pages.Generic;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.WizardDefinitions;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Enums;
using Fenmerex.WP.Resources.Properties;
using System;
using System.Collections.Generic;

namespace Fenmerex.WP.Applications.Programmer.Libraries.PL.WizardDefinitions.MK
{
    [TachoMenu("Str1000MTest", ButtonGroup.Calibration, imageFilePath: "/Images/T5/T5", buttonUpFileName: "svg_1000_btn_up",
     buttonDownFileName: "svg_1000_btn_down", buttonDisabledFileName: "svg_1000_btn_disabled", gotoId: 16)]
    public class OneThousandMeterTestWizardDefinition : ChainableWizardDefinitionBase<OneThousandMeterTestChainNextWizardMessage>
    {
        /// <summary>
        /// Both fields are set once in the constructor, and subclasses read them in their own
        /// InitialisePages.
        /// </summary>
        protected EnumSupportedTachographModel tachoModel;
        protected EnumSupportedCountry currentCountry;

        public OneThousandMeterTestWizardDefinition(WizardDefinitionBase previousDefinition, ITachoDataProvider tachoDataProvider, Fenmerex.MkIII.Applications.Programmer.DA.Interfaces.DataProviders.ISettingsDataProvider settingsDataProvider) : base(previousDefinition)
        {
            HelpFileSection = EnumHelpFileSection.Tachograph_Wizard_1000_Meter_Test;
            tachoModel = tachoDataProvider.GetTachoTypeFromDB().TachoId;
            currentCountry = settingsDataProvider.CurrentCountryId;

            // The warning model is resolved by interface through the IoC helper and cast. The
            // message joins both disclaimer resources with a period and a newline, giving "A.\nB."
            // for disclaimers A and B.
            IWarningMessagesModel warningModel = (IWarningMessagesModel)IoC.GetInstance(typeof(IWarningMessagesModel), null);
            warningModel.Message = $"{WPResources.DonglePulsesDisclaimer}.\n{WPResources.GNSSFixDisclaimer}.";
        }

        protected override IList<Lazy<IPageViewModel>> InitialisePages()
        {
            HashSet<EnumSupportedCountry> specialCountries = new HashSet<EnumSupportedCountry>
            {
                EnumSupportedCountry.France,
                EnumSupportedCountry.Italy,
                EnumSupportedCountry.Portugal
            };

            WizardDefinitionBase.IWizardPagesBuilder pageBuilder
                        = MakeWizard().WithModelOfType<IOneThousandMeterTestModel>();

            // The warning page is added only when both conditions hold. A VU723 in a country
            // outside the set gets the warning and then the test page. A VU723 in Italy, or any
            // model other than VU723, gets the test page alone.
            if (!specialCountries.Contains(currentCountry) && tachoModel == EnumSupportedTachographModel.VU723)
            {
                pageBuilder = pageBuilder
                    .AddPageOfType<WarningMessageViewModel>().WithDescription(WPResources.WARNING);
            }

            return pageBuilder
                .EndsWithPageOfType<OneThousandMeterTestViewModel>().WithDescription("One Thousand Meter Test");
        }
    }
}
