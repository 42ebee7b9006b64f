/*
 * Declares a wizard message that carries any model object, passing it unchanged to the
 * InvokeSubWizardMessage base constructor.
 */
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.Messages;



namespace Fenmerex.WP.Applications.Programmer.Libraries.PL.Messages
{
    public class CanBusDataTestWizardMessage : InvokeSubWizardMessage
    {       
        #region constructor(s)
        public CanBusDataTestWizardMessage(object model) : base(model)
        {
        }

        #endregion
    }
}
