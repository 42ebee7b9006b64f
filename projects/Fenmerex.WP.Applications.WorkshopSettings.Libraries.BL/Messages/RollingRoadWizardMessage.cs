/*
 * Sealed message type that forwards its model object to InvokeSubWizardMessage and adds no fields,
 * properties or methods.
 */
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.Messages;

namespace Fenmerex.WP.Applications.WorkshopSettings.Libraries.BL.Models.Messages
{
    #region Namespaces

    #endregion

    public sealed class RollingRoadWizardMessage : InvokeSubWizardMessage
    {
        public RollingRoadWizardMessage(object model) : base(model) {}
    }
}
