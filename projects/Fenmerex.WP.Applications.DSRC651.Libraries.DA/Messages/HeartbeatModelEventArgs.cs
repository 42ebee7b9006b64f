/*
 * Event data carrying one heartbeat model to subscribers; the constructor sets it, and the public
 * setter lets a handler replace it.
 */
using System;
using Fenmerex.WP.Applications.DSRC651.Libraries.DA.Interfaces;

namespace Fenmerex.WP.Applications.DSRC651.Libraries.DA.Messages
{
    public class HeartbeatModelEventArgs : EventArgs
    {
        #region Construction
        public HeartbeatModelEventArgs(IHeartbeatModel heartbeatModel)
        {
            HeartbeatModel = heartbeatModel;
        }
        #endregion
        #region Props
        public IHeartbeatModel HeartbeatModel { get; set; }
        #endregion
    }
}
