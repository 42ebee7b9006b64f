/*
 * Carries one byte adjustment value. The constructor parameter shadows the field, hence the this
 * qualifier.
 */
using System;

namespace Fenmerex.WP.Common.XCut.EventArgs
{
    public class ClockTestsResultsArgs : System.EventArgs
    {
        private readonly byte _adjustmentValue;
        public byte AdjustmentValue
        {
            get { return _adjustmentValue; }
        }

        public ClockTestsResultsArgs(byte _adjustmentValue)
        {
            this._adjustmentValue = _adjustmentValue;
        }
    }
}
