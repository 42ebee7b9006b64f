/*
 * A sub-wizard invocation message that carries a WirelessDetails object alongside the model passed
 * to the base class.
 */
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.DataModels;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.Messages;

namespace Fenmerex.WP.Applications.WorkshopSettings.Libraries.BL.Models.Messages
{
    public sealed class WirelessDetailsSettingsMessage : InvokeSubWizardMessage
    {
        public WirelessDetails Details { get; set; }
        public WirelessDetailsSettingsMessage(object model) : base(model) { }
    }
}
