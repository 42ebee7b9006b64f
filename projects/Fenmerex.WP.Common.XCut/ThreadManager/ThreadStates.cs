using System;
using System.Collections.Generic;

namespace Fenmerex.WP.Common.XCut.ThreadManager
{
    /// <summary>
    /// Cursor over a fixed list of integer states that advances one step at a time and never passes
    /// the last entry.
    /// </summary>
    public class ThreadStates
    {
        private List<Int32> myStates;
        private int myCurrentStateIndex;

        public ThreadStates(List<Int32> states)
        {
            // The list is kept, not copied, so changes by the caller show through.
            myStates = states;
            this.ResetState();
        }
        /// <summary>
        /// Returns the current state in list that thread is using
        /// </summary>
        public Int32 CurrentState
        {
            get
            {
                // Throws when the list is empty, since index 0 does not exist.
                return myStates[myCurrentStateIndex];
            }
        }

        /// <summary>
        /// Moves thread to next step in list if there is one,
        /// stays on the last step if there are no more items
        /// </summary>
        public void MoveToNextStep()
        {
            // With 3 states the index stops at 2; with an empty list Count - 1 is -1 and the index
            // stays 0.
            if (myCurrentStateIndex < (myStates.Count - 1))
            {
                myCurrentStateIndex++;
            }           
        }
        /// <summary>
        /// Move to start of list
        /// </summary>
        public void ResetState()
        {
            this.myCurrentStateIndex = 0;
        }

        /// <summary>
        /// Returns the amount items in thread list
        /// </summary>
        public Int32 Count()
        {
            return myStates.Count;
        }
    }
}
