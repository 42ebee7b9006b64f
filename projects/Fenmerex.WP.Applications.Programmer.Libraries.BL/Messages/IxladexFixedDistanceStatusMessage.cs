/*
 * Carries one fixed-distance status value as a message; only this assembly can create it, and the
 * status is fixed at construction.
 */
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models.Enum;
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models.Messages;

namespace Fenmerex.WP.Applications.Programmer.Libraries.BL.Models.Messages
{
   public class IxladexFixedDistanceStatusMessage : IIxladexFixedDistanceStatusMessage
    {
       internal IxladexFixedDistanceStatusMessage(EnumIxladexFixedDistanceStatus status)
       {
           Status = status;
       }

       public EnumIxladexFixedDistanceStatus Status { get; private set; }
    }
}
