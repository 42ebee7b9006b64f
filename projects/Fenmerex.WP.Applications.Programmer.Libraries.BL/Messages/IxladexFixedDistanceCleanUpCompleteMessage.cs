/*
 * A message with no data whose type alone signals that fixed-distance clean-up has completed.
 */
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models.Messages;

namespace Fenmerex.WP.Applications.Programmer.Libraries.BL.Models.Messages
{
    public class IxladexFixedDistanceCleanUpCompleteMessage : IIxladexFixedDistanceCleanUpCompleteMessage
    {
        internal IxladexFixedDistanceCleanUpCompleteMessage()
        {
        }
    }
}
