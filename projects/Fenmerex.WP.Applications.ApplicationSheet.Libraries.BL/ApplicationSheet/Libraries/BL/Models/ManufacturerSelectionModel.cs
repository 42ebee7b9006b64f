/*
 * Tracks the chosen manufacturer and the current page of a paged list, and fetches manufacturer
 * data through the provider passed in. Setting the current manufacturer does not keep the object
 * given: it reloads the record by its ID. The stored instance is therefore either null or what the
 * provider returned. Page changes are announced to subscribers through an event.
 */
using System;
using System.Collections.Generic;
using Fenmerex.WP.Applications.ApplicationSheet.BL.Interfaces.EventArgs;
using Fenmerex.WP.Applications.ApplicationSheet.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Applications.ApplicationSheet.Libraries.DA.Interfaces.DataProviders;
using Fenmerex.WP.Common.XCut.Enum;

namespace Fenmerex.WP.Applications.ApplicationSheet.Libraries.BL.Models
{
    public class ManufacturerSelectionModel : IManufacturerSelectionModel, IModelPaging
    {
        #region Fields
        private IManufacturer _currentManufacturer;
        private readonly IManufacturerDataProvider _dataProvider;
        #endregion Fields
        #region Constructors
        public ManufacturerSelectionModel(IManufacturerDataProvider dataProvider)
        {
            if(dataProvider == null) throw new ArgumentNullException("dataProvider");
            _dataProvider = dataProvider;
        }
        #endregion Constructors
        #region Apis
        public IManufacturer CurrentManufacturer
        {
            get { return _currentManufacturer; }
            // A null value or an ID of zero or less clears the selection without a provider call;
            // otherwise, for example, ID 7 stores whatever GetManufacturer(7) returns.
            set { _currentManufacturer = (value == null || value.ManufacturerID <= 0) ? null : _dataProvider.GetManufacturer(value.ManufacturerID); }
        }
        #endregion Apis
        #region Service Methods
        public List<IManufacturer> GetAllManufacturers(EnumApplicationSheetType applicationSheetType) { return _dataProvider.GetAllManufacturers(applicationSheetType); }
        public IManufacturer GetManufacturer(short id) { return _dataProvider.GetManufacturer(id); }
        #endregion Service Methods

        #region IModelPaging implementation

        public event EventHandler<CurrentPageChangedEventArgs> CurrentPageChanged;
        protected virtual void OnCurrentPageChanged(CurrentPageChangedEventArgs e)
        {
            // Copying the delegate first means a subscriber removed between the null check and the
            // call cannot cause a null invocation.
            var handler = CurrentPageChanged;
            if (handler != null)
                handler(this, e);
        }

        int _currentPage;
        public int CurrentPage
        {
            get { return _currentPage; }
            set
            {
                _currentPage = value;
                // Raised on every set, even when the value is unchanged.
                OnCurrentPageChanged(new CurrentPageChangedEventArgs(value));
            }

        }

        #endregion
    }
}
