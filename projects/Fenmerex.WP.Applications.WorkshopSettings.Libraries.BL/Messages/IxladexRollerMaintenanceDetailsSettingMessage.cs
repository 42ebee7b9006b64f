/*
 * Sub-wizard invocation message that hands its model to the base class and can also carry roller
 * maintenance details, which stay null until a caller sets Details.
 */
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.DataModels;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.Messages;

namespace Fenmerex.WP.Applications.WorkshopSettings.Libraries.BL.Models.Messages
{
    public sealed class IxladexRollerMaintenanceDetailsSettingMessage : InvokeSubWizardMessage
    {
        public IxladexRollerMaintenanceDetails Details { get; set; }

        public IxladexRollerMaintenanceDetailsSettingMessage(object model)
            : base(model)
        {   
        }
    }
}
