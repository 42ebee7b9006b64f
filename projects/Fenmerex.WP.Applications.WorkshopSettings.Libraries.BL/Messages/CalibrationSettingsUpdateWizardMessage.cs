/*
 * Sealed InvokeSubWizardMessage subclass that only forwards a model object to its base constructor
 * and declares nothing else.
 */
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.Messages;

namespace Fenmerex.WP.Applications.WorkshopSettings.Libraries.BL.Models.Messages
{
    #region Namespaces

    #endregion

    public sealed class CalibrationSettingsUpdateWizardMessage : InvokeSubWizardMessage
    {
        public CalibrationSettingsUpdateWizardMessage(object model) : base(model) {}
    }
}
