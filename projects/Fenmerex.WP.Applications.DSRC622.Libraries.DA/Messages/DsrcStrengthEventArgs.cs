/*
 * Carries one integer strength value to event handlers. The constructor stores it through the
 * public setter, so any handler may overwrite it.
 */
using System;

namespace Fenmerex.WP.Applications.DSRC622.Libraries.DA.Messages
{
    public class DsrcStrengthEventArgs : EventArgs
    {
        private int _dsrcStrength;

        public DsrcStrengthEventArgs(int dsrcStrength)
        {
            DsrcStrength = dsrcStrength;
        }

        public int DsrcStrength
        {
            get
            {
                return _dsrcStrength;
            }
            set
            {
                _dsrcStrength = value;
            }
        }
    }
}
