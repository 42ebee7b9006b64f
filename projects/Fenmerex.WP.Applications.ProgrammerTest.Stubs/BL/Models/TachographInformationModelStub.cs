/*
 * Passes tachograph information straight through from the injected data provider and keeps a
 * current page number that raises CurrentPageChanged on every assignment. The constructor stores
 * both providers without null checks, so a null information provider only fails when
 * ReturnTachographInformation is first called.
 */
using System;
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataProviders;

namespace Fenmerex.WP.Applications.ProgrammerTest.Stubs.BL.Models
{
    /// <summary>
    ///  Model that returns the tachograph information and tracks the current page.
    /// </summary>
    public class TachographInformationModelStub : ITachographInformationModel, IModelPaging
    {
        private readonly ITachographInformationDataProvider _tachographInformationDataProvider;
        private IProgrammerDataProvider _programmerDataProvider;
        private int _currentPage;

        #region Constructors
        /// <summary>
        /// Create tachograph Information Model.
        /// </summary>
        public TachographInformationModelStub(ITachographInformationDataProvider tachographInformationDataProvider,
                                              IProgrammerDataProvider programmerDataProvider)
        {
            _tachographInformationDataProvider = tachographInformationDataProvider;
            _programmerDataProvider = programmerDataProvider;
        }
        #endregion

        #region Public Methods
        public ITachographInformation ReturnTachographInformation()
        {
            // Nothing is cached; every call asks the provider again and returns whatever it gives.
            return _tachographInformationDataProvider.ReturnTachographInformation();
        }
        #endregion

        public int CurrentPage
        {
            get { return _currentPage; }
            // The event fires even when the value is unchanged, so setting 2 twice raises two
            // events with page 2.
            set
            {
                _currentPage = value;
                // The field is written before the event is raised, so handlers that read
                // CurrentPage see the new value.
                OnCurrentPageChanged(new CurrentPageChangedArgs(value));
            }
        }

        public event EventHandler<CurrentPageChangedArgs> CurrentPageChanged;
        protected virtual void OnCurrentPageChanged(CurrentPageChangedArgs e)
        {
            if (CurrentPageChanged != null) CurrentPageChanged(this, e);
        }
    }
}
