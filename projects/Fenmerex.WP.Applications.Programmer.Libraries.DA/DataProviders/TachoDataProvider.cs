using System.Collections.Generic;
using System.Data;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.DataModels;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataProviders;
using Fenmerex.WP.Common.Services.Libraries.SQLDataProvider;

namespace Fenmerex.WP.Applications.Programmer.Libraries.DA.DataProviders {
  /// <summary>
  /// The TachoDataProvider encapsulates communication with a repository of Tachograph details, as found in an ANNEX1B DB...
  /// </summary>
  public class TachoDataProvider : DataProviderBase, ITachoDataProvider {

    /// <summary>
    /// Cache of the last tacho type loaded or set; this object's methods never write to the
    /// database for it.
    /// </summary>
    private ITachoType _currentTachoType;

    /// <summary>
    /// Initializes a new instance of the <see cref="TachoDataProvider"/> class.
    /// </summary>
    /// <param name="serverName">Name of the server.</param>
    /// <param name="databaseName">Name of the database.</param>
    public TachoDataProvider(string serverName, string databaseName)
      : base(serverName, databaseName) {
    }

    #region ITachoDataProvider Members
    /// <summary>
    /// Returns the tacho type that is currently set.
    /// </summary>
    /// <returns>A completed ITachoType - or NULL</returns>
    public ITachoType GetTachoTypeFromDB() {
      return this._currentTachoType;
    }

    /// <summary>
    /// Gets the tacho type from db.
    /// </summary>
    /// <param name="tachoName">Name of the tacho.</param>
    /// <returns></returns>
    public ITachoType GetTachoTypeFromDB(string tachoName) {
      // A cached type with the same name is returned without a database query.
      if (this._currentTachoType != null && this._currentTachoType.TachoNameId == tachoName) return this._currentTachoType;

      DataTable dt = GetData("usp_TachoTypeByTachoNameId_Select", new List<SyleliaSqlParameter>() {
                                                  new SyleliaSqlParameter("@TachoNameId", SqlDbType.NVarChar, tachoName, ParameterDirection.Input)
                                              });
      // Only the first matching row is used; no match returns null and leaves the cache unchanged.
      if (dt.Rows.Count > 0) {
        this._currentTachoType = new TachoType(dt.Rows[0]);
        return this._currentTachoType;
      }
      return null;
    }

    /// <summary>
    /// Sets the current tacho type.
    /// </summary>
    /// <param name="newTachoDetails">The new tacho details.</param>
    /// <returns></returns>
    public int SetTachoTypeInDB(ITachoType newTachoDetails) {
      // Only replaces the in-memory current type; nothing is written to the database, and the
      // result is always 0.
      this._currentTachoType = newTachoDetails;
      return 0;
    }

    /// <summary>
    /// Returns a list of tachographs from the DB.
    /// </summary>
    /// <returns>A List of ITachoType</returns>
    public List<ITachoType> GetAllTachosFromDB() {
      List<ITachoType> currentTachoList = new List<ITachoType>();

      // Passes no parameters; every returned row becomes a TachoType and the cache is untouched.
      DataTable dt = GetData("usp_TachographTypes_Select", null);
      foreach (DataRow dr in dt.Rows) {
        currentTachoList.Add(new TachoType(dr));
      }

      return currentTachoList;
    }

    /// <summary>
    /// Clears the current tacho type.
    /// </summary>
    /// <returns></returns>
    public int ResetTachoTypeInDB() {
      // Clears the cache, so the next lookup by name queries the database.
      this._currentTachoType = null;

      return 0;
    }

    /// <summary>
    /// Resets the current L factor.
    /// </summary>
    /// <returns></returns>
    public int ResetCurrentLFactor() {
      // Always writes an L factor of 3000 and returns the affected row count from the procedure.
      int numRows = Execute("usp_CurrentLFactor_Update",
       new List<SyleliaSqlParameter>() { new SyleliaSqlParameter("@lFactor", SqlDbType.SmallInt, 3000, ParameterDirection.Input) });

      return numRows;
    }

    #endregion
  }
}
