/*
 * A sub-wizard invocation message carrying an ILFactorCalculationModel, stored by the constructor
 * in the object-typed Model property, which has a private setter.
 */
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.Messages;

namespace Fenmerex.WP.Applications.Programmer.Libraries.PL.Messages
{
    public class InvokeLFactorCalculationSubWizardMessage : IInvokeSubWizardMessage
    {
        public InvokeLFactorCalculationSubWizardMessage(ILFactorCalculationModel parameter)
        {
            Model = parameter;
        }

        public object Model { get; private set; }
    }
}
