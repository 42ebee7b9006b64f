/*
 * Event data holding one text notification, set at construction and read-only afterward.
 */
using System;

namespace Fenmerex.WP.Common.Services.Libraries.DSRC622Comms.Models
{
    public class QNotifyEventArgs : EventArgs
    {
        public QNotifyEventArgs(string notifyMessage)
        {
            QNotifyMessage = notifyMessage;
        }

        public string QNotifyMessage { get; private set; }
    }
}
