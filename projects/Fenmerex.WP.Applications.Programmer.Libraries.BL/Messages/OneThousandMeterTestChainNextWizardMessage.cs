/*
 * Carries the next wizard type and an auto-advance flag for a chain-next request in a 1000 m test.
 * Both values are fixed at construction and are not checked, so the type may be null.
 */
using System;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.Messages;

namespace Fenmerex.WP.Applications.Programmer.Libraries.BL.Models.Messages
{
    public sealed class OneThousandMeterTestChainNextWizardMessage : IChainNextWizardMessage
    {
        public OneThousandMeterTestChainNextWizardMessage(Type nextWizardType, bool autoAdvance)
        {
            NextWizardType = nextWizardType;
            AutoAdvance = autoAdvance;
        }

        public Type NextWizardType { get; private set; }

        public bool AutoAdvance { get; private set; }
    }
}
