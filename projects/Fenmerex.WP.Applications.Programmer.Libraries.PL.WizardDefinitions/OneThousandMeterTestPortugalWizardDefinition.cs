/*
 * Defines the Portugal variant of the one-thousand-meter test wizard and the keypad sub wizard it
 * opens. The base constructor runs first and loads the tachograph model and country, so tachoModel
 * is already set when InitialisePages runs here. This class then swaps in the rolling-road model
 * and its pages. While the wizard runs, three message handlers move control: an L factor request
 * opens ManualLFactorEntryWizardDefinition, a keyboard request opens the nested keypad sub wizard,
 * and a done message returns to the main wizard through ResumeMainWizard.
 */
using Caliburn.Micro;
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataProviders;
using Fenmerex.WP.Applications.Programmer.Libraries.PL.Messages;
using Fenmerex.WP.Applications.Programmer.Libraries.PL.ViewModels.Pages.MKIII;
using Fenmerex.WP.Common.Attributes;
using Fenmerex.WP.Common.Controls.KeyboardControl.BL.Models;
using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.Messages;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.PL;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.PL.Pages.Generic;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.PL.WizardDefinitions;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.WizardDefinitions;
using Fenmerex.WP.Resources.Properties;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Wizard = Fenmerex.WP.Applications.Programmer.Libraries.PL.WizardDefinitions.MK.OneThousandMeterTestPortugalWizardDefinition;

namespace Fenmerex.WP.Applications.Programmer.Libraries.PL.WizardDefinitions.MK
{
    [TachographWizardInfo(Country = "Portugal")]
    public sealed class OneThousandMeterTestPortugalWizardDefinition : OneThousandMeterTestWizardDefinition,
        IHandleSubWizard<LFactorSubWizardRequestedMessage>,
        IHandle<LFactorSubWizardRequestedMessage>,
        IHandle<ISubWizardDoneMessage>,
        IHandle<InvokeKeyboardSubWizardMessage>
    {
        public OneThousandMeterTestPortugalWizardDefinition(WizardDefinitionBase previousDefinition, ITachoDataProvider tachoDataProvider, Fenmerex.MkIII.Applications.Programmer.DA.Interfaces.DataProviders.ISettingsDataProvider settingsDataProvider) : base(previousDefinition, tachoDataProvider, settingsDataProvider)
        {
            // This runs after the base constructor has set Tachograph_Wizard_1000_Meter_Test, so
            // the Portugal-specific help section replaces it and is the one that stays.
            HelpFileSection = EnumHelpFileSection.Tachograph_Wizard_1000_Measurement_Test;
        }

        protected override IList<Lazy<IPageViewModel>> InitialisePages()
        {
            WizardDefinitionBase.IWizardPagesBuilder pageBuilder = MakeWizard()
                        .WithModelOfType<IOneThousandMeterTestFranceItalyPortugalRollingRoadModel>();

            // The base class skips the warning for Portugal, but this adds it for every VU723
            // whatever the country. A VU723 gives warning, accept L factor, then rolling road; any
            // other model gives only the last two pages.
            if (tachoModel == EnumSupportedTachographModel.VU723)
            {
                pageBuilder = pageBuilder
               .AddPageOfType<WarningMessageViewModel>().WithDescription(WPResources.WARNING);
            }

            return pageBuilder
                .AddPageOfType<OneThousandMeterTestAcceptLFactorViewModel>().WithDescription(string.Empty)
                .EndsWithPageOfType<OneThousandMeterTestFranceItalyPortugalRollingRoadViewModel>().WithDescription(string.Empty);
        }

        public Task HandleAsync(LFactorSubWizardRequestedMessage message, CancellationToken cancellationToken)
        {
            InvokeSubWizard<ManualLFactorEntryWizardDefinition>(this, message);

            return Task.CompletedTask;
        }

        public Task HandleAsync(ISubWizardDoneMessage message, CancellationToken cancellationToken)
        {
            ResumeMainWizard();

            return Task.CompletedTask;
        }

        public Task HandleAsync(InvokeKeyboardSubWizardMessage message, CancellationToken cancellationToken)
        {
            // The alias Wizard names this very class, so Wizard.KeypadSubWizardDefintion is the
            // nested type below and not the KeypadSubWizardDefintion declared directly in the same
            // namespace.
            InvokeSubWizard<Wizard.KeypadSubWizardDefintion>(this, message);

            return Task.CompletedTask;
        }

        /// <summary>
        /// Nested keypad sub wizard that shows the keyboard page and also handles
        /// ISubWizardDoneMessage itself, resuming the main wizard.
        /// </summary>
        public class KeypadSubWizardDefintion : SubWizardDefinitionBase<ParameterEx>, IHandle<ISubWizardDoneMessage>
        {
            public KeypadSubWizardDefintion(ParameterEx model) : base(model)
            {
                // The int is cast to the enum with no range check, so the help section is whatever
                // the sender stored in IntEnumHelpFileSection.
                HelpFileSection = (EnumHelpFileSection)model.IntEnumHelpFileSection;
            }

            protected override IList<Lazy<IPageViewModel>> InitialisePages()
                => MakeWizard().EndsWithPageOfType<KeyboardPageViewModel>().WithDescription(string.Empty);

            public Task HandleAsync(ISubWizardDoneMessage message, CancellationToken cancellationToken)
            {
                ResumeMainWizard();

                return Task.CompletedTask;
            }
        }
    }
}
