/*
 * Carries three time values typed as object (optimo time, tacho UTC and tacho local), so handlers
 * must cast them to whatever type the raiser stored.
 */
using System;

namespace Fenmerex.WP.Common.XCut.EventArgs
{
    public class ClockTestTimeEventArgs : System.EventArgs
    {
        private object _optimoTime;
        public object TachoUTC
        {
            get { return _tachoUTC; }
        }

        public object OptimoTime
        {
            get { return _optimoTime; }
        }

        private object _tachoUTC;
        private object _tachoLocal;

        public object TachoLocal
        {
            get { return _tachoLocal; }
        }

        /// <summary>
        /// The argument order is optimoTime, tachoUTC, tachoLocal. As all three are object, a
        /// misordered call still compiles.
        /// </summary>
        public ClockTestTimeEventArgs(object optimoTime, object tachoUTC, object tachoLocal)
        {
            _optimoTime = optimoTime;
            _tachoUTC = tachoUTC;
            _tachoLocal = tachoLocal;
        }
    }
}
