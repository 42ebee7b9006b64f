/*
 * Holds the results of a fixed-distance run as six integers: W and Flexi pulse width times at
 * points 1 and 2, a W factor pulse count at point 2, and a W factor. It has no logic of its own.
 * Each property reads and writes only its own backing field, and no setter checks or adjusts the
 * value it is given.
 */
namespace Fenmerex.WP.Applications.Programmer.Libraries.BL.Models
{
    /// <summary>
    /// Fixed Distance 2 Run Metric class is used when the Fixed distance 2 routine is run.
    /// </summary>
    internal class FixedDistance2RunMetric
    {
        /// <summary>
        /// Every field starts at -1 and keeps that value until its setter is called. Nothing in
        /// this class validates, resets or combines the values.
        /// </summary>
        private int myWPulseWidthTimePoint1 = -1;
        private int myFlexiPulseWidthTimePoint1 = -1;
        private int myWPulseWidthTimePoint2 = -1;
        private int myFlexiPulseWidthTimePoint2 = -1;
        private int myWFactorPulseCountPoint2 = -1;
        private int myWFactor = -1;

        public int WPulseWidthTimePoint1
        {
            get
            {
                return myWPulseWidthTimePoint1;
            }
            set
            {
                myWPulseWidthTimePoint1 = value;
            }
        }

        public int FlexiPulseWidthTimePoint1
        {
            get
            {
                return myFlexiPulseWidthTimePoint1;
            }
            set
            {
                myFlexiPulseWidthTimePoint1 = value;
            }
        }

        public int WPulseWidthTimePoint2
        {
            get
            {
                return myWPulseWidthTimePoint2;
            }
            set
            {
                myWPulseWidthTimePoint2 = value;
            }
        }

        public int FlexiPulseWidthTimePoint2
        {
            get
            {
                return myFlexiPulseWidthTimePoint2;
            }
            set
            {
                myFlexiPulseWidthTimePoint2 = value;
            }
        }

        public int WFactorPulseCountPoint2
        {
            get
            {
                return myWFactorPulseCountPoint2;
            }
            set
            {
                myWFactorPulseCountPoint2 = value;
            }
        }

        public int WFactor
        {
            get
            {
                return myWFactor;
            }
            set
            {
                myWFactor = value;
            }
        }
    }
}
