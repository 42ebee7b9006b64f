/*
 * Chain-next-wizard message raised from the main menu. It adds no state and passes the next wizard
 * type and auto-advance flag straight to ChainNextWizardMessage, so handlers tell it apart by its
 * type.
 */
using System;
using Fenmerex.WP.Applications.Programmer.Libraries.PL.Interfaces;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.Messages;

namespace Fenmerex.WP.Applications.Programmer.Libraries.BL.Models.Messages
{
    /// <summary>
    /// Chain next wizard when called from the main menu.
    /// </summary>
    public sealed class ProgrammerMenuChainNextWizardMessage : ChainNextWizardMessage, IProgrammerMenuChainNextWizardMessage
    {
        public ProgrammerMenuChainNextWizardMessage(Type nextWizardType, bool autoAdvance)
            : base(nextWizardType, autoAdvance)
        {
        }
    }
}
