/*
 * Runs a rolling-road calibration of a tachograph: it collects measured W and L factor samples,
 * averages and corrects them, derives DIL switch settings or a K factor, and writes the results,
 * time and next calibration date to the tachograph through the comms helper. Axle, tyre size and
 * vehicle weight settings are read from the programmer data provider at construction and written
 * back on disposal. SendResultsToTachograph sends whatever calculated values exist when it is
 * called, so the averages have to be computed first. A separate path buffers per-second speeds and
 * writes them as 60-slot blocks to a binary download file.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Fenmerex.MkIII.Applications.Programmer.DA.Interfaces.DataProviders;
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Info;
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models;
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models.Enum;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataProviders;
using Fenmerex.WP.Common.Annex1bDataDefinitions;
using Fenmerex.WP.Common.Annex1bDataDefinitions.BaseClasses;
using Fenmerex.WP.Common.Services.Libraries.ResourceDisposal;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Common.XCut.SyleliaExceptions;

namespace Fenmerex.WP.Applications.Programmer.Libraries.BL.Models
{

    public partial class RollingRoadIxladexModel : DisposableObject, IRollingRoadIxladexModel
    {

        /// <summary>
        /// Folder for speed download files; CreateSpeedDownloadFile creates it when missing before
        /// opening the file.
        /// </summary>
        private const string MY_DOC_PATH = @"c:\Your Documents";
        /// <summary>
        /// Passed in place of a tyre size index to fetch the dual axle specific factor, so that
        /// value does not follow the selected tyre size.
        /// </summary>
        private const byte DUAL_AXLE_ROW_INDEX = 8;

        #region PRIVATE AND PROTECTED MEMBERS

        protected ISettingsDataProvider _settingsProvider;
        protected IRollingRoadIxladexModelCommsHelper _commsHelper;
        protected IDILHandlerModel _dilHelper;
        protected IProgrammerDataProvider _programmerDataProvider;

        /// <summary>
        /// Start of the recorded speed run. Its second decides how many leading zero slots the
        /// first 60-slot block gets, and its parts form the download file name.
        /// </summary>
        private DateTime _speedDownloadStartTime;
        /// <summary>
        /// Per-second speeds, emptied by SetSpeedDownloadStartTime and consumed in order by
        /// CreateSpeedDownloadFromRecordedData.
        /// </summary>
        private List<byte> _speedDownloadSpeeds;

        /// <summary>
        /// Cached DIL result. Null means not yet computed, and an empty array means the tachograph
        /// has no switches.
        /// </summary>
        private bool[] switchSettings;
        /// <summary>
        /// These three fields are loaded in the constructor and saved back to the data provider
        /// when the object is disposed.
        /// </summary>
        private EnumIxladexAxleConfiguration axleConfig;
        private EnumIxladexSelectedTyreSize tyreSize;
        private EnumIxladexVehicleWeight vehicleWeight;

        #endregion

        #region PUBLIC PROPERTIES

        public bool InSubWizard { get; set; }
        /// <summary>
        /// When true, SendResultsToTachograph sends CalculatedWPlus1Percent instead of
        /// CalculatedWFactor.
        /// </summary>
        public bool WPlus1Percent { get; set; }
        public bool RearAxleMeasured { get; set; }
        /// <summary>
        /// Makes CalculateAverageWFactor split the samples into a low speed group and a high speed
        /// group.
        /// </summary>
        public bool LowSpeedMode { get; set; }

        public EnumIxladexAxleConfiguration AxleConfig
        {
            get
            {
                return axleConfig;
            }
            set
            {
                axleConfig = value;
            }
        }

        public EnumIxladexSelectedTyreSize TyreSize
        {
            get
            {
                return tyreSize;
            }
            set
            {
                tyreSize = value;
            }
        }

        public EnumIxladexVehicleWeight VehicleWeight
        {
            get
            {
                return vehicleWeight;
            }
            set
            {
                vehicleWeight = value;
            }
        }

        /// <summary>
        /// Raw W factor samples. Averaging needs at least one sample, or at least four in low speed
        /// mode.
        /// </summary>
        public List<ushort> WFactors { get; set; }
        public List<ushort> LFactors { get; set; }
        public byte CurrentRun { get; private set; }
        /// <summary>
        /// Set by CalculateAverageWFactor, including when CalculateWPlus1Percent or
        /// GetDilSwitchSettings calls it. It stays zero until then.
        /// </summary>
        public ushort CalculatedWFactor { get; private set; }
        public ushort CalculatedWPlus1Percent { get; private set; }
        /// <summary>
        /// Holds the DIL-derived K factor when switches exist. SendResultsToTachograph overwrites
        /// it with the value it actually sends.
        /// </summary>
        public ushort CalculatedKFactor { get; protected set; }
        public ushort CalculatedLFactor { get; private set; }
        /// <summary>
        /// Formatted and sent to radio style tachographs, so the caller has to set it before
        /// SendResultsToTachograph.
        /// </summary>
        public DateTime UtcTimeDate { get; set; }

        /// <summary>
        /// Read straight from the comms helper, so it reflects whatever the helper last measured.
        /// </summary>
        public UInt32 WheelPulsesPerTest
        {
            get
            {
                return _commsHelper.WheelPulsesPerTest;
            }
        }

        /// <summary> Returns the current active tachograph has dil switches</summary>
        public bool CurrentTachographHasDilSwitches
        {
            get
            {
                return _settingsProvider.CurrentTachographHasDilSwitches;
            }
        }

        /// <summary> Returns whether the current active tachograph is an M1/N1</summary>
        public bool CurrentTachographIsM1N1
        {
            get
            {
                return _settingsProvider.CurrentTacographTachoId == EnumSupportedTachographModel.M1N1;
            }
        }

        /// <summary> Returns whether the current active tachograph is an Actia</summary>
        public bool CurrentTachographIsActia
        {
            get
            {
                return _settingsProvider.CurrentTacographTachoId == EnumSupportedTachographModel.Actia;
            }
        }

        /// <summary> Returns whether the current active tachograph is an ECT1314</summary>
        public bool CurrentTachographIs1314
        {
            get
            {
                return _settingsProvider.CurrentTacographTachoId == EnumSupportedTachographModel.ECT1314;
            }
        }

        /// <summary>
        /// OPT-66 : Enabling the C4 PANI to perform a Rolling Road test using the C2 tacho
        /// Returns true if current tachograph is behaves like a C2
        /// Normal C2 or SE5008 QC
        /// </summary>
        public bool CurrentTachographIsRadioStyle
        {
            get
            {
                return _settingsProvider.CurrentTachographIsRadioStyle;
            }
        }

        public bool GetRegisterSpeedSetting
        {
            get
            {
                return _settingsProvider.CurrentRollingRoadDetails.CurrentRollingRoadRegisterSpeedSetting;
            }
        }

        /// <summary>
        /// Both get and set pass through to the comms helper; the model keeps no copy.
        /// </summary>
        public bool FreezeDisplayedDistanceMeasurement
        {
            get { return _commsHelper.FreezeDisplayedDistanceMeasurement; }
            set { _commsHelper.FreezeDisplayedDistanceMeasurement = value; }
        }

        /// <summary>
        /// Two years after the current UTC date, as day/month/year in invariant culture. A 29
        /// February start gives 28 February, as AddYears does.
        /// </summary>
        public string GetNextCalibDate
        {
            get
            {
                DateTime calibDate = DateTime.UtcNow;
                calibDate = calibDate.AddYears(2);

                return calibDate.ToString("dd/MM/yyyy", System.Globalization.CultureInfo.InvariantCulture);
            }
        }

        /// <summary>
        /// Returns whether the current tachograph can be updated with a K Factor
        /// </summary>
        protected bool CurrentTachographCanBeUpdatedWithKFactor
        {
            // True for every model except the five listed ones and M1N1. SendResultsToTachograph
            // sends the K factor only when this holds.
            get
            {
                return _settingsProvider.CurrentTacographTachoId != EnumSupportedTachographModel.SE5008C3R3 &&
                    _settingsProvider.CurrentTacographTachoId != EnumSupportedTachographModel.SE5008R4 &&
                    _settingsProvider.CurrentTacographTachoId != EnumSupportedTachographModel.SE5008R5QC &&
                    _settingsProvider.CurrentTacographTachoId != EnumSupportedTachographModel.SE5008R5 &&
                    _settingsProvider.CurrentTacographTachoId != EnumSupportedTachographModel.SE5008R51QC &&
                    CurrentTachographIsM1N1 == false;
            }
        }

        /// <summary>
        /// OPT-66 : Enabling the C4 PANI to perform a Rolling Road test using the C2 tacho
        /// Returns whether the current tachograph can be updated with an L Factor
        /// </summary>
        protected bool CurrentTachographCanBeUpdatedWithLFactor
        {
            // L factor writes go only to radio style tachographs.
            get
            {
                return _settingsProvider.CurrentTachographIsRadioStyle;
            }
        }

        /// <summary>
        /// OPT-66 : Enabling the C4 PANI to perform a Rolling Road test using the C2 tacho
        /// Returns whether the current tachograph can be updated with an W Factor
        /// </summary>
        protected bool CurrentTachographCanBeUpdatedWithWFactor
        {
            // W factor writes go to radio style tachographs and to M1N1 units.
            get
            {
                return (_settingsProvider.CurrentTachographIsRadioStyle) || (CurrentTachographIsM1N1);
            }
        }

        #endregion

        /// <summary>
        /// All four dependencies are required, and a null one throws before any field is set. The
        /// last step reads stored configuration and, for radio style tachographs, queries the
        /// tachograph, so construction already uses the comms helper.
        /// </summary>
        public RollingRoadIxladexModel(ISettingsDataProvider settingsProvider,
                                       IRollingRoadIxladexModelCommsHelper commsHelper,
                                       IDILHandlerModel dilHelper,
                                       IProgrammerDataProvider programmerDataProvider)
        {
            if (settingsProvider == null)
                throw new SyleliaException("SettingsDataProvider is null", new ArgumentNullException(), EnumErrorCode.Other,
                    new SyleliaAppExtendedExceptionInfo());

            if (commsHelper == null)
                throw new SyleliaException("IRollingRoadIxladexModelCommsHelper is null", new ArgumentNullException(), EnumErrorCode.Other,
                    new SyleliaAppExtendedExceptionInfo());

            if (dilHelper == null)
                throw new SyleliaException("IDILHandlerModel is null", new ArgumentNullException(), EnumErrorCode.Other,
                    new SyleliaAppExtendedExceptionInfo());

            if (programmerDataProvider == null)
                throw new SyleliaException("IProgrammerDataProvider is null", new ArgumentNullException(), EnumErrorCode.Other,
                    new SyleliaAppExtendedExceptionInfo());

            // Assign constructor params
            _settingsProvider = settingsProvider;
            _commsHelper = commsHelper;
            _dilHelper = dilHelper;
            _programmerDataProvider = programmerDataProvider;

            // Created here so speed data points can be added before any start time is set.
            _speedDownloadSpeeds = new List<byte>();

            // Init
            InSubWizard = false;
            WPlus1Percent = false;
            RearAxleMeasured = false;
            LowSpeedMode = false;
            WFactors = new List<ushort>();
            LFactors = new List<ushort>();

            // Runs after the defaults so the stored tyre size and weight are in place for later
            // lookups and checks.
            LoadIxladexConfigurationParameters();
        }

        private void LoadIxladexConfigurationParameters()
        {
            // A stored null becomes 0 through GetValueOrDefault and is cast to the enum member
            // with value 0.
            this.axleConfig = (EnumIxladexAxleConfiguration)_programmerDataProvider.GetIxladexAxleConfiguration().GetValueOrDefault();

            this.tyreSize = (EnumIxladexSelectedTyreSize)_programmerDataProvider.GetIxladexTyreSizeRange().GetValueOrDefault();

            this.vehicleWeight = (EnumIxladexVehicleWeight)_programmerDataProvider.GetIxladexVehicleWeight().GetValueOrDefault();

            // Radio style tachos: set the tyre size from their existing L-factor
            if (_settingsProvider.CurrentTacograph.IsRadioStyle == true)
            {
                // An existing L factor overrides the stored tyre size, and with no value returned
                // the stored size is kept. For example, 2600 falls in 2550 to 2849 and selects
                // Between1000And1100mm.
                ushort? existingLFactor = _commsHelper.GetExistingLFactorFromTachograph();
                if (existingLFactor.HasValue)
                {
                    if (existingLFactor >= 2300 && existingLFactor < 2550)
                    {
                        tyreSize = EnumIxladexSelectedTyreSize.Between900And1000mm;
                    }
                    else if (existingLFactor >= 2550 && existingLFactor < 2850)
                    {
                        tyreSize = EnumIxladexSelectedTyreSize.Between1000And1100mm;
                    }
                    else if (existingLFactor >= 2850 && existingLFactor < 3150)
                    {
                        tyreSize = EnumIxladexSelectedTyreSize.Between1100And1200mm;
                    }
                    else if (existingLFactor >= 3150)
                    {
                        tyreSize = EnumIxladexSelectedTyreSize.Above1200mm;
                    }
                    else
                    {
                        // Values below 2300 match no range and give Unknown.
                        tyreSize = EnumIxladexSelectedTyreSize.Unknown;
                    }
                }
            }
        }

        /// <summary>
        /// Needs at least one W factor sample, because it averages them to feed the DIL
        /// calculation. That call also updates CalculatedWFactor.
        /// </summary>
        public bool[] GetDilSwitchSettings()
        {
            // The DIL result is cached after the first call. Later changes to the W factors do not
            // recompute it until SendResultsToTachograph, ClearCalculatedValues or a new instance
            // resets switchSettings.
            if (switchSettings == null)
            {
                if (_settingsProvider.CurrentTachographHasDilSwitches)
                {
                    // The rounded W average is widened to long for the DIL calculation, which
                    // returns both the K factor and the switch pattern.
                    IDILInformation calculatedDILInfo = _dilHelper.DILcalculate(_settingsProvider, (long)CalculateAverageWFactor(), false);
                    CalculatedKFactor = (ushort)calculatedDILInfo.KFactor;
                    switchSettings = calculatedDILInfo.SwitchSetting;
                }
                else
                {
                    // An empty array marks the result as computed, so later calls do not consult
                    // the settings provider again.
                    switchSettings = new bool[0];
                }
            }

            return switchSettings;
        }

        /// <summary>
        /// On failure the helper's resources are released before the exception, so callers need not
        /// stop comms themselves. Tester present moves to the interface board only after a
        /// successful start.
        /// </summary>
        public virtual void InitiateComms()
        {
            if (!_commsHelper.InitiateComms(false))
            {
                _commsHelper.StopCommsResources();
                throw new SyleliaCommunicationException("Unable to start comms or set session", EnumErrorCode.Other,
                    new SyleliaAppExtendedExceptionInfo()
                    {
                        SupportingData = "Unable to get exact error due to code abstraction"
                    });
            }

            _commsHelper.SwitchTesterPresentToInterfaceBoard();
        }

        /// <summary>
        /// Writes the three configuration values back as bytes; this runs during disposal.
        /// </summary>
        private void SaveIxladexConfigurationParameters()
        {
            _programmerDataProvider.SetIxladexAxleConfiguration((byte)axleConfig);
            _programmerDataProvider.SetIxladexTyreSizeRange((byte)tyreSize);
            _programmerDataProvider.SetIxladexVehicleWeight((byte)vehicleWeight);

        }

        /// <summary>
        /// Sends values computed earlier: the W factor or W plus 1%, CalculatedLFactor and, with
        /// switches, the DIL K factor. A value not yet computed goes out as 0. Any write that
        /// throws or returns false stops comms before the exception leaves. Comms are stopped once
        /// more at the end, and a failed stop there also throws.
        /// </summary>
        public virtual void SendResultsToTachograph()
        {
            ITachoType currentTacho = _settingsProvider.CurrentTacograph;
            // Stays None when the K-line branch is skipped, so the writes below still run for
            // tachographs without K-line.
            EnumErrorCode ret = EnumErrorCode.None;
            bool sendResult = false;
            ushort kFactorToSend = 0;
            ushort wFactorToSend = 0;

            /* W + 1% can only be set if ISW enabled
             * For ISW enabled implies that kline tacho support exists
             */
            if (WPlus1Percent)
            {
                wFactorToSend = CalculatedWPlus1Percent;
            }
            else
            {
                wFactorToSend = CalculatedWFactor;
            }

            // Without DIL switches, the K factor equals the W factor being sent. With switches,
            // it is the K from GetDilSwitchSettings, so the reference update below keeps it.
            if (!_settingsProvider.CurrentTachographHasDilSwitches)
            {
                kFactorToSend = wFactorToSend; // Else empty switch settings returned in DILCalculations method
                switchSettings = new bool[0];
            }
            else
            {
                // Fills the cached switch settings and CalculatedKFactor if no result is cached
                // yet. A cached result keeps the K factor from its first computation.
                GetDilSwitchSettings();
                kFactorToSend = CalculatedKFactor;
            }

            CalculatedKFactor = kFactorToSend; // Update reference

            // K-line tachographs other than M1N1 need a programming session and a fingerprint
            // before any value is written.
            if (currentTacho.KLine == true && currentTacho.TachoId != EnumSupportedTachographModel.M1N1)
            {
                // The PC software takes back tester present before the session starts.
                _commsHelper.ReturnTesterPresentToPCSoftware(true);

                // For the excluded model no session is started, so ret stays None and the
                // fingerprint is written directly.
                if (_settingsProvider.CurrentTacograph.TachoId != EnumSupportedTachographModel.SE5008C3R3)
                {
                    /* OPT-229
                     * 
                     * Want to be able to set a sensor pulse in SE5000 v7.x
                     * If v6.x then you must close and re-open kline comms
                     * 
                     * Must start kline comms with vehicle motion off
                     * Started in v6.0.xxx, what is telegram id = 0x03
                     * Finished in v6.1.1xx SE5000
                     * Need a v6.x.x query, what is telegram id = 0x21 ?
                     * VUType must be prev manufacturer AND prev manufacturer ISN name or part number.
                     * Version must be <7.0
                     */

                    if (currentTacho.TachoId == EnumSupportedTachographModel.Unknown &&
                        Double.Parse(currentTacho.Version.Split('.')[0], System.Globalization.NumberStyles.AllowDecimalPoint, System.Globalization.CultureInfo.InvariantCulture) < 7.0)
                    {
                        // New digital comms come first only for an Unknown model whose version
                        // part before the first dot parses below 7, such as "6". A part that is
                        // not numeric makes Double.Parse throw here.
                        System.Diagnostics.Trace.WriteLine("OPT-229 : RR > SE5000 v 6.x detected - starting new comms...");
                        _commsHelper.StartNewDigitalComms();
                    }

                    System.Diagnostics.Trace.WriteLine("OPT-229 : start RR programming session...");
                    ret = _commsHelper.StartKlineProgrammingSession();
                }

                // Write Fingerprint if start programming session was successful
                if (ret == EnumErrorCode.None)
                {
                    // The fingerprint is written only after a successful session start, and its
                    // result decides whether any value is sent.
                    ret = _commsHelper.WriteKlineFingerprint(currentTacho);
                }
            }

            // Writes go in a fixed order: W, K, L, time and date, then next calibration date. A
            // failure skips all later writes.
            if (ret == EnumErrorCode.None)
            {
                // OPT-66 : Send to the tachograph if the Tacho is RadioStyle (C2)
                if (CurrentTachographCanBeUpdatedWithWFactor)
                {
                    // Send data to tachograph - can throw
                    try
                    {
                        // An exception here stops comms and is rethrown. A false result is turned
                        // into an exception just below.
                        sendResult = _commsHelper.SendWFactorToTachograph(currentTacho, wFactorToSend);
                    }
                    catch (Exception ex)
                    {
                        _commsHelper.StopCommsResources();
                        throw ex;
                    }

                    if (sendResult == false)
                    {
                        _commsHelper.StopCommsResources();
                        throw new SyleliaCommunicationException("Unable to send data to tachograph", EnumErrorCode.Other,
                            new SyleliaAppExtendedExceptionInfo()
                            {
                                TachoType = currentTacho.TachoId,
                                SupportingData = "Unable to get exact error due to code abstraction"
                            });
                    }
                }

                // Send to the tachograph if it has a K-factor
                if (CurrentTachographCanBeUpdatedWithKFactor)
                {
                    // Send data to tachograph - can throw
                    try
                    {
                        sendResult = _commsHelper.SendKFactorToTachograph(currentTacho, kFactorToSend);
                    }
                    catch (Exception ex)
                    {
                        _commsHelper.StopCommsResources();
                        throw ex;
                    }

                    if (sendResult == false)
                    {
                        _commsHelper.StopCommsResources();
                        throw new SyleliaCommunicationException("Unable to send data to tachograph", EnumErrorCode.Other,
                            new SyleliaAppExtendedExceptionInfo()
                            {
                                TachoType = currentTacho.TachoId,
                                SupportingData = "Unable to get exact error due to code abstraction"
                            });
                    }
                }

                // OPT-66 : Send to the tachograph if it is C2 type
                if (CurrentTachographCanBeUpdatedWithLFactor)
                {
                    // Send data to tachograph - can throw
                    try
                    {
                        sendResult = _commsHelper.SendLFactorToTachograph(currentTacho, CalculatedLFactor);
                    }
                    catch (Exception ex)
                    {
                        _commsHelper.StopCommsResources();
                        throw ex;
                    }

                    if (sendResult == false)
                    {
                        _commsHelper.StopCommsResources();
                        throw new SyleliaCommunicationException("Unable to send data to tachograph", EnumErrorCode.Other,
                            new SyleliaAppExtendedExceptionInfo()
                            {
                                TachoType = currentTacho.TachoId,
                                SupportingData = "Unable to get exact error due to code abstraction"
                            });
                    }
                }

                // Sends the formatted UtcTimeDate together with the tachograph's own local offset,
                // without its leading plus, separated by a space.
                if (currentTacho.IsRadioStyle == true && currentTacho.TachoId != EnumSupportedTachographModel.Actia)
                {
                    // Send the time and date to radio style tachographs other than Actia
                    try
                    {
                        string localTimeOffset = _commsHelper.GetLocalTimeOffsetFromTachograph();
                        localTimeOffset = RemoveLeadingPlusSign(localTimeOffset);
                        string timeDateToSend = FormatTimeDateForSending(UtcTimeDate);
                        sendResult = _commsHelper.SendTimeDateToTachograph(currentTacho, timeDateToSend + " " + localTimeOffset);
                    }
                    catch
                    {
                        _commsHelper.StopCommsResources();
                        throw;
                    }

                    if (sendResult == false)
                    {
                        _commsHelper.StopCommsResources();
                        throw new SyleliaCommunicationException("Unable to send data to tachograph", EnumErrorCode.Other,
                            new SyleliaAppExtendedExceptionInfo()
                            {
                                TachoType = currentTacho.TachoId,
                                SupportingData = "Unable to get exact error due to code abstraction"
                            });
                    }
                }

                // Send to the tachograph if it is digital
                if (currentTacho.IsDigital && currentTacho.TachoId != EnumSupportedTachographModel.Actia)
                {
                    // Send data to tachograph - can throw
                    try
                    {
                        // Digital tachographs other than the excluded model get the date from
                        // GetNextCalibDate, two years from now.
                        sendResult = _commsHelper.SendNextCalibDateToTachograph(currentTacho, GetNextCalibDate);
                    }
                    catch
                    {
                        _commsHelper.StopCommsResources();
                        throw;
                    }

                    if (sendResult == false)
                    {
                        _commsHelper.StopCommsResources();
                        throw new SyleliaCommunicationException("Unable to send data to tachograph", EnumErrorCode.Other,
                            new SyleliaAppExtendedExceptionInfo()
                            {
                                TachoType = currentTacho.TachoId,
                                SupportingData = "Unable to get exact error due to code abstraction"
                            });
                    }
                }
            }
            else
            {
                // A failed session start or fingerprint write skips every write. Comms are stopped
                // and the error code is carried in the exception.
                _commsHelper.StopCommsResources();
                System.Diagnostics.Trace.WriteLine("---> [EXCEPTION]" + GetType().Name + ".SendResultsToTachograph() --> Throwing SyleliaCommunicationException err=" + ret);
                throw new SyleliaCommunicationException("Error starting kline programmins session", ret,
                    new SyleliaAppExtendedExceptionInfo() { TachoType = currentTacho.TachoId });
            }

            // Stop is also called on success. A false return means the default session could not
            // be restored and is reported as an error.
            if (_commsHelper.StopCommsResources() == false)
            {
                System.Diagnostics.Trace.WriteLine("---> [EXCEPTION]" + GetType().Name + ".SendResultsToTachograph() --> Throwing SyleliaCommunicationException err=" + ret);
                throw new SyleliaCommunicationException("Unable to stop comms or set default session", EnumErrorCode.Other,
                    new SyleliaAppExtendedExceptionInfo() { TachoType = currentTacho.TachoId });
            }
        }

        /// <summary>
        /// Fields are not zero padded, so 9:05 on day 3 of month 7 gives "9:5 3.7." followed by the
        /// year. The time comes before the date.
        /// </summary>
        protected String FormatTimeDateForSending(DateTime dt)
        {
            string formattedDateString = dt.Date.Day + "." + dt.Month + "." + dt.Year;
            string formattedTimeString = dt.Hour + ":" + dt.Minute;
            return formattedTimeString + " " + formattedDateString;
        }

        /// <summary>
        /// An empty string is returned unchanged, and "+01:00" becomes "01:00". A null string
        /// passes the check and makes the ASCII encoder throw. A first character outside ASCII is
        /// encoded as '?', so it is never taken for a plus.
        /// </summary>
        protected String RemoveLeadingPlusSign(String inputString)
        {
            if (inputString != "")
            {
                byte[] byteArray = System.Text.Encoding.ASCII.GetBytes(inputString);
                if (byteArray[0] == 0x2B) // ascii '+'
                {
                    inputString = inputString.Substring(1);
                }
            }
            return inputString;
        }

        /// <summary>
        /// Mean of LFactors rounded half away from zero; for example, 2500 and 2501 give 2500.5 and
        /// then 2501. An empty list makes the decimal division throw DivideByZeroException.
        /// </summary>
        public UInt16 CalculateAverageLFactor()
        {
            // Calculate the average
            Decimal total = 0;
            foreach (ushort lFactor in LFactors)
            {
                total += lFactor;
            }
            decimal retFactor = Math.Round(total / LFactors.Count, 0, MidpointRounding.AwayFromZero);
            // Stored so SendResultsToTachograph can send it to radio style tachographs.
            CalculatedLFactor = (ushort)retFactor;
            return CalculatedLFactor;
        }

        /// <summary>
        /// In normal mode this is the rounded mean of all samples. In low speed mode the first
        /// three samples and the rest are averaged separately and the two rounded means are added.
        /// For example, 4000, 4001, 4002 and 4100, 4102 give 4001 plus 4101, which is 8102.
        /// </summary>
        public UInt16 CalculateAverageWFactor()
        {
            // Calculate the average
            decimal total = 0;
            decimal totalLow = 0;
            decimal totalHigh = 0;
            List<ushort> lowRangeSample = new List<ushort>();
            List<ushort> highRangeSample = new List<ushort>();

            if (LowSpeedMode)
            {
                // The first three is in the low speed range (Web179 - Y's In The Air)
                // Need to set the W-Factor as the 2 average values
                if (WFactors.Count > 3)
                {
                    // With three or fewer samples both groups stay empty, and the divisions below
                    // throw DivideByZeroException.
                    lowRangeSample.AddRange(WFactors.Take(3).ToList());

                    // The last set of data is the 'high speed'
                    List<ushort> trimmedWFactors = WFactors.Skip(3).ToList();
                    // Takes every remaining sample; Take with the full count keeps the list as it
                    // is.
                    highRangeSample.AddRange(trimmedWFactors.Take(trimmedWFactors.Count).ToList());
                }

                foreach (ushort wFactor in lowRangeSample)
                {
                    totalLow += wFactor;
                }
                foreach (ushort wFactor in highRangeSample)
                {
                    totalHigh += wFactor;
                }
                decimal retFactorLow = Math.Round(totalLow / lowRangeSample.Count, 0, MidpointRounding.AwayFromZero);
                decimal retFactorHigh = Math.Round(totalHigh / highRangeSample.Count, 0, MidpointRounding.AwayFromZero);

                // The sum of two means is converted from decimal, and a sum above 65535 throws
                // OverflowException.
                CalculatedWFactor = (ushort)(retFactorLow + retFactorHigh);
            }
            else
            {
                foreach (ushort wFactor in WFactors)
                {
                    total += wFactor;
                }
                // With no samples the decimal division throws DivideByZeroException. For example,
                // 8000 and 8001 give 8000.5, which rounds to 8001.
                decimal retFactor = Math.Round(total / WFactors.Count, 0, MidpointRounding.AwayFromZero);
                CalculatedWFactor = (ushort)retFactor;
            }

            return CalculatedWFactor;
        }

        /// <summary>
        /// Recomputes the W average, which also updates CalculatedWFactor, then scales it by 1.01
        /// with midpoint rounding away from zero; 8000 gives 8080.
        /// </summary>
        public UInt16 CalculateWPlus1Percent()
        {
            double wF = Math.Round((CalculateAverageWFactor() * 1.01), 0, MidpointRounding.AwayFromZero);
            CalculatedWPlus1Percent = (ushort)wF;
            return CalculatedWPlus1Percent;
        }

        /// <summary>
        /// The multiplier is 1 when the helper asks for default factors. Otherwise a per-weight
        /// fraction is added for the rear axle or subtracted for the front. A weight outside the
        /// four cases leaves the fraction at 0, so the factor is exactly 1. For a truck, a rear
        /// reading of 2500 becomes about 2510 and a front reading about 2490.
        /// </summary>
        public UInt16 CorrectLFactorForSpecifiedAxle(bool rearAxle, ushort measuredLFactor)
        {
            double multiplier = 0;
            double correctedLFactor = 0;

            if (_commsHelper.IxladexUseDefaultSpecificFactor)
            {
                multiplier = 1;
                System.Diagnostics.Trace.WriteLine("Ixladex correction disabled - no differential correction applied");
            }
            else
            {
                switch (VehicleWeight)
                {
                    case EnumIxladexVehicleWeight.Car:
                        multiplier = 0.002;
                        break;
                    case EnumIxladexVehicleWeight.Truck:
                        multiplier = 0.004;
                        break;
                    case EnumIxladexVehicleWeight.Bus:
                        multiplier = 0.006;
                        break;
                    case EnumIxladexVehicleWeight.Lorry:
                        multiplier = 0.008;
                        break;
                }

                if (rearAxle)
                {
                    multiplier++;
                }
                else
                {
                    multiplier = 1 - multiplier;
                }
            }
            correctedLFactor = measuredLFactor * multiplier;

            // The cast truncates the double, so a product just below a whole number, such as
            // 2489.9999, gives 2489.
            return (ushort)correctedLFactor;
        }

        /// <summary>
        /// Resets the samples, calculated values, cached DIL settings and the rear axle and W plus
        /// 1% flags, so the next GetDilSwitchSettings recomputes. Configuration and the speed
        /// buffer are left as they are.
        /// </summary>
        public void ClearCalculatedValues()
        {
            WFactors.Clear();
            LFactors.Clear();
            CalculatedWFactor = 0;
            CalculatedWPlus1Percent = 0;
            CalculatedKFactor = 0;
            CalculatedLFactor = 0;
            switchSettings = null;
            RearAxleMeasured = false;
            WPlus1Percent = false;
            
        }

        /// <summary>
        /// A false return from the helper becomes an exception; the same pattern is used for the
        /// eject message below.
        /// </summary>
        public void RequestChangeOfMeasuredAxle(EnumAxleSetting axle)
        {
            if (_commsHelper.RequestChangeOfMeasuredAxle(axle) == false)
            {
                throw new SyleliaException("Unable to change measured axle", EnumErrorCode.DllFail,
                    new SyleliaAppExtendedExceptionInfo());
            }
        }

        public void SendEjectVehicleMessage(Boolean eject)
        {
            if (_commsHelper.SendEjectVehicleMessage(eject) == false)
            {
                throw new SyleliaException("Unable to eject vehicle from rollers", EnumErrorCode.DllFail,
                    new SyleliaAppExtendedExceptionInfo());
            }
        }

        /// <summary>
        /// These transition methods pass straight through to the comms helper.
        /// </summary>
        public void CreateTestManualTransition()
        {
            _commsHelper.CreateTestManualTransition();
        }

        public void CreateTestAutoTransition() 
        {
            _commsHelper.CreateTestAutoTransition();
        }

        public void CreateIntermediateMeasurementTransition()
        {
            _commsHelper.CreateIntermediateMeasurementTransition();
        }

        public void CreateSpeedTooLowTransition()
        {
            _commsHelper.CreateSpeedTooLowTransition();
        }

        /// <summary>
        /// Looks up two specific factors and stores them in the comms helper: a single axle value
        /// by tyre size and a dual axle value from the fixed row. A missing value throws. With the
        /// default flag set, each found value is replaced by 10000, but the lookup must still
        /// succeed.
        /// </summary>
        public void SetIxladexSpecificFactor(bool lowSpeed)
        {
            byte tyreSizeIndex = (byte)tyreSize;
            // The key is the weight's enum name with "Vehicle" removed, plus "Slow" in low speed
            // mode, so renaming enum members changes which database row is found.
            string vehicleWeightString = vehicleWeight.ToString().Replace("Vehicle", "");
            if (lowSpeed)
            {
                vehicleWeightString += "Slow";
            }

            ushort? result = _programmerDataProvider.GetIxladexSpecificFactor(vehicleWeightString, tyreSizeIndex);
            if (result != null)
            {
                if (_commsHelper.IxladexUseDefaultSpecificFactor)
                {
                    _commsHelper.IxladexSingleAxleSpecificFactor = 10000; // = rr speed = speedo speed
                    System.Diagnostics.Trace.WriteLine("Ixladex correction disabled - setting SpecificFactor = 10000");
                }
                else
                {
                    _commsHelper.IxladexSingleAxleSpecificFactor = (UInt16)result;
                    System.Diagnostics.Trace.WriteLine("IXLADEX SINGLE AXLE SPECIFIC FACTOR SET TO: " + (UInt16)result);
                }
            }
            else
            {
                throw new SyleliaException("Error getting specific factor from database", EnumErrorCode.DataRetrievalFailed);
            }

            // Same key with the dual axle row. If this lookup fails, the single axle value has
            // already been stored.
            result = _programmerDataProvider.GetIxladexSpecificFactor(vehicleWeightString, DUAL_AXLE_ROW_INDEX);
            if (result != null)
            {
                if (_commsHelper.IxladexUseDefaultSpecificFactor)
                {
                    _commsHelper.IxladexDualAxleSpecificFactor = 10000; // = rr speed = speedo speed
                    System.Diagnostics.Trace.WriteLine("Ixladex correction disabled - setting SpecificFactor = 10000");
                }
                else
                {
                    _commsHelper.IxladexDualAxleSpecificFactor = (UInt16)result;
                    System.Diagnostics.Trace.WriteLine("IXLADEX DUAL AXLE SPECIFIC FACTOR SET TO: " + (UInt16)result);
                }
            }
            else
            {
                throw new SyleliaException("Error getting specific factor from database", EnumErrorCode.DataRetrievalFailed);
            }
        }

        /// <summary>
        /// Must follow SetIxladexSpecificFactor, which fills both values this chooses between.
        /// </summary>
        public void SetIxladexSpecificFactorFromSelectedAxle(Boolean dualAxle)
        {
            if (dualAxle)
            {
                _commsHelper.IxladexSpecificFactor = _commsHelper.IxladexDualAxleSpecificFactor;
            }
            else
            {
                _commsHelper.IxladexSpecificFactor = _commsHelper.IxladexSingleAxleSpecificFactor;
            }
            System.Diagnostics.Trace.WriteLine("IXLADEX SPECIFIC FACTOR SET TO: " + _commsHelper.IxladexSpecificFactor);
        }

        public void StartRollingRoadCalculations()
        {
            _commsHelper.StartRollingRoadCalculations();
        }

        public void EndRollingRoadCalculations()
        {
            _commsHelper.EndRollingRoadCalculations();
        }

        /// <summary>
        /// Order matters: normal speed factors, front axle, K-line reset, then comms and the test.
        /// A failure in either of the first two throws before the reset is tried.
        /// </summary>
        public virtual void StartVerificationTest()
        {
            SetIxladexSpecificFactor(false);
            RequestChangeOfMeasuredAxle(EnumAxleSetting.Front);

            // Comms start only after a successful reset; otherwise a write failure exception is
            // thrown.
            if (_commsHelper.ForceKlineReset() == true)
            {
                InitiateComms();
                _commsHelper.StartVerificationTest();
            }
            else
            {
                throw new SyleliaCommunicationException("Failed to reset kline prior to initiate comms", EnumErrorCode.FailedToWriteToTacho,
                    new SyleliaAppExtendedExceptionInfo() { TachoType = _settingsProvider.CurrentTacographTachoId });
            }
        }

        public void EndVerificationCalculations()
        {
            _commsHelper.EndVerificationCalculations();
        }

        /// <summary>
        /// Accepts the L factor if it lies in the range of the selected tyre size, and All accepts
        /// any value. Below900mm and Below1000mm both accept values below 2300. Unknown and any
        /// unlisted value give false. For example, 2550 passes Between1000And1100mm but fails
        /// Between900And1000mm.
        /// </summary>
        public Boolean CheckTyreSizeWithinSelectedLimits(ushort measuredLFactor)
        {
            Boolean ret = false;
            switch (tyreSize)
            {
                case EnumIxladexSelectedTyreSize.All:
                    ret = true;
                    break;
                case EnumIxladexSelectedTyreSize.Below900mm:
                    if (measuredLFactor < 2300)
                    {
                        ret = true;
                    }
                    break;
                case EnumIxladexSelectedTyreSize.Below1000mm:
                    if (measuredLFactor < 2300)
                    {
                        ret = true;
                    }
                    break;
                case EnumIxladexSelectedTyreSize.Between900And1000mm:
                    if ((measuredLFactor > 2299) && (measuredLFactor < 2550))
                    {
                        ret = true;
                    }
                    break;
                case EnumIxladexSelectedTyreSize.Between1000And1100mm:
                    if ((measuredLFactor > 2549) && (measuredLFactor < 2850))
                    {
                        ret = true;
                    }
                    break;
                case EnumIxladexSelectedTyreSize.Between1100And1200mm:
                    if ((measuredLFactor > 2849) && (measuredLFactor < 3150))
                    {
                        ret = true;
                    }
                    break;
                case EnumIxladexSelectedTyreSize.Above1200mm:
                    if (measuredLFactor >= 3150)
                    {
                        ret = true;
                    }
                    break;
            }
            return ret;
        }

        public Boolean FastCheckForRollersTurning(Boolean testInProgress)
        {
            return _commsHelper.FastCheckForRollersTurning(testInProgress);
        }

        /// <summary>
        /// Starts a new recording and drops any earlier buffered speeds.
        /// </summary>
        public void SetSpeedDownloadStartTime(DateTime startTime)
        {
            _speedDownloadStartTime = startTime;
            _speedDownloadSpeeds.Clear();
        }

        public void AddSpeedDownloadDataPoint(byte recordedSpeed)
        {
            _speedDownloadSpeeds.Add(recordedSpeed);
        }

        /// <summary>
        /// Packs the buffered speeds into blocks of 60 one-second slots, where the slot index is
        /// the second within the minute. For example, a start at second 50 with 15 speeds pads
        /// slots 0 to 49 with zeros, fills slots 50 to 59 and closes the first block, then puts the
        /// last 5 in slots 0 to 4 of a second block. The buffer is empty afterwards.
        /// </summary>
        public void CreateSpeedDownloadFromRecordedData()
        {

            VuDetailedSpeedDataDefinition speedData = new VuDetailedSpeedDataDefinition();
            SpeedDefinition[] speeds = new SpeedDefinition[60];

            /*
            For some reason the Date Time library doesn't seem to be able to handle DateTimes before 01/01/1600 and return the number of seconds since then
            so we get 00:00:00 01/01/1970 and work out the difference 
             */
            DateTime unixTimeZero = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
            // Seconds since the Unix epoch. The subtraction ignores DateTimeKind, so the start
            // time is treated as UTC.
            TimeSpan spanSinceUnixZeroBegin = _speedDownloadStartTime - unixTimeZero;
            // The first block's begin time is the start time itself, including its seconds.
            TimeRealDefinition timeDefinition = new TimeRealDefinition((uint)spanSinceUnixZeroBegin.TotalSeconds);
            int i = 0;
            //Add nulls until we get to the current second
            for (; i < _speedDownloadStartTime.Second; i++)
            {
                speeds[i] = new SpeedDefinition(0);
            }
            //Add in any data we have recorded
            while (_speedDownloadSpeeds.Count > 0)
            {
                // Taking from the front keeps recording order. The span advances one second per
                // speed so the next block gets the right begin time.
                speeds[i] = new SpeedDefinition(_speedDownloadSpeeds[0]);
                _speedDownloadSpeeds.RemoveAt(0);
                spanSinceUnixZeroBegin = spanSinceUnixZeroBegin.Add(new TimeSpan(0, 0, 1));
                //If we get 60 readings then it is time to add a new block
                if (i == 59)
                {
                    // A block is full at slot 59. Its slots are then cleared to null, and the next
                    // block begins at the time reached after these readings.
                    speedData.NoOfSpeedBlocks += 1;
                    speedData.VuDetailedSpeedBlocks.Add(new VuDetailedSpeedBlockDefinition(timeDefinition, speeds));
                    Array.Clear(speeds, 0, 60);
                    timeDefinition = new TimeRealDefinition((uint)spanSinceUnixZeroBegin.TotalSeconds);
                    i = 0;
                }
                else
                {
                    i++;
                }

            }
            //Add the last partially full block to speed data
            if (i != 0)
            {
                // i is non-zero whenever a block holds anything, even only padding zeros. With no
                // speeds and a start second above 0, one block of zeros is still written; with
                // start second 0 and no speeds, no block is added.
                speedData.NoOfSpeedBlocks += 1;
                speedData.VuDetailedSpeedBlocks.Add(new VuDetailedSpeedBlockDefinition(timeDefinition, speeds));
            }

            CreateSpeedDownloadFile(speedData);
        }

        /// <summary>
        /// Writes the block count, then each block's begin time followed by the value of every
        /// non-null slot, so cleared slots at the end of the last block take no space.
        /// </summary>
        private void CreateSpeedDownloadFile(VuDetailedSpeedDataDefinition speedData)
        {
            Byte[] val;
            string countryCode = _settingsProvider.CurrentCountry.Description;
            string date = _speedDownloadStartTime.Day + "_" + _speedDownloadStartTime.Month + "_" + _speedDownloadStartTime.Year;
            string time = _speedDownloadStartTime.Hour + "_" + _speedDownloadStartTime.Minute;
            // The file name is built from the country description and the start time to the
            // minute. FileMode.Create overwrites an earlier download started in the same minute
            // for the same country. The folder is created when missing, as TachoSelectModel does,
            // so the file can be opened on a fresh machine.
            System.IO.Directory.CreateDirectory(MY_DOC_PATH);
            using (System.IO.BinaryWriter writer = new System.IO.BinaryWriter(System.IO.File.Open(MY_DOC_PATH + @"\" + countryCode + "_" + date + "_" + time + ".PRRD", System.IO.FileMode.Create)))
            {
                // Multi-byte values are reversed on little-endian hosts so the file stores them
                // big-endian. Single speed values are written as they are.
                val = BitConverter.GetBytes(speedData.NoOfSpeedBlocks);
                if (BitConverter.IsLittleEndian)
                {
                    Array.Reverse(val);
                }
                writer.Write(val);
                foreach (VuDetailedSpeedBlockDefinition block in speedData.VuDetailedSpeedBlocks.ToList())
                {
                    val = BitConverter.GetBytes(block.SpeedBlockBeginDate.Value);
                    if (BitConverter.IsLittleEndian)
                    {
                        Array.Reverse(val);
                    }
                    writer.Write(val);
                    foreach (SpeedDefinition meas in block.SpeedsPerSecond.ToList())
                    {
                        if (meas != null)
                        {
                            writer.Write(meas.Value);
                        }
                    }
                }
            }
        }

        #region DISPOSABLE OBJECT

        // PRocess all managed objects
        protected override void DisposeOfManagedObjects()
        {
            try
            {
                // Configuration is saved before the helper is disposed. If any of the three steps
                // throws, the inner exception is logged and the exception is rethrown, so base
                // disposal runs only when all three succeed.
                SaveIxladexConfigurationParameters();
                _commsHelper.ReturnTesterPresentToPCSoftware(false);
                _commsHelper.Dispose();
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine("DisposeOfManagedObjects() - " + ex.InnerException);
                throw;
            }

            base.DisposeOfManagedObjects();
        }

        // PRocess all unanaged objects
        protected override void DisposeOfUnmanagedObjects()
        {
            base.DisposeOfUnmanagedObjects();
        }

        #endregion
    }
}
