/*
 * Event data carrying one echo model to subscribers; the constructor sets it, and the public
 * setter lets a handler replace it.
 */
using System;
using Fenmerex.WP.Applications.DSRC651.Libraries.DA.Interfaces;

namespace Fenmerex.WP.Applications.DSRC651.Libraries.DA.Messages
{
    public class EchoModelEventArgs : EventArgs
    {
        #region Construction
        public EchoModelEventArgs(IEchoModel echoModel)
        {
            EchoModel = echoModel;
        }
        #endregion
        #region Props
        public IEchoModel EchoModel { get; set; }
        #endregion
    }
}
