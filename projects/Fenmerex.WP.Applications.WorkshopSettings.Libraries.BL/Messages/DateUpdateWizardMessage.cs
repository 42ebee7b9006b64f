/*
 * Sealed message type whose only member is a constructor passing the given model object on to
 * InvokeSubWizardMessage.
 */
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.Messages;

namespace Fenmerex.WP.Applications.WorkshopSettings.Libraries.BL.Models.Messages
{
    #region Namespaces

    #endregion

    public sealed class DateUpdateWizardMessage : InvokeSubWizardMessage
    {
        public DateUpdateWizardMessage(object model) : base(model) {}
    }
}
