using Fenmerex.WP.Applications.WorkshopSettings.BL.Interfaces.Models;

namespace Fenmerex.WP.Applications.WorkshopSettings.Libraries.BL.Models
{
    /// <summary>
    /// Technician PIN Info on past tests of this vehicle
    /// </summary>
    public class TechnicianPinInfo :ITechnicianPinInfo
    {
        /// <summary>
        /// Name 
        /// </summary>
        public string WorkshopCardHolderName { get; set; }

        /// <summary>
        /// Pin Code
        /// </summary>
        public string WorkshopCardPinCode { get; set; }
    }
}
