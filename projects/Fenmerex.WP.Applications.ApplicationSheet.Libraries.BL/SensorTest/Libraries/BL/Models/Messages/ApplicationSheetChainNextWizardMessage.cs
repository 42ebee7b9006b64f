/*
 * Carries the type of the wizard to chain to next and whether it should advance on its own; both
 * values are set in the constructor and are read-only from outside.
 */
using System;
using Fenmerex.WP.Applications.SensorTest.BL.Interfaces.Messages;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.Messages;

namespace Fenmerex.WP.Applications.SensorTest.Libraries.BL.Models.Messages
{
    public sealed class ApplicationSheetChainNextWizardMessage : IApplicationSheetChainNextWizardMessage, IChainNextWizardMessage
    {
        public ApplicationSheetChainNextWizardMessage(Type nextWizardType, bool autoAdvance)
        {
            NextWizardType = nextWizardType;
            AutoAdvance = autoAdvance;
        }

        public Type NextWizardType { get; private set; }

        public bool AutoAdvance { get; private set; }
    }
}
