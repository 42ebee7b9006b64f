/*
 * Carries a time status as free text to event handlers; the string is stored as given, with no
 * parsing, and may be null.
 */
using System;

namespace Fenmerex.WP.Applications.DSRC622.Libraries.DA.Messages
{
    public class TimeStatusEventArgs : EventArgs
    {
        private string _timeStatus;

        public TimeStatusEventArgs(string timeStatus)
        {
            TimeStatus = timeStatus;
        }

        public string TimeStatus
        {
            get
            {
                return _timeStatus;
            }
            set
            {
                _timeStatus = value;
            }
        }
    }
}
