/*
 * Unsealed InvokeSubWizardMessage subclass that forwards its model object to the base; other
 * classes may derive from it.
 */
#region Namespaces

using Fenmerex.WP.Frameworks.WizardFramework.Libraries.Messages;

#endregion

namespace Fenmerex.WP.Applications.WorkshopSettings.Libraries.BL.Models.Messages
{
    public class CustomBenchTestSpeedWizardMessage : InvokeSubWizardMessage
    {
        public CustomBenchTestSpeedWizardMessage(object model) : base(model) {}
    }
}
