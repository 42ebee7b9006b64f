/*
 * Carries a distance and, optionally, the tacho type it applies to. Private setters fix both
 * values at construction.
 */
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Applications.Programmer.DA.Interfaces.Messages;
using System.Diagnostics;

namespace Fenmerex.WP.Applications.Programmer.Libraries.DA.Messages
{
    internal sealed class DistanceTravelledMessage : IDistanceTravelledMessage
    {
        internal DistanceTravelledMessage(decimal distance)
        {
            Distance = distance;
            // Only this constructor writes a debug trace, and it leaves Tacho null.
            Debug.WriteLine("DistanceTravelledMessage :     " + Distance);
        }

        /// <summary>
        /// This overload sets both values and writes no trace.
        /// </summary>
        internal DistanceTravelledMessage(decimal distance, ITachoType tacho)
        {
            Distance = distance;
            Tacho = tacho;
        }

        public decimal Distance
        {
            get;
            private set;
        }

        public ITachoType Tacho
        {
            get;
            private set;
        }
    }
}
