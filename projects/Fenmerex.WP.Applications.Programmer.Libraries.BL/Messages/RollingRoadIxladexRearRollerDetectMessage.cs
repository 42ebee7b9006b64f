using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models.Messages;

namespace Fenmerex.WP.Applications.Programmer.Libraries.BL.Models.Messages
{
    /// <summary>
    ///  Used to notify a model that the Rolling Road module has detected whether or not a rear roller is present
    /// </summary>
    internal sealed class RollingRoadIxladexRearRollerDetectMessage : IRollingRoadIxladexRearRollerDetectMessage
    {
        #region  Constructors

        internal RollingRoadIxladexRearRollerDetectMessage(bool rearRollerDetected)
        {
            RearRollerDetected = rearRollerDetected;
        }
        
        #endregion

        #region Properties
        
        public bool RearRollerDetected { get; private set; }
        #endregion
    }
}
