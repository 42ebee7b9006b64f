/*
 * Sealed subclass of InvokeSubWizardMessage whose constructor forwards a model object to the base
 * and adds nothing else.
 */
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.Messages;

namespace Fenmerex.WP.Applications.WorkshopSettings.Libraries.BL.Models.Messages
{
    #region Namespaces

    #endregion

    public sealed class NumberUpdateWizardMessage : InvokeSubWizardMessage
    {
        public NumberUpdateWizardMessage(object model) : base(model) {}
    }
}
