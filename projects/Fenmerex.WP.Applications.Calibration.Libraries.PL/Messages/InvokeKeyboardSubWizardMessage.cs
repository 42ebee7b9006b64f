/*
 * Wraps a keyboard ParameterEx as the Model of an IInvokeSubWizardMessage, so a page can publish
 * its keyboard settings to whoever handles the message.
 */
using Fenmerex.WP.Common.Controls.KeyboardControl.BL.Models;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.Messages;

namespace Fenmerex.WP.Applications.Calibration.Libraries.PL.Messages
{
    public class InvokeKeyboardSubWizardMessage : IInvokeSubWizardMessage
    {
        #region Private Members
       object _model;
        #endregion

        #region CTOR
        public InvokeKeyboardSubWizardMessage(ParameterEx param)
        {
            Model = param;
        }
        #endregion

        #region IInvokeSubWizardMessage

        public object Model
        {
            get { return _model; }
            // The setter is private and used only by the constructor, so the model cannot be
            // replaced after construction.
            private set { _model = value; }
        }
        #endregion

     
    }
}
