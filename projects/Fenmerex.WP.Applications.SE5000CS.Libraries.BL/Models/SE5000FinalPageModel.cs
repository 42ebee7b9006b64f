/*
 * Carries a message string and a success flag as settable properties, with no logic of its own.
 */
using Fenmerex.WP.Applications.SE5000CS.Libraries.BL.Interfaces.Models;
using Fenmerex.WP.Applications.SE5000CS.Libraries.DA.Interfaces.DataModels;

namespace Fenmerex.WP.Applications.SE5000CS.Libraries.BL.Models
{
    public class SE5000FinalPageModel : ISE5000FinalPageModel
    {
        public string Message { get; set; }
        public bool IsSuccess { get; set; }
    }
}
