/*
 * A sub-wizard invocation message with an untyped model. Unlike the other IInvokeSubWizardMessage
 * types in this folder, its Model has a public setter, so the payload can be replaced after
 * construction.
 */
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.Messages;



namespace Fenmerex.WP.Applications.Programmer.Libraries.PL.Messages
{
    public class InvokeLFactorSelectionSubWizardMessage : IInvokeSubWizardMessage
    {
        #region constructor(s)

        public InvokeLFactorSelectionSubWizardMessage(object model)
        {
            Model = model;
        }

        #endregion constructor(s)

        #region owned properties
        public object Model { get; set; } 
        #endregion owned properties
    }
}
