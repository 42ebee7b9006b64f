/*
 * Event data carrying one extended RTM model to subscribers; the constructor sets it, and the
 * public setter lets a handler replace it.
 */
using System;
using Fenmerex.WP.Applications.DSRC651.Libraries.DA.Interfaces;

namespace Fenmerex.WP.Applications.DSRC651.Libraries.DA.Messages
{
    public class RtmExtendedModelEventArgs : EventArgs
    {
        #region Construction
        public RtmExtendedModelEventArgs(IRtmExtendedModel rtmExtendedModel)
        {
            RtmExtendedModel = rtmExtendedModel;
        }
        #endregion
        #region Props
        public IRtmExtendedModel RtmExtendedModel { get; set; }
        #endregion
    }
}
