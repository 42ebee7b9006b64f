/*
 * Carries a message and a success flag for the final page.
 */
namespace Fenmerex.WP.Applications.SE5000CS.Libraries.BL.Interfaces.Models
{
    public interface ISE5000FinalPageModel
    {
        string Message { get; set; }

        bool IsSuccess { get; set; }
    }
}
