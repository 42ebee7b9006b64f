/*
 * Holds the tacho chosen for the session and moves the tacho menu on to the next wizard. The
 * constructor fills a table from name strings to integer lists and clears the selection.
 * GetMenuOptions and NextWizard both need TachoType to be set first. NextWizard frees the COM
 * port, initialises the calibration model for the SE5000 generation worked out from the version
 * string, and locates the wizard for the tacho and country. It then publishes a message that
 * advances the menu chain.
 */
using System;
using System.Collections.Generic;
using Fenmerex.MkIII.Applications.Programmer.DA.Interfaces.DataProviders;
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models;
using Fenmerex.WP.Applications.Programmer.Libraries.BL.Models.Messages;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Common.Attributes;
using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
using Fenmerex.WP.Common.Services.Contracts.ComPort;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Common.XCut.SyleliaExceptions;
using System.Globalization;

namespace Fenmerex.WP.Applications.Programmer.Libraries.BL.Models {
    public class TachoModel : ITachoModel, IMenuItemsModel, ICanForceComPortRelease {
        readonly ISettingsDataProvider _settings;

        #region----Properties---- 

        /// <summary>
        /// Each name key maps to a list of integers. Assigning through the setter replaces the
        /// whole table, including every entry added in the constructor.
        /// </summary>
        private Dictionary<string, List<int>> _btnsToDisable = new Dictionary<string, List<int>>();

        public Dictionary<string, List<int>> ButtonsToDisable {
            get {
                return _btnsToDisable;
            }

            set {
                _btnsToDisable = value;
            }
        }

        private string _selectedMenuAction;
        public string SelectedMenuAction {
            get { return _selectedMenuAction; }
            set { _selectedMenuAction = value; }
        }

        private bool _tachoSelectedManually;

        public bool TachoSelectedManually {
            get { return _tachoSelectedManually; }
            set { _tachoSelectedManually = value; }
        }

        private ITachoType _tachoType;

        public ITachoType TachoType {
            get { return _tachoType; }
            set { _tachoType = value; }
        }

        private bool _calibrationRequired;

        public bool CalibrationRequired {
            get { return _calibrationRequired; }
            set { _calibrationRequired = value; }
        }

        #endregion

        public TachoModel(ISettingsDataProvider settings) {
            _settings = settings;

            // Dictionary.Add throws ArgumentException on a repeated key, so each name string may
            // appear only once here.
            _btnsToDisable.Add("SE5000", new List<int> { 8, 9, 18 });
            _btnsToDisable.Add("2400", new List<int> { 8, 9, 13 });
            _btnsToDisable.Add("1381", new List<int> { 6, 8, 9, 14, 18 });
            _btnsToDisable.Add("1324", new List<int> { 6, 8, 9, 13, 14, 18 });
            _btnsToDisable.Add("Efkon", new List<int> { 6, 8, 9, 13, 14, 18 });
            _btnsToDisable.Add("Smartach", new List<int> { 6, 8, 9, 13, 14, 18 });
            _btnsToDisable.Add("8400", new List<int> { 2, 7, 13, 15, 16, 17, 18 });
            _btnsToDisable.Add("8300", new List<int> { 1, 2, 7, 8, 13, 15, 16, 18 });
            _btnsToDisable.Add("M1N1", new List<int> { 2, 3, 4, 5, 6, 7, 8, 9, 12, 13, 14, 15, 16, 17, 18 });
            _btnsToDisable.Add("1319", new List<int> { 2, 6, 7, 8, 9, 13, 14, 15, 16, 17, 18 });
            _btnsToDisable.Add("1318", new List<int> { 1, 2, 7, 13, 14, 15, 16, 17, 18 });
            _btnsToDisable.Add("1314", new List<int> { 1, 2, 6, 7, 9, 13, 14, 15, 16, 17, 18 });
            _btnsToDisable.Add("EGK100", new List<int> { 2, 7, 8, 9, 13, 14, 15, 16, 17, 18 });
            _btnsToDisable.Add("2200", new List<int> { 3, 6, 8, 9, 13, 16, 17 });
            _btnsToDisable.Add("SE5000_Connekt", new List<int> { 8, 9, 18 });
            _btnsToDisable.Add("1381_1C", new List<int> { 6, 8, 9, 14, 18 });
            _btnsToDisable.Add("Intellic_1C", new List<int> { 6, 8, 9, 13, 14, 18 });

            SelectedMenuAction = string.Empty;
            TachoType = null;
        }

        public IEnumerable<ITypeAttributePair<TachoMenuAttribute>> GetMenuOptions() {
            // Options are offered only once a tacho is known, even though the lookup below is
            // given null rather than the tacho.
            if (TachoType == null)
                throw new InvalidOperationException("TachoType not set");
            return WizardLocater.GetWizardsWithAttribute<TachoMenuAttribute>(null);
        }

        public ITachoType GetTachoType() {
            return TachoType;
        }

        public void NextWizard(string wizardText, Type wizardType) {
            // A null wizard type is ignored: no port is freed and no message is published.
            if (wizardType == null)
                return;

            var allocationManager = IoC.Get<IAllocationManager>();
            allocationManager.EnsureComPortIsFree(GetType(), ComPortForceReleaseReason.OtherCommsInProgressIsNotSpecific);

            // The cast needs the container to supply the concrete CalibrationModel. Any other
            // ICalibrationModel implementation makes it throw InvalidCastException.
            var igaem = (CalibrationModel)IoC.Get<ICalibrationModel>();

            var isGenerationOne = false;

            // Only an SE5000 with a non-empty version can be generation one. Every other tacho
            // keeps false. Example: "6.5" parses to 6.5, which is under 7.0, so the result is
            // true; "7.0" or "7.2" gives false.
            if (TachoType.TachoId == EnumSupportedTachographModel.SE5000) {
                if (TachoType.Version != string.Empty) {
                    // Take Version string from tacho data class
                    var version = GetTachoVersion(TachoType.Version);
                    if (version < 7.0) {
                        isGenerationOne = true;
                    }
                    else {
                        isGenerationOne = false;
                    }
                }
            }

            // The calibration model is initialised and disposed at once, before the wizard is
            // located, so this method does not keep it.
            igaem.InitialiseRenesas(isGenerationOne);
            igaem.Dispose();

            Type type = WizardLocater.LocateFor(wizardType, TachoType, _settings.CurrentCountry.Description);

            EA.Publish(new ProgrammerMenuChainNextWizardMessage(type, true));
        }

        /// <summary>
        /// The parse uses the invariant culture and allows only a decimal point. So "6.12" gives
        /// 6.12, while "6,12", " 6.1" and "-1" all fail and raise a SyleliaException that carries
        /// the tacho id and the raw string.
        /// </summary>
        private double GetTachoVersion(string version) {
            double versionInDouble = -1;
            if (!Double.TryParse(version, NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out versionInDouble)) {
                throw new SyleliaException(string.Format("Failure trying to parse an SE5000 version number of: {0}.",
                    version), EnumErrorCode.InitRenesasFailedToConvertVersionStringToDouble,
                    new SyleliaAppExtendedExceptionInfo() {
                        TachoType = TachoType.TachoId,
                        SupportingData = "version = " + version
                    });
            }
            return versionInDouble;
        }
    }
}
