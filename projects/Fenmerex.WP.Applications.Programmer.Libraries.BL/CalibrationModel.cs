/*
 * Initialises a Renesas board and, if a calibration adjustment value is stored, sends that value
 * to the board through a comms helper. The "uidebug" app setting switches all of this off. In
 * debug mode the constructor stores neither dependency, and every public method returns without
 * touching hardware or data. The comms helper is wrapped in Lazy, so it is created on the first
 * read of Value. Disposal reads Value, so it creates the helper if nothing has done so yet and
 * then disposes it.
 */
using System;
using System.Configuration;
using System.Threading;
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataProviders;
using Fenmerex.WP.Common.Services.Libraries.ResourceDisposal;

namespace Fenmerex.WP.Applications.Programmer.Libraries.BL.Models
{
    public class CalibrationModel : DisposableObject, ICalibrationModel
    {
        private readonly ICalibrationDataProvider myDataProvider;

        /// <summary>
        /// Stays null in debug mode; otherwise it is created on the first read of Value, either in
        /// InitialiseRenesas or in disposal.
        /// </summary>
        private Lazy<ICalibrationModelCommsHelper> myCommsHelper;
        private Boolean debug = false;

        public CalibrationModel(ICalibrationDataProvider dataProvider,
                                Lazy<ICalibrationModelCommsHelper> commsHelper)
        {
            // If the setting is missing or is not "true"/"false", TryParse leaves debug false.
            Boolean.TryParse(ConfigurationManager.AppSettings["uidebug"], out debug);
            // When debug is true both fields stay null, and the null checks are skipped too, so
            // null arguments are accepted.
            if (!debug)
            {
                if (dataProvider == null)
                {
                    throw new ArgumentNullException("dataProvider");
                }

                if (commsHelper == null)
                {
                    throw new ArgumentNullException("commsHelper");
                }
                myDataProvider = dataProvider;
                myCommsHelper = commsHelper;
            }
        }

        /// <summary>
        /// Calibrated means the data provider returns a non-null adjustment value; in debug mode it
        /// always reports calibrated.
        /// </summary>
        private Boolean HasBeenCalibrated()
        {
            if(debug)
                return true;

            return myDataProvider.GetCalibrationAdjustmentValue().HasValue;
        }

        public void InitialiseRenesas()
        {
            if (!debug)
            {
                Common.Services.Libraries.IFBoardComms.RenesasCommsProcessor.InitialiseRenesas();
                // Waits 100 ms between the board reset and sending the adjustment.
                Thread.Sleep(100);

                if (HasBeenCalibrated())
                {
                    // The value is fetched a second time; .Value relies on HasBeenCalibrated
                    // having just seen it non-null.
                    myCommsHelper.Value.InitialiseRenesasWithFrequenctAdjustment(myDataProvider.GetCalibrationAdjustmentValue().Value);
                }
            }
        }

        /// <summary>
        /// With suppressReset true, the reset and its 100 ms wait are skipped and only the stored
        /// adjustment is sent again; with false it behaves like the overload without parameters.
        /// </summary>
        public void InitialiseRenesas(bool suppressReset)
        {
            if (!debug)
            {
                if (!suppressReset)
                {
                    Common.Services.Libraries.IFBoardComms.RenesasCommsProcessor.InitialiseRenesas();
                    Thread.Sleep(100);
                }

                if (HasBeenCalibrated())
                {
                    myCommsHelper.Value.InitialiseRenesasWithFrequenctAdjustment(myDataProvider.GetCalibrationAdjustmentValue().Value);
                }
            }
        }

        protected override void DisposeOfManagedObjects()
        {
            // Null only in debug mode. Reading Value here creates the helper if no earlier call
            // did.
            if (myCommsHelper != null)
                myCommsHelper.Value.Dispose();

            base.DisposeOfManagedObjects();
        }

        protected override void DisposeOfUnmanagedObjects()
        {
            base.DisposeOfUnmanagedObjects();
        }
    }
}
