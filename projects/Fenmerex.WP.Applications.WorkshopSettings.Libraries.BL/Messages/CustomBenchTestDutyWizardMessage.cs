/*
 * Sealed subclass of InvokeSubWizardMessage; its one constructor passes the supplied model object
 * to the base and adds nothing.
 */
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.Messages;

namespace Fenmerex.WP.Applications.WorkshopSettings.Libraries.BL.Models.Messages
{
    #region Namespaces

    #endregion

    public sealed class CustomBenchTestDutyWizardMessage : InvokeSubWizardMessage
    {
        public CustomBenchTestDutyWizardMessage(object model) : base(model) {}
    }
}
