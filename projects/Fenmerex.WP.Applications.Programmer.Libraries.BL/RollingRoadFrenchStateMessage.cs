using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models.Enum;
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models.Messages;

namespace
   Fenmerex.WP.Applications.Programmer.Libraries.BL.Models.Messages
{
   /// <summary>
   /// Message which handles sending a RollingRoad, Frenchstate
   /// to User Interface.
   /// </summary>
   internal sealed class RollingRoadFrenchStateMessage : IRollingRoadFrenchStateMessage
   {
      /// <summary>
      /// Constructor.
      /// </summary>
      /// <param name="state">State</param>
      internal RollingRoadFrenchStateMessage( EnumRollingRoadFrenchState state ) { State = state; }

      #region Properties

      /// <summary>
      /// Current state
      /// </summary>
      public EnumRollingRoadFrenchState State
      {
         // State is fixed at construction and cannot change afterwards, so a subscriber always
         // sees the state as it was when the message was built.
         get ;

         // The private setter keeps the value read-only outside this class.
         private set ;
      }

      #endregion
   }
}
