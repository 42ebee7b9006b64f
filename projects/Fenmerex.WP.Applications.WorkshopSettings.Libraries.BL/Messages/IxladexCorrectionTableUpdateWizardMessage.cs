/*
 * Sealed InvokeSubWizardMessage subclass that declares only a constructor, which forwards the
 * supplied model object to the base unchanged.
 */
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.Messages;

namespace Fenmerex.WP.Applications.WorkshopSettings.Libraries.BL.Models.Messages
{
    #region Namespaces

    #endregion

    public sealed class IxladexCorrectionTableUpdateWizardMessage : InvokeSubWizardMessage
    {
        public IxladexCorrectionTableUpdateWizardMessage(object model) : base(model) {}
    }
}
