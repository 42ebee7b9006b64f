/*
 * Declares a wizard message whose untyped model argument is handed directly to the
 * InvokeSubWizardMessage base constructor.
 */
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.Messages;



namespace Fenmerex.WP.Applications.Programmer.Libraries.PL.Messages
{
    public class CanDsrcDataTestWizardMessage : InvokeSubWizardMessage
    {       
        #region constructor(s)
        public CanDsrcDataTestWizardMessage(object model) : base(model)
        {
        }

        #endregion
    }
}
