/*
 * Message carrying the wizard type to chain to next and an auto-advance flag, both set only in the
 * constructor and read-only to other code.
 */
using System;
using Fenmerex.WP.Applications.FieldFlash.Libraries.BL.Interfaces.Messages;

namespace Fenmerex.WP.Applications.FieldFlash.Libraries.BL.Messages
{
    public class FieldFlashChainNextWizardMessage : IFieldFlashChainNextWizardMessage
    {
        public FieldFlashChainNextWizardMessage(Type nextWizardType, bool autoAdvance)
        {
            NextWizardType = nextWizardType;
            AutoAdvance = autoAdvance;
        }

        public Type NextWizardType { get; private set; }

        public bool AutoAdvance { get; private set; }
    }
}
