/*
 * Carries a speed reading as an unsigned 16-bit value with two range flags, all fixed when the
 * message is built.
 */
using System;
using Fenmerex.WP.Applications.Taximeter.BL.Interfaces.Models.Messages;

namespace Fenmerex.WP.Applications.Taximeter.Libraries.BL.Models.Messages
{
    internal sealed class RollingRoadSpeedMessage : IRollingRoadSpeedMessage
    {
        /// <summary>
        /// Both flags default to false and are taken from the caller as given, not worked out from
        /// the speed, so a message built from the speed alone reports neither case.
        /// </summary>
        internal RollingRoadSpeedMessage(UInt16 speed, Boolean withinRange = false, Boolean belowRangeError = false)
        {
            Speed = speed;
            WithinRange = withinRange;
            BelowRangeError = belowRangeError;
        }

        public UInt16 Speed { get; private set; }

        public Boolean WithinRange { get; private set; }

        public Boolean BelowRangeError { get; private set; }
    }
}
