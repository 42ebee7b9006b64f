/*
 * Unsealed message class that hands its model object to the InvokeSubWizardMessage base and adds
 * no behavior.
 */
#region Namespaces

using Fenmerex.WP.Frameworks.WizardFramework.Libraries.Messages;

#endregion

namespace Fenmerex.WP.Applications.WorkshopSettings.Libraries.BL.Models.Messages
{
    public class EulaWizardMessage : InvokeSubWizardMessage
    {
        public EulaWizardMessage(object model) : base(model) {}
    }
}
