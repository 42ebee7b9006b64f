/*
 * Sealed message type that passes its model object to the InvokeSubWizardMessage constructor; it
 * declares no other members or behavior.
 */
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.Messages;

namespace Fenmerex.WP.Applications.WorkshopSettings.Libraries.BL.Models.Messages
{
    #region Namespaces

    #endregion

    public sealed class IxladexCorrectionTableWizardMessage : InvokeSubWizardMessage
    {
        public IxladexCorrectionTableWizardMessage(object model) : base(model) {}
    }
}
