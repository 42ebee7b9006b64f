/*
 * Carries a clock test outcome: a success flag, the time error text and, optionally, a test count,
 * all set once by a constructor.
 */
using System;

namespace Fenmerex.WP.Common.XCut.EventArgs
{
    public class ClockTestResultsArgs : System.EventArgs
    {
        private bool _testSuccess;
        public bool TestSuccess
        {
            get { return _testSuccess; }
        }

        private string _timeErrorValue;
        public string TimeErrorValue
        {
            get { return _timeErrorValue; }
        }

        private int _testCount;
        public int TestCount
        {
            get { return _testCount; }
        }

        /// <summary>
        /// The parameters share the field names, so the this qualifier is needed to assign the
        /// fields. This overload leaves TestCount at 0.
        /// </summary>
        public ClockTestResultsArgs(bool _testSuccess, string _timeErrorValue)
        {
            this._testSuccess = _testSuccess;
            this._timeErrorValue = _timeErrorValue;
        }

        public ClockTestResultsArgs(bool _testSuccess, string _timeErrorValue, int _testCount)
        {
            this._testSuccess = _testSuccess;
            this._timeErrorValue = _timeErrorValue;
            this._testCount = _testCount;
        }
    }
}
