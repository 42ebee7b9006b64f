/*
 * Calibration lookups for the next due date, an adjustment byte and a warning period. Each result
 * is nullable, so callers must handle null.
 */
using System;

namespace Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataProviders
{
    public interface ICalibrationDataProvider
    {
        DateTime? GetNextCalibrationDueDate();

        byte? GetCalibrationAdjustmentValue();

        int? GetCalibrationWarningPeriod();
    }
}
