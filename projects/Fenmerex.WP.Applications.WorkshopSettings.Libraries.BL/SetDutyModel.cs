/*
 * Empty ISetDutyModel implementation; it holds no state and its constructor does nothing.
 */
using Fenmerex.WP.Applications.WorkshopSettings.BL.Interfaces.Models;

namespace Fenmerex.WP.Applications.WorkshopSettings.Libraries.BL.Models
{
    public class SetDutyModel : ISetDutyModel
    {
        public SetDutyModel()
        {
        }
    }
}
