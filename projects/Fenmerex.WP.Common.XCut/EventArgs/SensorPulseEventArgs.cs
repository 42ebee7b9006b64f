/*
 * Carries three integers from a sensor pulse measurement, WPulseWidth, FlexiPulseWidth and
 * WFactorCount, set in that constructor order and read through getter-only properties.
 */
using System;

namespace Fenmerex.WP.Common.XCut.EventArgs
{
    public class SensorPulseEventArgs : System.EventArgs
    {   
        private int myWPulseWidth;       
        private int myFlexiPulseWidth;
        private int myWFactorCount;
        

        /// <summary>
        /// All three parameters are int, so the compiler cannot catch arguments passed in the wrong
        /// order.
        /// </summary>
        public SensorPulseEventArgs(int wPulseWidth, int flexiPulseWidth, int wFactorCount)
        {
            myWPulseWidth = wPulseWidth;
            myFlexiPulseWidth = flexiPulseWidth;
            myWFactorCount = wFactorCount;
        }

        public int WPulseWidth
        {
            get
            {
                return myWPulseWidth;
            }
        }

        public int FlexiPulseWidth
        {
            get
            {
                return myFlexiPulseWidth;
            }
        }

        public int WFactorCount
        {
            get
            {
                return myWFactorCount;
            }
        }
    }
}
