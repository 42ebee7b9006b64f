/*
 * Backs a tacho selection menu and reads and writes tacho types through the data provider. The
 * constructor rejects a null provider, so the other methods call it without checks.
 * SelectedTachoType and TachoSelectedManually are plain state set by the caller. None of the
 * methods read or change them, so the caller must keep them in step with the stored type.
 */
using System;
using System.Collections.Generic;
using Fenmerex.WP.Applications.TachographSwap.Libraries.BL.Interfaces.Models;
using Fenmerex.WP.Common.Services.Contracts.KLine.TachoProvider.Enums;
using Fenmerex.WP.Common.Services.Contracts.KLine.TachoProvider.DataModels;
using Fenmerex.WP.Common.Services.Contracts.KLine.TachoProvider.DataProviders;

namespace Fenmerex.WP.Applications.TachographSwap.Libraries.BL.Models
{
    public class TachoSelectModel : ITachoSelectModel
    {
        private ITachoDataProvider _tachoDataProvider;
        private bool _tachoSelectedManually;
        private ITachoType _selectedTachoType;

        public TachoSelectModel(ITachoDataProvider tachoDataProvider)
        {
            if (tachoDataProvider == null) throw new ArgumentNullException("ITachoDataProvider");

            _tachoDataProvider = tachoDataProvider;
        }

        public ITachoType SelectedTachoType { get { return _selectedTachoType; } set { _selectedTachoType = value; } }

        public bool TachoSelectedManually { get { return _tachoSelectedManually; } set { _tachoSelectedManually = value; } }

        /// <summary>
        /// The menu lists only tacho types that match the Fenmerex filter, not every type in the
        /// store.
        /// </summary>
        public List<ITachoType> GetMenuOptions()
        {
            return _tachoDataProvider.GetAllTachosFromDB(DbFilterEnums.TachoTypeFilter.Fenmerex);
        }

        /// <summary>
        /// Returns the provider's integer result unchanged.
        /// </summary>
        public int SetCurrentTachoType(ITachoType parameterValue)
        {
            return _tachoDataProvider.SetTachoTypeInDB(parameterValue);
        }

        /// <summary>
        /// This overload reads the currently stored type, while the overload below looks a type up
        /// by name.
        /// </summary>
        public ITachoType GetTachoTypeFromDB()
        {
            return _tachoDataProvider.GetTachoTypeFromDB();
        }

        public ITachoType GetTachoTypeFromDB(string tachoName)
        {
            return _tachoDataProvider.GetTachoTypeFromDB(tachoName);
        }
    }
}
