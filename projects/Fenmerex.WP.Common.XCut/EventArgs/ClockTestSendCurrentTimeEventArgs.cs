/*
 * Reports the result of sending the current time: a success flag, the sent time text and an offset
 * text, all set by the constructor and exposed without setters.
 */
using System;

namespace Fenmerex.WP.Common.XCut.EventArgs
{
    public class ClockTestSendCurrentTimeEventArgs : System.EventArgs
    {
        private bool _result;
        public bool Result
        {
            get { return _result; }
        }

        private string _sentTime;
        public string SentTime
        {
            get { return _sentTime; }
        }


        private readonly string _offset;
        public string Offset
        {
            get { return _offset; }
        }
        

        public ClockTestSendCurrentTimeEventArgs(bool result, string sentTime, string offset)
        {
            _result = result;
            _sentTime = sentTime;
            _offset = offset;
        }
    }
}
