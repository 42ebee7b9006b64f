/*
 * Lets the programmer menu read or reset the stored tacho type by forwarding each call to the
 * tacho data provider given at construction, which must not be null.
 */
using System;
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataProviders;

namespace Fenmerex.WP.Applications.Programmer.Libraries.BL.Models {
    public class TachoProgrammerMenuModel : ITachoProgrammerMenuModel {
        readonly ITachoDataProvider _tachoDataProvider;

        public TachoProgrammerMenuModel(ITachoDataProvider tachoDataProvider) {
            if (tachoDataProvider == null) throw new ArgumentNullException("tachoDataProvider");
            _tachoDataProvider = tachoDataProvider;
        }

        public void ResetTachoTypeInDB() {
            _tachoDataProvider.ResetTachoTypeInDB();
        }

        public ITachoType GetTachoTypeFromDB() {
            return _tachoDataProvider.GetTachoTypeFromDB();
        }
    }
}
