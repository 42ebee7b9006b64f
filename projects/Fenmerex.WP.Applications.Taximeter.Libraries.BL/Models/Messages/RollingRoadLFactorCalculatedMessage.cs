/*
 * Carries an LFactor as an unsigned 16-bit value with a validity flag, both fixed when the message
 * is built.
 */
using System;
using Fenmerex.WP.Applications.Taximeter.BL.Interfaces.Models.Messages;

namespace Fenmerex.WP.Applications.Taximeter.Libraries.BL.Models.Messages
{
    internal sealed class RollingRoadLFactorCalculatedMessage : IRollingRoadLFactorCalculatedMessage
    {
        /// <summary>
        /// Valid defaults to true, so callers flag a failed result by passing false, and the
        /// LFactor is stored as given either way.
        /// </summary>
        internal RollingRoadLFactorCalculatedMessage(UInt16 lfactor, Boolean valid = true)
        {
            LFactor = lfactor;
            Valid = valid;
        }

        public UInt16 LFactor { get; private set; }
        public Boolean Valid { get; private set; }
    }
}
