/*
 * Read-only carrier for one clock pulse report: pulse counts, new and old pulse times, the current
 * tacho name and whether flexi pulses are used, all fixed at construction.
 */
using System;

namespace Fenmerex.WP.Common.XCut.EventArgs
{
    public class ClockPulseEventArgs : System.EventArgs
    {
        private bool _usesFlexiPulses;

        public bool UsesFlexiPulses
        {
            get { return _usesFlexiPulses; }
        }

        private string _currentTachoName;

        public string CurrentTachoName
        {
            get { return _currentTachoName; }
        }

        /// <summary>
        /// The four uint arguments come first, in the order count, newPulseTime, oldPulseTime,
        /// totalCount. Swapping two still compiles, so callers must keep that order.
        /// currentTachoName is stored without any check.
        /// </summary>
        public ClockPulseEventArgs(uint count, uint newPulseTime, uint oldPulseTime, uint totalCount, string currentTachoName, bool usesFlexiPulses)
        {
            _count = count;
            _newPulseTime = newPulseTime;
            _oldPulseTime = oldPulseTime;
            _totalCount = totalCount;
            _currentTachoName = currentTachoName;
            _usesFlexiPulses = usesFlexiPulses;
        }
        private uint _count;
        public uint Count
        {
            get
            {
                return _count;
            }
        }

        private uint _newPulseTime;
        public uint NewPulseTime
        {
            get
            {
                return _newPulseTime;
            }
        }

        private uint _oldPulseTime;
        public uint OldPulseTime
        {
            get
            {
                return _oldPulseTime;
            }
        }

        private uint _totalCount;
        public uint TotalCount
        {
            get
            {
                return _totalCount;
            }
        }
    }


}
