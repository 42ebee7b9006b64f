/*
 * Wraps one IRtmModel as event data; the constructor sets it, and the public setter lets it be
 * replaced afterwards.
 */
using System;
using Fenmerex.WP.Applications.DSRC651.Libraries.DA.Interfaces;

namespace Fenmerex.WP.Applications.DSRC651.Libraries.DA.Messages
{
    public class RtmModelEventArgs : EventArgs
    {
        public RtmModelEventArgs(IRtmModel rtmModel)
        {
            RtmModel = rtmModel;
        }

        private IRtmModel _rtmModel;
        public IRtmModel RtmModel { get { return _rtmModel; } set { _rtmModel = value; } }
    }
}
