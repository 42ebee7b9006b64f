/*
 * Carries one speed reading as a double, fixed at construction and exposed read-only.
 */
using System;

namespace Fenmerex.WP.Common.XCut.EventArgs
{
    public class SensorTestEventArgs : System.EventArgs
    {
        private double _speed;

        public SensorTestEventArgs(double speed)
        {
            _speed = speed;
        }

        public double Speed
        {
            get
            {
                return _speed;
            }
        }
    }
}
