/*
 * Stub tacho data provider that keeps one current tacho type in memory. The parameterless lookup
 * returns it, and the named lookup fills it from the database only on a miss. Set and Reset
 * replace or clear it without touching the database. Listing all tachos and resetting the L factor
 * do go through the base class's GetData and Execute.
 */
using System.Collections.Generic;
using Fenmerex.WP.Common.Services.Libraries.SQLDataProvider;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.DataModels;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataProviders;

namespace Fenmerex.WP.Applications.ProgrammerTest.Stubs.DA.DataProviders
{
    public class TachoDataProviderStub : DataProviderBase, ITachoDataProvider
    {
        private ITachoType _currentTachoType;

        public TachoDataProviderStub(string serverName, string databaseName)
            : base(serverName, databaseName)
        {
        }

        #region ITachoDataProvider Members

        public ITachoType GetTachoTypeFromDB()
        {
            return _currentTachoType;
        }

        public ITachoType GetTachoTypeFromDB(string tachoName)
        {
            // A cached entry is returned only when its TachoNameId equals tachoName exactly, using
            // ordinal, case-sensitive string equality; otherwise the stored procedure is called.
            if ((null != _currentTachoType) && (_currentTachoType.TachoNameId == tachoName))
                return _currentTachoType;

            var tachoTable = GetData("usp_TachoTypeByTachoNameId_Select",
                new List<SyleliaSqlParameter>
                {
                    new SyleliaSqlParameter("@TachoNameId", System.Data.SqlDbType.NVarChar, tachoName)
                });
            // An empty result returns null but keeps the previously cached type, so the
            // parameterless overload still returns that older value.
            if (tachoTable.Rows.Count > 0)
            {
                _currentTachoType = new TachoType(tachoTable.Rows[0]);
                return _currentTachoType;
            }
            return null;
        }

        /// <summary>
        /// Only replaces the cached type and always returns 0; nothing is written to the database.
        /// </summary>
        public int SetTachoTypeInDB(ITachoType newTachoDetails)
        {
            _currentTachoType = newTachoDetails;

            return 0;
        }

        public List<ITachoType> GetAllTachosFromDB()
        {
            var allTachos = new List<ITachoType>();
            // Every returned row becomes a new TachoType and the cache is left unchanged; a table
            // with no rows gives an empty list.
            var tachoTable = GetData("usp_TachographTypes_Select", null);

            foreach (System.Data.DataRow row in tachoTable.Rows)
            {
                allTachos.Add(new TachoType(row));
            }

            return allTachos;
        }

        public int ResetTachoTypeInDB()
        {
            _currentTachoType = null;

            return 0;
        }

        public int ResetCurrentLFactor()
        {
            var result = Execute("usp_CurrentLFactor_Update",
                new List<SyleliaSqlParameter>
                {
                    new SyleliaSqlParameter("@lFactor", System.Data.SqlDbType.SmallInt, 3000)
                });

            return result;
        }

        #endregion
    }
}
