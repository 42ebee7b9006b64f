using Fenmerex.WP.Frameworks.WizardFramework.Libraries.Messages;

namespace Fenmerex.WP.Applications.Programmer.Libraries.PL.Messages
{
    /// <summary>
    /// Defines how we message between MainViewModel and WizardViewModel
    /// </summary>
    public class CanLoggingWizardMessage : InvokeChainedWizardWithModelMessage
    {
        #region constructor(s)
        /// <summary>
        /// Opens a chained wizard for CAN logging and carries a model.
        /// </summary>
        public CanLoggingWizardMessage(object model) : base(model)
        {
        }
        #endregion constructor(s)
    }
}
