/*
 * Immutable message naming the wizard type to chain to next and whether to advance automatically;
 * both values are fixed in the constructor, since the setters are private.
 */
using System;
using Fenmerex.WP.Applications.SensorTest.BL.Interfaces.Messages;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.Messages;

namespace Fenmerex.WP.Applications.SensorTest.Libraries.BL.Models.Messages
{
    public sealed class SensorAndCableTestChainNextWizardMessage : ISensorAndCableTestChainNextWizardMessage, IChainNextWizardMessage
    {
        /// <summary>
        /// Neither argument is checked, so a null type is stored as given.
        /// </summary>
        public SensorAndCableTestChainNextWizardMessage(Type nextWizardType, Boolean autoAdvance)
        {
            NextWizardType = nextWizardType;
            AutoAdvance = autoAdvance;
        }

        #region IChainNextWizardMessage Members

        public Type NextWizardType { get; private set; }
        public Boolean AutoAdvance { get; private set; }

        #endregion
    }
}
