/*
 * Sealed rolling-road menu chain message that carries an extra model object alongside the next
 * wizard type and auto-advance flag. The object is set by the constructor but can also be replaced
 * later.
 */
#region

using System;
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models.Messages;

#endregion

namespace Fenmerex.WP.Applications.Programmer.Libraries.BL.Models.Messages
{
    public sealed class RollingRoadMenuChainNextWizardWithModelMessage : RollingRoadMenuChainNextWizardMessage, IRollingRoadMenuChainNextWizardWithModelMessage
    {
        public RollingRoadMenuChainNextWizardWithModelMessage(Type nextWizardType, bool autoAdvance, object chainedModel) : base(nextWizardType, autoAdvance)
        {
            ChainedModel = chainedModel;
        }

        /// <summary>
        /// Has a public setter, so handlers can swap the chained model after the message is built.
        /// </summary>
        public object ChainedModel { get; set; }
    }
}
