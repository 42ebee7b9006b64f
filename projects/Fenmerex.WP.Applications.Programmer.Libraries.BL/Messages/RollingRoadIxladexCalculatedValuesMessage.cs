using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models.Messages;

namespace Fenmerex.WP.Applications.Programmer.Libraries.BL.Models.Messages
{
    /// <summary>
    ///  Used to notify a model that the Rolling Road module has detected a certain speed and W/L-Factors have been calculated
    /// </summary>
    internal sealed class RollingRoadIxladexCalculatedValuesMessage : IRollingRoadIxladexCalculatedValuesMessage
    {
        #region  Constructors

        /// <summary>
        ///  Instantiates a new instance of <see cref="RollingRoadIxladexCalculatedValuesMessage" />
        /// </summary>
        /// <param name="wCalculated"> True if the receiver should consider the W-Factor property for updating purposes </param>
        /// <param name="speedStable"> <see langword="true" /> if the speed displayed on the test rig is stable </param>
        /// <param name="lFactorLeft"> The L-Factor calculated for the Tacho component that has been monitored </param>
        internal RollingRoadIxladexCalculatedValuesMessage(bool wCalculated, bool speedStable, ushort wFactor, ushort lFactorLeft, ushort lFactorRight)
        {
            WCalculated = wCalculated;
            SpeedStable = speedStable;
            WFactor = wFactor;
            LFactorLeft = lFactorLeft;
            LFactorRight = lFactorRight;
        }

        #endregion

        #region Properties

        /// <summary>
        ///  True if the receiver should consider the W-Factor property for updating purposes
        /// </summary>
        public bool WCalculated { get; private set; }

        /// <summary>
        /// <see langword="true" /> if the speed displayed on the test rig is stable
        /// </summary>
        public bool SpeedStable { get; private set; }

        /// <summary>
        ///  The W-Factor measured from the Tachograph
        /// </summary>
        public ushort WFactor { get; private set; }

        /// <summary>
        ///  The L-Factor calculated for the Tacho component that has been monitored
        /// </summary>
        public ushort LFactorLeft { get; private set; }

        /// <summary>
        ///  The L-Factor calculated for the Tacho component that has been monitored
        /// </summary>
        public ushort LFactorRight { get; private set; }

        #endregion
    }
}
