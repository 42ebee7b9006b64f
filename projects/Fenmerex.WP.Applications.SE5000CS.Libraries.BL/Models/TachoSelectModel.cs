using System;
using Fenmerex.WP.Common.Services.Contracts.KLine.TachoProvider.DataProviders;
using Fenmerex.WP.Applications.SE5000CS.Libraries.BL.Interfaces.Models;
using Fenmerex.WP.Common.Services.Contracts.KLine.TachoProvider.KLineProviders;
using Fenmerex.WP.Common.Services.Contracts.KLine.TachoProvider.DataModels;
using Fenmerex.WP.Common.XCut.SyleliaExceptions;
using Fenmerex.WP.Common.XCut.Enum;

namespace Fenmerex.WP.Applications.SE5000CS.Libraries.BL.Models
{
    /// <summary>
    /// Reads and writes the current tachograph type and merges in the human readable names for it.
    /// </summary>
    public class TachoSelectModel : ITachoSelectModel
    {
        private ITachoDataProvider _dataProvider;
        private ITachoInformationKLineProvider _klineProvider;

        public TachoSelectModel(ITachoDataProvider dataProvider, ITachoInformationKLineProvider klineProvider)
        {
            if (dataProvider == null)
                throw new SyleliaException("ITachoDataProvider is NULL", new ArgumentNullException(), EnumErrorCode.ErrorError, new SyleliaAppExtendedExceptionInfo());

            _dataProvider = dataProvider;
            _klineProvider = klineProvider;
        }

        /// <summary>
        /// Returns the provider's integer result unchanged.
        /// </summary>
        public int SetCurrentTachoType(ITachoType currentTacho)
        {
            return _dataProvider.SetTachoTypeInDB(currentTacho);
        }

        /// <summary>
        /// Requires a stored type whose TachoNameId is known to the names lookup; neither result is
        /// checked for null before use.
        /// </summary>
        public ITachoType GetTachoTypeFromDB()
        {
            // Get the value from the database
            ITachoType retVal = _dataProvider.GetTachoTypeFromDB();

            // Get the Human Readable values from the tacho names .xml file
            ITachographInformation names = _klineProvider.ReturnTachographInformation(retVal.TachoNameId);

            // Populate the Human Readable values into the object to send
            names.Init(retVal);

            // The object returned is the information object filled from the record, not the
            // database record itself.
            return names;
        }

        /// <summary>
        /// Same as the parameterless overload, but looks up the record for the given tachograph
        /// name.
        /// </summary>
        public ITachoType GetTachoTypeFromDB(string tachoName)
        {
            // Get the value from the database
            ITachoType retVal = _dataProvider.GetTachoTypeFromDB(tachoName);

            // Get the Human Readable values from the tacho names .xml file
            ITachographInformation names = _klineProvider.ReturnTachographInformation(retVal.TachoNameId);

            // Populate the Human Readable values into the object to send
            names.Init(retVal);

            return names;
        }
    }
}
