/*
 * Sealed message class that carries a model object by handing it to the InvokeSubWizardMessage
 * base constructor, with no other members.
 */
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.Messages;

namespace Fenmerex.WP.Applications.WorkshopSettings.Libraries.BL.Models.Messages
{
    #region Namespaces

    #endregion

    public sealed class PinNumberStorageMessage : InvokeSubWizardMessage
    {
        public PinNumberStorageMessage(object model) : base(model) {}
    }
}
