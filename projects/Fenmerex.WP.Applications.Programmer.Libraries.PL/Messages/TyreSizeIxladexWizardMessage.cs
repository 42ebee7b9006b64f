using Fenmerex.WP.Frameworks.WizardFramework.Libraries.Messages;

namespace Fenmerex.WP.Applications.Programmer.Libraries.PL.Messages
{
    /// <summary>
    /// Defines how we message between MainViewModel and WizardViewModel
    /// </summary>
    public class TyreSizeIxladexWizardMessage : InvokeSubWizardMessage
    {
        #region constructor(s)
        public TyreSizeIxladexWizardMessage(object model) : base(model)
        {
        }
        #endregion constructor(s)
    }
}
