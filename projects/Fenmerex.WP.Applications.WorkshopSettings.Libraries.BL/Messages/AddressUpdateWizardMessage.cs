/*
 * Sealed message type whose constructor passes the given model object straight to
 * InvokeSubWizardMessage; it adds no members.
 */
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.Messages;

namespace Fenmerex.WP.Applications.WorkshopSettings.Libraries.BL.Models.Messages
{
    #region Namespaces

    #endregion

    public sealed class AddressUpdateWizardMessage : InvokeSubWizardMessage
    {
        public AddressUpdateWizardMessage(object model) : base(model) {}
    }
}
