namespace Fenmerex.WP.Applications.Programmer.Libraries.DA.DataProviders
{
  using System;
  using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataProviders;
  using Fenmerex.WP.Common.Services.Libraries.SQLDataProvider;
  using Fenmerex.WP.Common.XCut.SyleliaExceptions;

  /// <summary>
  ///   Calibration Data Provider
  /// </summary>
  public class CalibrationDataProvider : DataProviderBase, ICalibrationDataProvider
  {
    /// <summary>
    /// Initializes a new instance of the <see cref="CalibrationDataProvider"/> class.
    /// </summary>
    /// <param name="serverName">Name of the server.</param>
    /// <param name="databaseName">Name of the database.</param>
    /// <exception cref="ArgumentNullException"></exception>
    /// <exception cref="SyleliaException"></exception>
    public CalibrationDataProvider(string serverName, string databaseName)
      : base(serverName, databaseName)
    {
    }

    /// <summary>
    /// Gets the next calibration due date.
    /// </summary>
    /// <returns>
    /// The data TIME.
    /// </returns>
    public DateTime? GetNextCalibrationDueDate()
    {
      DateTime? date = null;
      // Each getter runs the stored procedure again, so reading all three settings takes three
      // round trips.
      var table = GetData("usp_UnitCalibrationSettings_Select");

      if (table.Rows.Count > 0 && !(table.Rows[0]["CalibrationDueDate"] is DBNull))
      {
        // Only the first row is used; a null value gives null and an unparsable value throws.
        date = DateTime.Parse(table.Rows[0]["CalibrationDueDate"].ToString());
      }

      return date;
    }

    /// <summary>
    /// Gets the calibration adjustment value.
    /// </summary>
    /// <returns>
    /// Number of percentage points for adjustment
    /// </returns>
    public byte? GetCalibrationAdjustmentValue()
    {
      byte? adjustment = null;
      var table = GetData("usp_UnitCalibrationSettings_Select");

      if (table.Rows.Count > 0)
      {
        // Values outside 0 to 255 or blank values make byte.Parse throw.
        adjustment = byte.Parse(table.Rows[0]["CalibrationAdjustment"].ToString());
      }

      return adjustment;
    }

    /// <summary>
    /// Gets the calibration warning period.
    /// </summary>
    /// <returns> Warning Calibration Due</returns>
    public int? GetCalibrationWarningPeriod()
    {
      int? warningCalibrationDue = null;
      var table = GetData("usp_UnitCalibrationSettings_Select");

      if (table.Rows.Count > 0)
      {
        int val;
        // Unlike the other two reads, a blank or non-numeric value gives null rather than an
        // exception.
        if (int.TryParse((table.Rows[0]["WarningCalibrationDue"].ToString()), out val))
        {
          warningCalibrationDue = val;
        }
      }

      return warningCalibrationDue;
    }
  }
}
