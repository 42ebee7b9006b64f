namespace Fenmerex.WP.Applications.ApplicationSheet.Libraries.BL.Models
{
    using System;
    using Fenmerex.WP.Applications.ApplicationSheet.BL.Interfaces.EventArgs;

    /// <summary>
    /// Represents a model agregate that can be paged
    /// </summary>
    public interface IModelPaging
    {
        /// <summary>
        /// Current Page Number
        /// </summary>
        int CurrentPage { get; set; }
        
        /// <summary>
        /// Occurs when the current page has changed.
        /// </summary>
        event EventHandler<CurrentPageChangedEventArgs> CurrentPageChanged;
    }
}
