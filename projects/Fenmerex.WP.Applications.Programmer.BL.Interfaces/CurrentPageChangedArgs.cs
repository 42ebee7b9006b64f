using System;

namespace Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models
{
    /// <summary>
    /// the 'current page changed' event arguments
    /// </summary>
    public class CurrentPageChangedArgs : EventArgs
    {
        /// <summary>
        /// the current page exposed publicly
        /// </summary>
        public readonly int CurrentPage;

        /// <summary>
        /// ctor with current page reference
        /// </summary>
        /// <param name="currentPage">the passed in current page</param>
        public CurrentPageChangedArgs(int currentPage)
        {
            // The value is copied as given, with no check against a page count, so a handler must
            // not assume it is in range or different from the previous page.
            CurrentPage = currentPage;
        }
    }
}
