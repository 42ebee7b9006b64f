/*
 * Carries a pulse count and a validity flag. Valid defaults to true, so a raiser must pass false
 * explicitly to mark the count unusable.
 */
using System;

namespace Fenmerex.WP.Common.XCut.EventArgs
{
    public class PulseCountEventArgs : System.EventArgs
    {
        private int myPulseCount;
        private bool myValid;

        public PulseCountEventArgs(int pulseCount, bool valid = true)
        {
            myPulseCount = pulseCount;
            myValid = valid;
        }

        public int PulseCount
        {
            get
            {
                return myPulseCount;
            }
        }

        public bool Valid
        {
            get
            {
                return myValid;
            }
        }
    }
}
