using System;

namespace Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models
{
    /// <summary>
    /// Model Paging Interface
    /// </summary>
    public interface IModelPaging
    {
        /// <summary>
        /// gets and sets the current page
        /// </summary>
        int CurrentPage { get; set; }

        /// <summary>
        /// Event for when the current page changes
        /// </summary>
        event EventHandler<CurrentPageChangedArgs> CurrentPageChanged;
    }
}
