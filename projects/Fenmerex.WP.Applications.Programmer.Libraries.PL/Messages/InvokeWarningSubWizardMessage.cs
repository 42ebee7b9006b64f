/*
 * A sub-wizard invocation message whose payload is a ParameterEx, stored by the constructor in
 * Model, which outside code can read as object but cannot reassign.
 */
using Fenmerex.WP.Common.Controls.KeyboardControl.BL.Models;

namespace Fenmerex.WP.Applications.Programmer.Libraries.PL.Messages
{
    /// <summary>
    /// Defines how we message between MainViewModel and WizardViewModel
    /// </summary>
    public class InvokeWarningSubWizardMessage : Frameworks.WizardFramework.Contracts.Messages.IInvokeSubWizardMessage
    {
        #region Public Constructors

        public InvokeWarningSubWizardMessage(ParameterEx param)
        {
            this.Model = param;
        }

        #endregion Public Constructors

        #region Public Properties

        public object Model { get; private set; }

        #endregion Public Properties
    }
}
