/*
 * Sealed message class that wraps a model object by forwarding it to the InvokeSubWizardMessage
 * constructor, with no added members.
 */
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.Messages;

namespace Fenmerex.WP.Applications.WorkshopSettings.Libraries.BL.Models.Messages
{
    #region Namespaces

    #endregion

    public sealed class CustomBenchTestSettingsMessage : InvokeSubWizardMessage
    {
        public CustomBenchTestSettingsMessage(object model) : base(model) {}
    }
}
