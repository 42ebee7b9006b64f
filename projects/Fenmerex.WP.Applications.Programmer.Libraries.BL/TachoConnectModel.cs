/*
 * Identifies the tachograph attached through the interface board and reads or writes the stored
 * tacho type. GetTachoType frees the COM port, claims it for this object, has the connect data
 * provider probe the device, then loads the matching type from the tacho data provider and copies
 * the probed details onto it. CloseComms hands the port back. The other methods pass straight
 * through to the tacho data provider.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataProviders;
using Fenmerex.WP.Common.Services.Contracts.ComPort;
using Fenmerex.WP.Common.Services.Contracts.ResourceDisposal;
using Fenmerex.WP.Common.Services.Libraries.IFBoardComms;
using Fenmerex.WP.Common.Services.Libraries.KLine;
using Fenmerex.WP.Common.Services.Libraries.ResourceDisposal;

namespace Fenmerex.WP.Applications.Programmer.Libraries.BL.Models {
    public class TachoConnectModel : CommsDisposableObject, ITachoConnectModel, ICanForceComPortRelease {
        readonly ITachoConnectDataProvider _dataProvider;
        readonly ITachoDataProvider _tachoDataProvider;
        /// <summary>
        /// Set by GetTachoType and kept after it returns. CloseComms acts only once this field is
        /// non-null.
        /// </summary>
        IInterfaceComms _interfaceComms;

        public TachoConnectModel(ITachoConnectDataProvider dataProvider, ITachoDataProvider tachoDataProvider) {
            if (dataProvider == null) throw new ArgumentNullException("dataProvider");
            if (tachoDataProvider == null) throw new ArgumentNullException("tachoDataProvider");
            _dataProvider = dataProvider;
            _tachoDataProvider = tachoDataProvider;
        }

        [ExcludeFromCodeCoverage]
        public ITachoType GetTachoType(System.Threading.CancellationTokenSource token) {
            // The port is freed first, with the Tacho reason, so that the request that follows can
            // allocate it to this object.
            CommsAllocationManager.EnsureComPortIsFree(this.GetType(), ComPortForceReleaseReason.Tacho);
            _interfaceComms = CommsAllocationManager.RequestComPort(this);

            // Cancelling here returns null but leaves the port allocated, and only CloseComms
            // releases it.
            if (token.IsCancellationRequested)
                return null;

            // These defaults are passed by ref. Any value the provider does not overwrite reaches
            // the result unchanged.
            var isRtcFitted = false;
            var softwareVersion = string.Empty;
            byte customerType = 0;
            byte softwareBuildType = 0;

            string tachoDesc = _dataProvider.DetermineConnectedTachoType(_interfaceComms, token, ref isRtcFitted, ref softwareVersion, ref customerType, ref softwareBuildType);

            if (token.IsCancellationRequested)
                return null;

            ITachoType tacho = null;
            // An empty description means no tacho was identified, so null is returned. Any other
            // description must name a type the database holds, because the returned object is
            // written to without a check.
            if (tachoDesc != string.Empty) {
                tacho = GetTachoTypeFromDB(tachoDesc);
                tacho.IsRtcFitted = isRtcFitted;
                tacho.Version = softwareVersion;
                tacho.CustomerType = customerType;
                tacho.SoftwareBuildType = softwareBuildType;
            }

            return tacho;
        }

        [ExcludeFromCodeCoverage]
        public bool CloseComms() {
            bool retVal = false;
            if (_interfaceComms != null) {
                retVal = _dataProvider.CloseComms(_interfaceComms);
                CommsAllocationManager.ReleaseComPort(this);
            }
            return retVal;
        }

        [ExcludeFromCodeCoverage]
        public ITachoType GetTachoTypeFromDB() {
            return _tachoDataProvider.GetTachoTypeFromDB();
        }

        [ExcludeFromCodeCoverage]
        public ITachoType GetTachoTypeFromDB(string name) {
            return _tachoDataProvider.GetTachoTypeFromDB(name);
        }

        [ExcludeFromCodeCoverage]
        public void  SetTachoTypeInDB(ITachoType tachoType) {
            _tachoDataProvider.SetTachoTypeInDB(tachoType);
        }

        [ExcludeFromCodeCoverage]
        public void ResetTachoType() {
            _tachoDataProvider.ResetTachoTypeInDB();
        }

        [ExcludeFromCodeCoverage]
        public int ResetCurrentLFactor() {
            return _tachoDataProvider.ResetCurrentLFactor();
        }

        [ExcludeFromCodeCoverage]
        protected override void DisposeOfManagedObjects() {
            base.DisposeOfManagedObjects();
        }

        [ExcludeFromCodeCoverage]
        protected override void DisposeOfUnmanagedObjects() {
            base.DisposeOfUnmanagedObjects();
        }
    }
}
