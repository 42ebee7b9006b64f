/*
 * Sealed message type that carries a model object, which its constructor hands to the
 * InvokeSubWizardMessage base unchanged.
 */
#region Namespaces

using Fenmerex.WP.Frameworks.WizardFramework.Libraries.Messages;

#endregion

namespace Fenmerex.WP.Applications.WorkshopSettings.Libraries.BL.Models.Messages
{
    public sealed class CalibrationSettingsWizardMessage : InvokeSubWizardMessage
    {
        public CalibrationSettingsWizardMessage(object model) : base(model) {}
    }
}
