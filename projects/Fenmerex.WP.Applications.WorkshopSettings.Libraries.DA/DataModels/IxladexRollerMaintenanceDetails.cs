/*
 * Holds two unsigned counters, a total maintenance distance and a current maintenance value, with
 * no validation, update route or database parameter. Both start at 0 and range from 0 to
 * 4,294,967,295.
 */
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.Interfaces.DataModels;

namespace Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.DataModels
{
    public class IxladexRollerMaintenanceDetails : IIxladexRollerMaintenanceDetails
    {
        uint _totalMaintenanceDistance;
        uint _currentMaintenance;

        public IxladexRollerMaintenanceDetails()
        {
        }

        public uint TotalMaintenanceDistance
        {
            get { return _totalMaintenanceDistance; }
            set { _totalMaintenanceDistance = value; }
        }

        public uint CurrentMaintenance
        {
            get { return _currentMaintenance; }
            set { _currentMaintenance = value; }
        }
    }
}
