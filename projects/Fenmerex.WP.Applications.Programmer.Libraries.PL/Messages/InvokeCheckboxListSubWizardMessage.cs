/*
 * A sub-wizard invocation message whose payload must be a ParameterEx. The constructor stores it
 * in Model, which exposes it only as object and cannot be reassigned from outside, so a receiver
 * must cast it back.
 */
using Fenmerex.WP.Common.Controls.KeyboardControl.BL.Models;

namespace Fenmerex.WP.Applications.Programmer.Libraries.PL.Messages
{
    /// <summary>
    /// Defines how we message between MainViewModel and WizardViewModel
    /// </summary>
    public class InvokeCheckboxListSubWizardMessage : Frameworks.WizardFramework.Contracts.Messages.IInvokeSubWizardMessage
    {
        #region Public Properties

        public object Model { get; private set; }

        #endregion Public Properties

        #region Public Constructors

        public InvokeCheckboxListSubWizardMessage(ParameterEx param)
        {
            this.Model = param;
        }

        #endregion Public Constructors
    }
}
