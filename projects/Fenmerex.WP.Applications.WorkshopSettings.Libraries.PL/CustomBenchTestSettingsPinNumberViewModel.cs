/*
 * Pin-entry page for unlocking custom bench test settings. It reuses PinNumberViewModel's keypad
 * and checks, passing the bench test model as the PIN model, and tells the wizard which help
 * section to show.
 */
using Fenmerex.WP.Applications.WorkshopSettings.BL.Interfaces.Models;
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.PL.Interfaces;
using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.UI.ViewContexts;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.Messages;

namespace Fenmerex.WP.Applications.WorkshopSettings.Libraries.PL.ViewModels.Pages
{
    public class CustomBenchTestSettingsPinNumberViewModel : PinNumberViewModel, ICustomBenchTestSettingsPinNumberViewModel
    {
        /// <summary>
        /// The bench test model must also implement IPinNumberModel. Otherwise the as-cast passes
        /// null and the base fails when Enter reaches validation.
        /// </summary>
        public CustomBenchTestSettingsPinNumberViewModel(ICustomBenchTestModel pinNumberModel, IPageViewContext pageViewContext, ILanguageModel languageModel)
            : base(pinNumberModel as IPinNumberModel, pageViewContext, languageModel)
        {
            EA.Publish(new SetHelpFileSectionMessage(EnumHelpFileSection.eWorkShopSettingsCustomTestUnlock));
        }
    }
}
