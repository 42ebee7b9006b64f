/*
 * Unsealed message type that hands its model object to the InvokeSubWizardMessage constructor; it
 * adds nothing, and other classes may derive from it.
 */
#region Namespaces

using Fenmerex.WP.Frameworks.WizardFramework.Libraries.Messages;

#endregion

namespace Fenmerex.WP.Applications.WorkshopSettings.Libraries.BL.Models.Messages
{
    public class CalibrationSettingsCorrectionFactorWizardMessage : InvokeSubWizardMessage
    {
        public CalibrationSettingsCorrectionFactorWizardMessage(object model) : base(model) {}
    }
}
