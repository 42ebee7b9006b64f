/*
 * Reports whether a communication attempt succeeded, as a flag fixed at construction.
 */
using System;

namespace Fenmerex.WP.Common.XCut.EventArgs
{
    public class CommsEventArgs : System.EventArgs
    {
        private bool myCommsSuccess;

        public CommsEventArgs(bool commsSuccess)
        {
            myCommsSuccess = commsSuccess;
        }

        public bool CommsSuccess
        {
            get
            {
                return myCommsSuccess;
            }
        }
    }
}
