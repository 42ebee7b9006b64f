/*
 * Event data that carries one received message object to MessageCompleted subscribers. The message
 * is set once and exposed read-only.
 */
using System;
using Fenmerex.WP.Common.Services.Libraries.DSRC622Comms.Interfaces;

namespace Fenmerex.WP.Common.Services.Libraries.DSRC622Comms.Models
{
    public class QMessageEventArgs : EventArgs
    {
        private readonly IQMessage qMessageParam;

        public QMessageEventArgs(IQMessage qMessageParam)
        {
            this.qMessageParam = qMessageParam;
        }

        public IQMessage QMessageParam => qMessageParam;
    }
}
