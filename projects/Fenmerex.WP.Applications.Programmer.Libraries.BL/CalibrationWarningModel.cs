/*
 * Answers calibration-status questions from stored data: the next due date, the warning period,
 * whether today is inside the warning window, whether calibration has expired, and whether an
 * adjustment value exists. The roller-distance question goes to the device through the comms
 * helper. The "uidebug" app setting forces fixed answers: not within the warning period, expired,
 * and calibrated. Unlike CalibrationModel, null arguments are rejected even in debug mode. Each
 * property read queries the data provider again, and nothing is cached.
 */
using System;
using System.Configuration;
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataProviders;
using Fenmerex.WP.Common.Services.Libraries.ResourceDisposal;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Common.XCut.SyleliaExceptions;

namespace Fenmerex.WP.Applications.Programmer.Libraries.BL.Models
{
    public class CalibrationWarningModel : DisposableObject, ICalibrationWarningModel
    {
        private readonly ICalibrationDataProvider myDataProvider;

        private readonly ICalibrationWarningModelCommsHelper myCommsHelper;

        private Boolean debug = false;

        public CalibrationWarningModel(ICalibrationDataProvider dataProvider, ICalibrationWarningModelCommsHelper commsHelper)
        {
            // A missing or non-boolean setting leaves debug false.
            Boolean.TryParse(ConfigurationManager.AppSettings["uidebug"], out debug);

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


        public DateTime? NextCalibrationDueDate
        {
            get
            {
                return myDataProvider.GetNextCalibrationDueDate();
            }
        }

        public Int32? CalibrationWarningPeriod
        {
            get
            {
                return myDataProvider.GetCalibrationWarningPeriod();
            }
        }

        /// <summary>
        /// If there is no due date, the result is false. If there is a due date but no warning
        /// period, the result is true. Otherwise the result is true when the whole days left are
        /// fewer than the period: a due date 10.5 days away with a period of 14 gives 10 &lt; 14,
        /// so true. A past due date gives negative days, so the result is true for any non-negative
        /// period.
        /// </summary>
        public Boolean IsWithinWarningPeriod()
        {
            
            if(debug)
                return false;

            Boolean result = false;
            if (NextCalibrationDueDate.HasValue)
            {
                result = true;
                if (CalibrationWarningPeriod.HasValue)
                {
                    var nextCalibrationDueDate = NextCalibrationDueDate.Value;
                    var warningDays = CalibrationWarningPeriod.Value;
                    // TimeSpan.Days truncates toward zero, so a due date 23 hours ahead and one 23
                    // hours past both give 0. Each property access here calls the data provider
                    // again.
                    var days = (nextCalibrationDueDate - DateTime.Now).Days;

                    result = days < warningDays;
                }
            }

            return result;            
        }
        /// <summary>
        /// Compares calendar dates only, so a unit due today is not yet expired and expires from
        /// the next day; with no due date it is never reported expired.
        /// </summary>
        public Boolean CalibrationHasExpired()
        {
            if(debug)
                return true;

            if (!NextCalibrationDueDate.HasValue)
            {
                return false;
            }
            var nextCalibrationDueDate = NextCalibrationDueDate.Value;
            return nextCalibrationDueDate.Date < DateTime.Now.Date;
        }

        /// <summary>
        /// Throws SyleliaException with the invalid speed calibration code when no calibration
        /// adjustment value is stored.
        /// </summary>
        public void ValidateUnitHasBeenCalibrated()
        {
            if (!HasBeenCalibrated())
            {
                // The extended info object is passed on with nothing set on it.
                var xe = new SyleliaAppExtendedExceptionInfo();
                throw new SyleliaException("Unit calibrated validation failed", EnumErrorCode.SRE_INTERNAL_INVAILD_SPEED_CAL_VALUE, xe);
            }            
        }

        /// <summary>
        /// Non-throwing counterpart of ValidateUnitHasBeenCalibrated; it uses the same test,
        /// including the debug override.
        /// </summary>
        public Boolean TryValidateUnitHasBeenCalibrated()
        {
            return HasBeenCalibrated();
        }

        /// <summary>
        /// Passes the helper's result straight through; debug is not checked here, so the device is
        /// queried even in debug mode.
        /// </summary>
        public Boolean IxladexRollerDistanceSinceLastCalibration()
        {
                return myCommsHelper.GetIxladexDistanceSinceLastRollerCalibration();
        }

        private Boolean HasBeenCalibrated()
        {
            if(debug)
                return true;

            return myDataProvider.GetCalibrationAdjustmentValue().HasValue;
        }
        
        protected override void DisposeOfManagedObjects()
        {
            // The helper is owned by this model and is disposed with it.
            if (myCommsHelper != null)
                myCommsHelper.Dispose();

            base.DisposeOfManagedObjects();
        }

        protected override void DisposeOfUnmanagedObjects()
        {
            base.DisposeOfUnmanagedObjects();
        }
    }
}
