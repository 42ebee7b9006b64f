/*
 * Requests the file validation sub-wizard, handing an optional model to the base message; the
 * parameterless constructor forwards null as the model.
 */
#nullable enable
using Fenmerex.WP.Frameworks.WizardFrameworkNet6.Libraries.Messages;

namespace Fenmerex.WP.Applications.CardAndVUDownloader.Libraries.BL.Messages
{
    public class InvokeFileValidationSubWizardMessage : InvokeSubWizardMessage
    {
        public InvokeFileValidationSubWizardMessage() : this(null) { }
        public InvokeFileValidationSubWizardMessage(object? model) : base(model) { }
    }
}
