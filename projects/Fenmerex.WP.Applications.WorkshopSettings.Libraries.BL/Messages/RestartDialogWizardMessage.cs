/*
 * Sealed InvokeSubWizardMessage subclass whose one constructor passes the given model object to
 * the base; it declares nothing more.
 */
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.Messages;

namespace Fenmerex.WP.Applications.WorkshopSettings.Libraries.BL.Models.Messages
{
    #region Namespaces

    #endregion

    public sealed class RestartDialogWizardMessage : InvokeSubWizardMessage
    {
        public RestartDialogWizardMessage(object model) : base(model) {}
    }
}
