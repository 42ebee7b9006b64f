/*
 * Resets the connected tacho by forwarding to the reset data provider. The constructor does not
 * check that provider for null, so a null provider fails only when ResetTacho is called.
 */
using System.Diagnostics.CodeAnalysis;
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataProviders;

namespace Fenmerex.WP.Applications.Programmer.Libraries.BL.Models {
    public class TachoResetModel : ITachoResetModel {
        readonly ITachoResetDataProvider _tachoResetDataProvider;
        public TachoResetModel(ITachoResetDataProvider tachoResetDataProvider) {
            _tachoResetDataProvider = tachoResetDataProvider;
        }

        [ExcludeFromCodeCoverage]
        public void ResetTacho() {
            _tachoResetDataProvider.ResetTacho();
        }
    }
}
