/*
 * Holds one distance reading as a Double, set only by the internal constructor and read through
 * the distance message interface.
 */
using System;
using Fenmerex.WP.Applications.Taximeter.BL.Interfaces.Models.Messages;

namespace Fenmerex.WP.Applications.Taximeter.Libraries.BL.Models.Messages
{
    internal sealed class RollingRoadDistanceMessage : IRollingRoadDistanceMessage
    {
        /// <summary>
        /// The value is stored as given, with no range or sign check.
        /// </summary>
        internal RollingRoadDistanceMessage(Double distance)
        {
            Distance = distance;
        }

        public Double Distance { get; private set; }
    }
}
