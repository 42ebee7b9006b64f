/*
 * Works with the DTC data provider: it opens DTC mode to clear stored codes and closes the mode
 * again in a finally block. BuildDTCList returns a fixed list of five test DTCs and reads none
 * from the tacho. The tacho name id is captured from the settings provider once at construction
 * and used for every provider call, while the TachoNameId property reads the current value live.
 * Disposing the model cancels the provider's communications before the base class disposal runs.
 */
using Fenmerex.MkIII.Applications.Programmer.DA.Interfaces.DataProviders;
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.DataModels;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataProviders;
using Fenmerex.WP.Common.Services.Libraries.DateTimeConversion;
using Fenmerex.WP.Common.Services.Libraries.ResourceDisposal;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Common.XCut.SyleliaExceptions;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;

namespace Fenmerex.WP.Applications.ProgrammerTest.Stubs.BL.Models
{
    public class DTCInformationModelStub : DisposableObject, IDTCInformationModel
    {   
        #region Declarations

        /// <summary>
        /// Holds the result of the last OpenDTCMode call made by ClearAllDTCs.
        /// </summary>
        private bool _commsState;
        private readonly IDTCDataProvider _theDtcProvider;
        private readonly ISettingsDataProvider _theTachoDataProvider;
        private string _vehicleIdentificationNumber;
        /// <summary>
        /// Captured once in the constructor, so later changes in the settings provider are not seen
        /// by the DTC calls, unlike TachoNameId.
        /// </summary>
        private readonly string _tachoType = string.Empty;

        /// <summary>
        /// Readonly, so DTCList hands out the same instance on every call.
        /// </summary>
        private readonly ObservableCollection<IDTCInformation> _dtcList = new ObservableCollection<IDTCInformation>();

        #endregion

        #region Constructor

        public DTCInformationModelStub(ISettingsDataProvider dataProvider, IDTCDataProvider provider)
        {
            if (provider == null)
            {
                throw new ArgumentNullException("provider", "DTCInformationModel::Constructor() : IDTCDataProvider is null");
            }

            if (dataProvider == null)
            {
                throw new ArgumentNullException("dataProvider", "DTCInformationModel::Constructor() : ISettingsDataProvider is null");
            }

            _theDtcProvider = provider;
            _theTachoDataProvider = dataProvider;
            _tachoType = _theTachoDataProvider.CurrentTacographTachoNameId;
        }

        #endregion

        #region Properties
        public ObservableCollection<IDTCInformation> DTCList
        {
            get { return _dtcList; }
        }
        public EnumSupportedCountry CurrentCountryId
        {
            get { return _theTachoDataProvider.CurrentCountryId; }
        }
        public string TachoNameId
        {
            get { return _theTachoDataProvider.CurrentTacographTachoNameId; }
        }

        public string VehicleIdentificationNumber
        {
            get { return _vehicleIdentificationNumber; }
            private set { _vehicleIdentificationNumber = value; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Clears all the dtcs from the tacho.
        /// </summary>
        public void ClearAllDTCs(CancellationTokenSource cancellationToken)
        {
            // A cancellation seen here returns without opening or closing DTC mode.
            if (cancellationToken.IsCancellationRequested) return;

            try
            {
                _commsState = _theDtcProvider.OpenDTCMode();

                // Returning here still runs the finally block, so a mode opened just above is
                // closed.
                if (cancellationToken.IsCancellationRequested) return;

                if (_commsState)
                {
                    // Only the tacho name id "Smartach" gets a summary read before the clear.
                    if (_tachoType == "Smartach") // for the test harness!
                    {
                        _theDtcProvider.GetDTCSummary(_tachoType);
                    }
                    _theDtcProvider.ClearAllDTCs(_tachoType);
                }
                else
                {
                    // A failed open is raised as an invalid-response error, and the finally block
                    // still closes DTC mode as it leaves.
                    throw new SyleliaCommunicationException("DTCInformationModel::ClearAllDTCs() : OpenDTCMode = false",
                        EnumErrorCode.KLineCommsErrorInvalidResponse);
                }
            }
            finally
            {
                // An exception thrown by the close here would replace any exception coming from
                // the try block.
                CloseDTCComms(); // ignore closing result.
            }

        }

        private string PadValue(string val)
        {
            // Left-pads to two characters, e.g. "7" becomes "07"; longer strings are unchanged,
            // and a null val throws.
            return val.PadLeft(2, '0');
        }

        public ObservableCollection<IDTCInformation> BuildDTCList(CancellationTokenSource token)
        {
            // Builds a new collection on every call from five fixed codes; the token, the provider
            // and DTCList are not used.
            var dtcs = new ObservableCollection<IDTCInformation>();
            dtcs.Add(new DTCInformation(new byte[] { 0x80, 0x0B, 0x00, 0x00 }, DTCInformation.DTCCodeFormat.ThreeBytesEeprom, 1, "test - 0x0B80"));
            dtcs.Add(new DTCInformation(new byte[] { 0x80, 0x0C, 0x00, 0x00 }, DTCInformation.DTCCodeFormat.ThreeBytesEeprom, 1, "test - 0x0C80"));
            dtcs.Add(new DTCInformation(new byte[] { 0x80, 0x0D, 0x00, 0x00 }, DTCInformation.DTCCodeFormat.ThreeBytesEeprom, 1, "test - 0x0D80"));
            dtcs.Add(new DTCInformation(new byte[] { 0x80, 0x0E, 0x00, 0x00 }, DTCInformation.DTCCodeFormat.ThreeBytesEeprom, 1, "test - 0x0E80"));
            dtcs.Add(new DTCInformation(new byte[] { 0x80, 0x0F, 0x00, 0x00 }, DTCInformation.DTCCodeFormat.ThreeBytesEeprom, 1, "test - 0x0F80"));
            return dtcs;

        }

        public void CloseDTCComms()
        {
            _theDtcProvider.CloseDTCMode(_tachoType);
        }

        protected override void DisposeOfManagedObjects()
        {
            // Cancels provider communications before the base class disposal runs.
            _theDtcProvider.CancelComms();
            base.DisposeOfManagedObjects();
        }

        protected override void DisposeOfUnmanagedObjects()
        {
            base.DisposeOfUnmanagedObjects();
        }

        #endregion
    }

}
