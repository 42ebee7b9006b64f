/*
 * Carries no data; only the fact that the event fired matters.
 */
using System;

namespace Fenmerex.WP.Applications.DSRC622.Libraries.DA.Messages
{
    public class RestartEventArgs : EventArgs
    {
        public RestartEventArgs()
        {

        }
    }
}
