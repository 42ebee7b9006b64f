/*
 * Supplies tachograph information from its data provider and tracks which page of it is shown.
 * Setting CurrentPage stores the value and raises CurrentPageChanged synchronously with it, even
 * when the value equals the previous page, so listeners see every assignment.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataProviders;

namespace Fenmerex.WP.Applications.Programmer.Libraries.BL.Models {
    public class TachographInformationModel : ITachographInformationModel, IModelPaging {
        readonly ITachographInformationDataProvider _tachographInformationDataProvider;
        IProgrammerDataProvider _programmerDataProvider;

        public TachographInformationModel(ITachographInformationDataProvider tachographInformationDataProvider,
            IProgrammerDataProvider programmerDataProvider) {
            _tachographInformationDataProvider = tachographInformationDataProvider;
            _programmerDataProvider = programmerDataProvider;
        }

        [ExcludeFromCodeCoverage]
        public ITachographInformation ReturnTachographInformation() {
            return _tachographInformationDataProvider.ReturnTachographInformation();
        }

        private int _currentPage;

        public int CurrentPage {
            get {
                return _currentPage;
            }

            set {
                _currentPage = value;
                OnCurrentPageChanged(new CurrentPageChangedArgs(value));
            }
        }

        public event EventHandler<CurrentPageChangedArgs> CurrentPageChanged;

        /// <summary>
        /// The null check avoids a NullReferenceException when no handler is attached. Derived
        /// classes can override this method to change or suppress the notification.
        /// </summary>
        protected virtual void OnCurrentPageChanged(CurrentPageChangedArgs e) {
            if (CurrentPageChanged != null)
                CurrentPageChanged(this, e);
        }
    }
}
