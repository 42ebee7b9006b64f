namespace Fenmerex.WP.Applications.Programmer.Libraries.BL.Models.Messages
{
    using System;
    using System.Linq;
    using Fenmerex.WP.Applications.Programmer.Libraries.PL.Interfaces;
    using Fenmerex.WP.Frameworks.WizardFramework.Libraries.Messages;

    /// <summary>
    /// Message relating to chaining from the clock test wizard to
    /// another.
    /// </summary>
    internal class ClockTestChainNextWizardMessage : ChainNextWizardMessage, IClockTestChainNextWizardMessage
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public ClockTestChainNextWizardMessage(Type nextWizardType, bool autoAdvance) :
            base(nextWizardType, autoAdvance)
        {
        }
    }
}
