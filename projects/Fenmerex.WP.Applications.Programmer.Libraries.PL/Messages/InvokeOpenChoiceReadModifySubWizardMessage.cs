/*
 * A sub-wizard invocation message that carries an IReadModifyModel. The constructor accepts only
 * that interface, while Model, settable only inside the class, exposes it as object, so the
 * receiving sub-wizard has to cast it back before use.
 */
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.Messages;

namespace Fenmerex.WP.Applications.Programmer.Libraries.PL.Messages
{
    /// <summary>
    /// Defines how we message between MainViewModel and WizardViewModel
    /// </summary>
    public class InvokeOpenChoiceReadModifySubWizardMessage : IInvokeSubWizardMessage
    {
        #region Public Properties

        public object Model { get; private set; }

        #endregion Public Properties

        #region Public Constructors

        public InvokeOpenChoiceReadModifySubWizardMessage(IReadModifyModel param)
        {
            this.Model = param;
        }

        #endregion Public Constructors
    }
}
