/*
 * Extends the chain-next wizard message with the type of the wizard to chain to next.
 */
using System;
using Fenmerex.WP.Frameworks.WizardFrameworkNet6.Contracts.Messages;

namespace Fenmerex.WP.Applications.FieldFlash.Libraries.BL.Interfaces.Messages;

public interface IFieldFlashChainNextWizardMessage : IChainNextWizardMessage
{
    public Type NextWizardType
    {
        get;
    }
}
