using Fenmerex.WP.Common.Attributes;

namespace Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models
{
    /// <summary>
    /// Interface for the warning messages model.
    /// </summary>
    [RegisterType]
    public interface IWarningMessagesModel
    {
        /// <summary>
        /// Gets or sets the warning message that needs to be displayed.
        /// </summary>
        string Message { get; set; }
    }
}
