using Fenmerex.WP.Frameworks.WizardFramework.Libraries.Messages;

namespace Fenmerex.WP.Applications.Programmer.Libraries.PL.Messages
{
    /// <summary>
    /// Defines how we message between MainViewModel and WizardViewModel
    /// </summary>
    public class InvokeKFactorChainedWizardMessage : InvokeChainedWizardMessage
    {
        #region Public Constructors

        public InvokeKFactorChainedWizardMessage()
        {
        }

        #endregion Public Constructors
    }
}
