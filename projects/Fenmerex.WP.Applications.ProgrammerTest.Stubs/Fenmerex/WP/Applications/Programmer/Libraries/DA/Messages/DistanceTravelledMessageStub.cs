/*
 * Message that carries a single decimal distance, fixed in the constructor and written to debug
 * output; both properties have private setters, so only the class itself can change them.
 */
using Fenmerex.WP.Applications.Programmer.DA.Interfaces.Messages;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataModels;
using System.Diagnostics;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.DataModels;

namespace Fenmerex.WP.Applications.Programmer.Libraries.DA.Messages
{
    internal sealed class DistanceTravelledMessageStub : IDistanceTravelledMessage
    {
        #region Private members
        private decimal distance;
        private ITachoType tacho;
        #endregion

        #region Create Methods

        internal DistanceTravelledMessageStub(decimal distance)
        {
            Distance = distance;

            // Debug.WriteLine is conditional on the DEBUG symbol, so release builds log nothing
            // here.
            Debug.WriteLine($"DistanceTravelledMessageStub :     {Distance}");
        }

        #endregion

        public decimal Distance
        {
            get { return distance; }
            private set { distance = value; }
        }

        public ITachoType Tacho
        {
            get { return tacho; }
            private set { tacho = value; }
        }
    }
}
