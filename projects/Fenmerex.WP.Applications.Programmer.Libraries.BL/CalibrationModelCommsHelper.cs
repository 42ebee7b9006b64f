/*
 * Sends a one-byte frequency adjustment through the base class's send routine and raises a
 * SyleliaCommunicationException when the send reports failure. The constructor and both disposal
 * overrides only pass through to ModelCommsHelperBase, so all comms and data-provider state lives
 * in the base class.
 */
#region

using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataProviders;
using Fenmerex.WP.Common.Services.Contracts.KLine.Messaging;
using Fenmerex.WP.Common.Services.Libraries.KLine.Messaging;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Common.XCut.SyleliaExceptions;

#endregion

namespace Fenmerex.WP.Applications.Programmer.Libraries.BL.Models
{
    public class CalibrationModelCommsHelper : ModelCommsHelperBase, ICalibrationModelCommsHelper
    {
        #region Public Constructors

        /// <summary>
        /// All three dependencies go straight to the base; this class keeps no fields of its own.
        /// </summary>
        public CalibrationModelCommsHelper(IKLineMessageRoutines klineMessageRoutines, ITachoDataProvider tachoDataProvider, IKLineFingerprint fingerprint)
            : base(klineMessageRoutines, tachoDataProvider, fingerprint)
        {
        }

        #endregion Public Constructors

        #region Public Methods

        /// <summary>
        /// Throws SyleliaCommunicationException when the frequency adjustment is not accepted, and puts
        /// the value that was sent into the error data.
        /// </summary>
        public void InitialiseRenesasWithFrequenctAdjustment(byte frequencyAdjustmentValue)
        {
            var theResult = SendFrequencyAdjustmentToRenesas(frequencyAdjustmentValue);

            // Only a false result counts as rejection; the method returns nothing on success.
            if(!theResult)
            {
                // The error code passed here does not vary with the value sent.
                throw new SyleliaCommunicationException("Failed to send frequency adjustment to Renesas", EnumErrorCode.F_FILE_LOAD_F,
                    new SyleliaAppExtendedExceptionInfo
                    {
                        SupportingData = $"frequencyAdjustmentValue = {frequencyAdjustmentValue}"
                    });
            }
        }

        #endregion

        #region Protected Methods

        /// <summary>
        /// Only defers to the base; this class adds no managed resources to release.
        /// </summary>
        protected override void DisposeOfManagedObjects()
        {
            base.DisposeOfManagedObjects();
        }

        /// <summary>
        /// Only defers to the base; there are no unmanaged resources of its own.
        /// </summary>
        protected override void DisposeOfUnmanagedObjects()
        {

            base.DisposeOfUnmanagedObjects();
        }

        #endregion
    }
}
