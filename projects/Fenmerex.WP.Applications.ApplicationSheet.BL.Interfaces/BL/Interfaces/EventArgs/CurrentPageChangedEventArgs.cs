namespace Fenmerex.WP.Applications.ApplicationSheet.BL.Interfaces.EventArgs
{
    using System;

    /// <summary>
    /// Event args for when the current page changes
    /// </summary>
    public class CurrentPageChangedEventArgs : System.EventArgs
    {
        /// <summary>
        /// Readonly field, so the page number is fixed once the args are constructed.
        /// </summary>
        public readonly int CurrentPage;
        
        /// <summary>
        /// The value is stored as given, with no range check.
        /// </summary>
        public CurrentPageChangedEventArgs(int currentPage)
        {
            CurrentPage = currentPage;
        }
    }
}
