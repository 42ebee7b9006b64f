/*
 * Sealed subclass of InvokeSubWizardMessage that hands the supplied model object to the base
 * constructor and declares nothing else.
 */
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.Messages;

namespace Fenmerex.WP.Applications.WorkshopSettings.Libraries.BL.Models.Messages
{
    #region Namespaces

    #endregion

    public sealed class TextUpdateWizardMessage : InvokeSubWizardMessage
    {
        public TextUpdateWizardMessage(object model) : base(model) {}
    }
}
