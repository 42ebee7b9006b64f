/*
 * Chain-next-wizard message for the rolling road menu. It passes the next wizard type and
 * auto-advance flag straight to ChainNextWizardMessage and adds only the menu interface.
 */
#region

using System;
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models.Messages;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.Messages;

#endregion

namespace Fenmerex.WP.Applications.Programmer.Libraries.BL.Models.Messages
{
    public class RollingRoadMenuChainNextWizardMessage : ChainNextWizardMessage, IRollingRoadMenuChainNextWizardMessage
    {
        public RollingRoadMenuChainNextWizardMessage(Type nextWizardType, bool autoAdvance) : base(nextWizardType, autoAdvance)
        {
        }
    }
}
