/*
 * Event data that carries the new page number for IModelPaging.CurrentPageChanged; the readonly
 * field is fixed once the object is constructed.
 */
using System;

namespace Fenmerex.WP.Applications.SE5000CS.Libraries.BL.Interfaces.EventArgs
{
    public class CurrentPageChangedEventArgs : System.EventArgs
    {
        public readonly int CurrentPage;

        public CurrentPageChangedEventArgs(int currentPage)
        {
            CurrentPage = currentPage;
        }
    }
}
