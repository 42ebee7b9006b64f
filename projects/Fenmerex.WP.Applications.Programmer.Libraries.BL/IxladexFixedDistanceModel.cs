using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Info;
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models;
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models.Enum;
using Fenmerex.WP.Applications.Programmer.Libraries.BL.Models.Messages;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataModels;
using Fenmerex.MkIII.Applications.Programmer.DA.Interfaces.DataProviders;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataProviders;
using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
using Fenmerex.WP.Common.Services.Contracts.KLine;
using Fenmerex.WP.Common.Services.Contracts.KLine.Messaging;
using Fenmerex.WP.Common.Services.Libraries.KLine;
using Fenmerex.WP.Common.Services.Libraries.KLine.Messaging;
using Fenmerex.WP.Common.Services.Libraries.ResourceDisposal;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Common.XCut.SyleliaExceptions;
using Fenmerex.WP.Common.XCut.ThreadManager;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

namespace Fenmerex.WP.Applications.Programmer.Libraries.BL.Models
{
    /// <summary>
    /// Fixed distance model
    /// </summary>
    public partial class IxladexFixedDistanceModel : DisposableObject, IIxladexFixedDistanceModel
    {
        #region properties

        protected ISettingsDataProvider _settingsProvider;
        protected IIxladexFixedDistanceModelCommsHelper _commsHelper;
        protected IDILHandlerModel _dilHelper;
        protected IProgrammerDataProvider _programmerDataProvider;
        /// <summary>
        /// Cached by GetDilSwitchSettings on the first call; SendResultsToTachograph sets it to
        /// empty for units without DIL switches.
        /// </summary>
        private bool[] switchSettings;

        /// <summary>
        /// Gets/Sets W Factor to List
        /// </summary>
        public List<ushort> WFactors { get; set; }

        /// <summary>
        /// Gets/Sets L Factor to List
        /// </summary>
        public List<ushort> LFactors { get; set; }

        /// <summary>
        /// Gets/Sets HaveMeasuredFrontLFactors
        /// </summary>
        public bool HaveMeasuredFrontLFactors { get; set; }

        /// <summary>
        /// Gets/Sets HaveMeasuredRearLFactors
        /// </summary>
        public bool HaveMeasuredRearLFactors { get; set; }

        /// <summary>
        /// Gets the Current Run
        /// </summary>
        public byte CurrentRun { get; private set; }

        /// <summary>
        /// Gets/Sets whether the WFactor should be 1% bigger
        /// </summary>
        public bool WPlus1Percent { get; set; }

        /// <summary>
        /// Gets the recently calculated W Factor
        /// </summary>
        public ushort CalculatedWFactor { get; private set; }

        /// <summary>
        /// Gets the recently calculated W Factor plus 1%
        /// </summary>
        public ushort CalculatedWPlus1Percent { get; private set; }

        /// <summary>
        /// Gets the recently calculated K Factor
        /// </summary>
        public ushort CalculatedKFactor { get; protected set; }

        /// <summary>
        /// Gets the recently calculated L Factor
        /// </summary>
        public ushort CalculatedLFactor { get; private set; }

        /// <summary>
        /// Sets UTC date/time
        /// </summary>
        public DateTime UtcTimeDate { get; set; }

        /// <summary>
        /// Gets the status of a Tachograph Test
        /// </summary>
        public EnumIxladexFixedDistanceStatus TestStatus { get; private set; }

        /// <summary>
        /// Gets whether the current tachograph has DIL switches
        /// </summary>
        public bool CurrentTachographHasDilSwitches
        {
            get { return _settingsProvider.CurrentTachographHasDilSwitches; }
        }

        public bool CurrentTachographIsM1N1
        {
            get { return _settingsProvider.CurrentTacographTachoId == EnumSupportedTachographModel.M1N1; }
        }

        public bool CurrentTachographIsActia
        {
            get { return _settingsProvider.CurrentTacographTachoId == EnumSupportedTachographModel.Actia; }
        }

        public bool CurrentTachographIs1314
        {
            get { return _settingsProvider.CurrentTacographTachoId == EnumSupportedTachographModel.S1314; }
        }

        public string GetNextCalibDate
        {
            get
            {
                // For calibration programmers
                DateTime calibrationTimeDate = DateTime.UtcNow;
                // The next calibration date is always two years on from the current UTC date, not
                // from UtcTimeDate.
                calibrationTimeDate = calibrationTimeDate.AddYears(2);
                // Invariant culture keeps the date in day/month/year with '/' separators whatever
                // the workstation locale, e.g. 07/03/2027.
                return calibrationTimeDate.ToString("dd/MM/yyyy", System.Globalization.CultureInfo.InvariantCulture);

            }
        }

        public UInt16 ManualTrackLength
        {
            get
            {
                return _commsHelper.ManualTrackLength;
            }
        }

        public UInt16 AutomaticTrackLength
        {
            get
            {
                return _commsHelper.AutomaticTrackLength;
            }
        }

        protected bool CurrentTachographCanBeUpdatedWithKFactor
        {
            get
            {
                // K is written to every model except the ones listed here and M1N1.
                return (
                    _settingsProvider.CurrentTacographTachoId != EnumSupportedTachographModel.IxladexStar &&
                    _settingsProvider.CurrentTacographTachoId != EnumSupportedTachographModel.IxladexPlanetTamagawa &&
                    _settingsProvider.CurrentTacographTachoId != EnumSupportedTachographModel.Ixladex2450Tamagawa &&
                    _settingsProvider.CurrentTacographTachoId != EnumSupportedTachographModel.QuarirexPcCon &&
                    _settingsProvider.CurrentTacographTachoId != EnumSupportedTachographModel.QuarirexPcForIntellipro &&
                    !CurrentTachographIsM1N1);
            }
        }

        protected bool CurrentTachographCanBeUpdatedWithLFactor
        {
            get
            {
                return (_settingsProvider.CurrentTachographIsRadioStyle);
            }
        }

        protected bool CurrentTachographCanBeUpdatedWithWFactor
        {
            get
            {
                return (
                    _settingsProvider.CurrentTachographIsRadioStyle || CurrentTachographIsM1N1);
            }
        }

        // Using byte internal int representation
        ThreadStates testState = new ThreadStates(new List<int> { (byte)EnumIxladexFixedDistanceManualState.Ready, (byte)EnumIxladexFixedDistanceManualState.Running, (byte)EnumIxladexFixedDistanceManualState.Processing, (byte)EnumIxladexFixedDistanceManualState.Finished });

        #endregion

        #region methods

        /// <summary>
        /// Default constructor that sets up only the theading for the testing environment
        /// </summary>
        /// <param name="settingsProvider">Settings data provider</param>
        /// <param name="commsHelper">Rolling road communication helper</param>
        /// <param name="dilHelper">DIL helper</param>
        /// <param name="programmerDataProvider">Programmer Data Provider</param>
        public IxladexFixedDistanceModel(ISettingsDataProvider settingsProvider, IIxladexFixedDistanceModelCommsHelper commsHelper, IDILHandlerModel dilHelper, IProgrammerDataProvider programmerDataProvider)
        {
            // Exception handling, paramerters cannot be null
            if (settingsProvider == null)
                throw new SyleliaException("SettingsDataProvider is null", new ArgumentNullException(), EnumErrorCode.NullReference, new SyleliaAppExtendedExceptionInfo());

            if (commsHelper == null)
                throw new SyleliaException("IRollingRoadIxladexModelCommsHelper is null", new ArgumentNullException(), EnumErrorCode.NullReference, new SyleliaAppExtendedExceptionInfo());

            if (dilHelper == null)
                throw new SyleliaException("IDILHandlerModel is null", new ArgumentNullException(), EnumErrorCode.NullReference, new SyleliaAppExtendedExceptionInfo());

            if (programmerDataProvider == null)
                throw new SyleliaException("IProgrammerDataProvider is null", new ArgumentNullException(), EnumErrorCode.NullReference, new SyleliaAppExtendedExceptionInfo());

            // Copy reference for Path Settings
            _settingsProvider = settingsProvider;
            _commsHelper = commsHelper;
            _dilHelper = dilHelper;
            _programmerDataProvider = programmerDataProvider;
            
            WFactors = new List<ushort>();
            LFactors = new List<ushort>();

            // Make sure state of timing object reset
            testState.ResetState();
        }

        /// <summary>
        /// Test start, please call this before doing a complete test for a manual fixed distance test
        /// </summary>
        public void StartFixedDistanceManualTest()
        {
            _commsHelper.StartFixedDistanceManualTest(testState);
        }

        /// <summary>
        /// Test end, please call this before doing a complete test for a manual fixed distance test
        /// </summary>
        public void EndFixedDistanceManualTest()
        {
            _commsHelper.EndFixedDistanceManualTest();
        }

        /// <summary>
        /// Test start, please call this before doing a complete test for an automatic fixed distance test
        /// </summary>
        public void StartFixedDistanceAutomaticTest()
        {
            _commsHelper.StartFixedDistanceAutomaticTest(testState);
        }

        /// <summary>
        /// Test end, please call this before doing a complete test for a manual fixed distance test
        /// </summary>
        public void EndFixedDistanceAutomaticTest()
        {
            _commsHelper.EndFixedDistanceAutomaticTest();
        }

        /// <summary>
        /// Test start, please call this before doing a complete test for an L Factor measurement fixed distance test
        /// </summary>
        public void StartFixedDistanceLMeasurementTest()
        {
            _commsHelper.StartFixedDistanceLMeasurementTest(testState);
        }

        /// <summary>
        /// Test end, please call this before doing a complete test for an L Factor measurement test
        /// </summary>
        public void EndFixedDistanceLMeasurementTest()
        {
            _commsHelper.EndFixedDistanceLMeasurementTest();
        }

        /// <summary>
        /// Resets the test state
        /// </summary>
        public void ResetTestState()
        {
            testState.ResetState();
        }

        /// <summary>
        /// Updates the test status
        /// </summary>
        public void StartStopTest()
        {
            // Only Ready and Running are accepted; any other state raises, so a finished test must
            // be reset with ResetTestState before it can start again.
            switch (testState.CurrentState)
            {
                case (int)EnumIxladexFixedDistanceManualState.Ready:
                    testState.MoveToNextStep();
                    TestStatus = EnumIxladexFixedDistanceStatus.Start;
                    EA.Publish(new IxladexFixedDistanceStatusMessage(TestStatus));

                    break;

                case (int)EnumIxladexFixedDistanceManualState.Running:
                    testState.MoveToNextStep();
                    TestStatus = EnumIxladexFixedDistanceStatus.Stop;
                    EA.Publish(new IxladexFixedDistanceStatusMessage(TestStatus));
                    break;

                default:
                    throw new SyleliaException("EnumIxladexFixedDistanceManualState is in an unexpected state", EnumErrorCode.Generic, new SyleliaAppExtendedExceptionInfo { SupportingData = testState.CurrentState.ToString() });
            }
        }

        /// <summary>
        /// DIL calculation and returns selected switches based on a given W factor
        /// </summary>
        /// <returns>DIL settings based on average of W Factors entered by the user</returns>
        public bool[] GetDilSwitchSettings()
        {
            // Worked out only once per model instance; later changes to WFactors do not change the
            // cached switches or CalculatedKFactor.
            if (switchSettings == null)
            {
                if (_settingsProvider.CurrentTachographHasDilSwitches)
                {
                    // To get accurate result, please populate w factor with averaged number
                    IDILInformation wFactorsInformation = _dilHelper.DILcalculate(_settingsProvider, CalculateAverageWFactor(), false);
                    CalculatedKFactor = (ushort)wFactorsInformation.KFactor;
                    switchSettings = wFactorsInformation.SwitchSetting;
                }
                else
                {
                    // An empty array, not null, so callers can read it and the cache stays filled.
                    switchSettings = new bool[0];
                }
            }

            return switchSettings;
        }

        /// <summary>
        /// Interface message, starts comms to interface board
        /// </summary>
        public virtual void InitiateComms()
        {
            // On failure the helper is told to stop before the exception, so a part-opened line is
            // not left open.
            if (!((IModelCommsHelperBase)_commsHelper).InitiateComms(false))
            {
                ((IModelCommsHelperBase)_commsHelper).StopCommsResources();
                throw new SyleliaCommunicationException("Unable to start comms or set session", EnumErrorCode.Generic, new SyleliaAppExtendedExceptionInfo { SupportingData = "Unable to get exact error due to code abstraction" });
            }

            _commsHelper.SwitchTesterPresentToInterfaceBoard();
        }

        /// <summary>
        /// IF Board comms end message
        /// </summary>
        public void StopCommsResources()
        {
            // Stop comms resources
            if (!((IModelCommsHelperBase)_commsHelper).StopCommsResources())
            {
                throw new SyleliaCommunicationException("Unable to stop comms resources", EnumErrorCode.Generic, new SyleliaAppExtendedExceptionInfo { SupportingData = "Unable to get exact error due to code abstraction" });
            }
        }

        /// <summary>
        /// Sends the calculated results to the tachograph
        /// </summary>
        public virtual void SendResultsToTachograph()
        {
            ITachoType tachoType = _settingsProvider.CurrentTacograph;

            EnumErrorCode code = EnumErrorCode.NoError;

            bool bSuccess = false;
            ushort calculatedKFactor = 0;
            ushort calculatedWFactor = 0;

            // Picks which of the two stored W values is written; both must have been calculated
            // beforehand, otherwise the value stays 0 and no W or K is written.
            switch (WPlus1Percent)
            {
                case true:
                    calculatedWFactor = CalculatedWPlus1Percent;
                    break;
                default:
                    calculatedWFactor = CalculatedWFactor;
                    break;
            }

            // Only update if a factor was calculated, otherwise keep default
            if (calculatedWFactor != 0)
            {
                // For tachographs without DIL switches
                if (!_settingsProvider.CurrentTachographHasDilSwitches)
                {
                    // Without DIL switches, K is the same value as W. With DIL switches
                    // K comes from GetDilSwitchSettings.
                    calculatedKFactor = calculatedWFactor;
                    switchSettings = new bool[0];
                }
                else
                {
                    GetDilSwitchSettings();
                    calculatedKFactor = CalculatedKFactor;
                }

                CalculatedKFactor = calculatedKFactor;
            }

            // M1N1 units are written without the programming session and fingerprint steps.
            if (tachoType.KLine && tachoType.TachoId != EnumSupportedTachographModel.M1N1)
            {
                // Change Idle msg to relevant msg
                _commsHelper.ReturnTesterPresentToPCSoftware(true);
                // The tester-present message goes back to the PC software first, so the
                // programming session is not cut across by idle messages to the interface board.
                code = ((IModelCommsHelperBase)_commsHelper).StartKlineProgrammingSession();

                // Perform writes if start session was successful
                if (code == EnumErrorCode.NoError)
                {
                    code = ((IModelCommsHelperBase)_commsHelper).WriteKlineFingerprint(tachoType);
                }
            }

            // Every write below is made only when the session and fingerprint steps worked; every
            // failure path stops comms before it throws, so the line is always closed.
            if (code == EnumErrorCode.NoError)
            {
                // No retries
                if (calculatedWFactor != 0)
                {
                    Trace.WriteLine(this.GetType().Name + " > SendResultsToTachograph > writing W and K Factors...");
                    if (CurrentTachographCanBeUpdatedWithWFactor)
                    {
                        // Update the tachograph with new W
                        try
                        {
                            bSuccess = ((IModelCommsHelperBase)_commsHelper).SendWFactorToTachograph(tachoType, calculatedWFactor);
                        }
                        catch (Exception exception)
                        {
                            ((IModelCommsHelperBase)_commsHelper).StopCommsResources();
                            // `throw exception` resets the stack trace to this line, unlike the
                            // bare `throw` used further down.
                            throw exception;
                        }

                        if (!bSuccess)
                        {
                            ((IModelCommsHelperBase)_commsHelper).StopCommsResources();
                            throw new SyleliaCommunicationException("Unable to send data to tachograph", EnumErrorCode.Generic, new SyleliaAppExtendedExceptionInfo { TachoType = tachoType.TachoId, SupportingData = "Unable to get exact error due to code abstraction" });
                        }
                    }

                    if (CurrentTachographCanBeUpdatedWithKFactor)
                    {
                        // Update the tachograph with new K
                        try
                        {
                            bSuccess = ((IModelCommsHelperBase)_commsHelper).SendKFactorToTachograph(tachoType, calculatedKFactor);
                        }
                        catch (Exception exception)
                        {
                            ((IModelCommsHelperBase)_commsHelper).StopCommsResources();
                            throw exception;
                        }

                        if (!bSuccess)
                        {
                            ((IModelCommsHelperBase)_commsHelper).StopCommsResources();
                            throw new SyleliaCommunicationException("Unable to send data to tachograph", EnumErrorCode.Generic, new SyleliaAppExtendedExceptionInfo { TachoType = tachoType.TachoId, SupportingData = "Unable to get exact error due to code abstraction" });
                        }
                    }

                   
                }
                else
                {
                    // Zero factor message
                    Trace.WriteLine(this.GetType().Name + " > SendResultsToTachograph > INFO: ZERO wFactor : W and K Factors not written.");
                }

                

                // LFactors[0] is read only when at least one L factor was entered.
                if (CurrentTachographCanBeUpdatedWithLFactor && LFactors.Count > 0 && LFactors[0] != 0)
                {
                    // Update the tachograph with new L
                    Trace.WriteLine(this.GetType().Name + " > SendResultsToTachograph > Writing L Factor...");
                    try
                    {
                        bSuccess = ((IModelCommsHelperBase)_commsHelper).SendLFactorToTachograph(tachoType, CalculatedLFactor);
                    }
                    catch (Exception exception)
                    {
                        ((IModelCommsHelperBase)_commsHelper).StopCommsResources();
                        throw exception;
                    }

                    if (!bSuccess)
                    {
                        ((IModelCommsHelperBase)_commsHelper).StopCommsResources();
                        throw new SyleliaCommunicationException("Unable to send data to tachograph", EnumErrorCode.Generic, new SyleliaAppExtendedExceptionInfo { TachoType = tachoType.TachoId, SupportingData = "Unable to get exact error due to code abstraction" });
                    }
                }

                // Time is written before the next calibration date; Actia units get neither the
                // time nor the date.
                if (tachoType.IsRadioStyle && tachoType.TachoId != EnumSupportedTachographModel.Actia)
                {
                    try
                    {
                        // Send time before calibration date
                        var timeDateString = this._commsHelper.GetLocalTimeOffsetFromTachograph();
                        // Remove leading + sign in timeDateString if present
                        timeDateString = this.RemoveLeadingPlusSign(timeDateString);

                        String FormattedTimeDate = FormatTimeDateForSending(UtcTimeDate);

                        // Sent as "H:m d.M.yyyy offset", with the offset from the unit and any
                        // leading '+' removed.
                        bSuccess = ((IModelCommsHelperBase)_commsHelper).SendTimeDateToTachograph(tachoType, FormattedTimeDate + " " + timeDateString);
                    }
                    catch
                    {
                        ((IModelCommsHelperBase)_commsHelper).StopCommsResources();
                        throw;
                    }

                    if (!bSuccess)
                    {
                        ((IModelCommsHelperBase)_commsHelper).StopCommsResources();
                        throw new SyleliaCommunicationException("Unable to send data to tachograph", EnumErrorCode.Generic, new SyleliaAppExtendedExceptionInfo { TachoType = tachoType.TachoId, SupportingData = "Unable to get exact error due to code abstraction" });
                    }
                }

                if (tachoType.IsDigital && tachoType.TachoId != EnumSupportedTachographModel.Actia)
                {
                    // Update the tachograph with new next calibration date
                    try
                    {
                        bSuccess = ((IModelCommsHelperBase)_commsHelper).SendNextCalibDateToTachograph(tachoType, GetNextCalibDate);
                    }
                    catch
                    {
                        ((IModelCommsHelperBase)_commsHelper).StopCommsResources();
                        throw;
                    }

                    if (!bSuccess)
                    {
                        ((IModelCommsHelperBase)_commsHelper).StopCommsResources();
                        throw new SyleliaCommunicationException("Unable to send data to tachograph", EnumErrorCode.Generic, new SyleliaAppExtendedExceptionInfo { TachoType = tachoType.TachoId, SupportingData = "Unable to get exact error due to code abstraction" });
                    }
                }
            }
            else
            {
                ((IModelCommsHelperBase)_commsHelper).StopCommsResources();
                Trace.WriteLine("---> [EXCEPTION]" + this.GetType().Name + ".SendResultsToTachograph() --> Throwing SyleliaCommunicationException err=" + code );
                throw new SyleliaCommunicationException("Error starting kline programmins session", code, new SyleliaAppExtendedExceptionInfo { TachoType = tachoType.TachoId });
            }

            //End of tachograph programming session
            if (!((IModelCommsHelperBase)_commsHelper).StopCommsResources())
            {
                Trace.WriteLine("---> [EXCEPTION]" + this.GetType().Name + ".SendResultsToTachograph() --> Throwing SyleliaCommunicationException err=" + code);
                throw new SyleliaCommunicationException("Unable to stop comms or set default session", EnumErrorCode.Generic, new SyleliaAppExtendedExceptionInfo { TachoType = tachoType.TachoId });
            }
        }

        /// <summary>
        /// Calculate average L Factor
        /// </summary>
        /// <returns>Calculated L Factor</returns>
        public ushort CalculateAverageLFactor()
        {
            //Sum
            decimal sum = 0;
            // The divisor is the number of wheel readings averaged: 2 for the front pair alone, 4
            // once the rear pair is added.
            byte frontWheelHousingTimesOneOrTwo = 2;

            if (HaveMeasuredFrontLFactors)
            {
                // Needs at least two entries, and four when rear readings are used. If only the
                // rear readings are measured, the rear pair alone is averaged, e.g. 800+802 gives
                // 801.
                sum = LFactors[0] + LFactors[1];
            }

            if (HaveMeasuredRearLFactors)
            {
                frontWheelHousingTimesOneOrTwo = (byte)(HaveMeasuredFrontLFactors ? 4 : 2);
                sum += LFactors[2] + LFactors[3];
            }

            // Halves round up, not to even, e.g. (801+802)/2 = 801.5 gives 802.
            decimal product = Math.Round(sum / frontWheelHousingTimesOneOrTwo, 0, MidpointRounding.AwayFromZero);

            CalculatedLFactor = (ushort)product;
            return CalculatedLFactor;
        }

        /// <summary>
        /// Calculate average W Factor
        /// </summary>
        /// <returns>Calculated W Factor</returns>
        public ushort CalculateAverageWFactor()
        {
            //Sum
            decimal sum = 0;
            decimal product = 0;
            foreach (ushort i in WFactors)
            {
                sum += i;
            }

            // An empty or all-zero list gives 0 and never divides by a zero count.
            if (sum > 0)
            {
                // Average rounded half away from zero, e.g. {8000, 8001} gives 8001. The average
                // of ushort values always fits back into a ushort.
                product = Math.Round(sum / WFactors.Count, 0, MidpointRounding.AwayFromZero);
                CalculatedWFactor = (ushort)product;
            }
            else
            {
                CalculatedWFactor = 0;
            }

            return CalculatedWFactor;
        }

        /// <summary>
        /// Calculate average W Factor plus 1%
        /// </summary>
        /// <returns>Calculated W Factor plus 1%</returns>
        public ushort CalculateWPlus1Percent()
        {
            double product = 0;
            // Recalculates the average W first, then adds 1% and rounds, e.g. 8000 gives 8080.
            // Averages of 64886 or more go past ushort.MaxValue, and the unchecked cast then wraps
            // the value.
            product = Math.Round(CalculateAverageWFactor() * 1.01, 0, MidpointRounding.AwayFromZero);

            CalculatedWPlus1Percent = (ushort)product;
            return CalculatedWPlus1Percent;
        }

        /// <summary>
        /// Set w reference value to comms helper
        /// </summary>
        public void SetWReferenceValue(ushort wRef)
        {
            _commsHelper.WReferenceValue = wRef;
        }

        /// <summary>
        /// Format a time date to send to a tachograph
        /// </summary>
        /// <returns> String time date</returns>
        protected String FormatTimeDateForSending(DateTime dt)
        {
            // Fields are not zero-padded, e.g. 5 March 2025 09:05 gives "9:5 5.3.2025" after the
            // time part.
            String szDate = dt.Date.Day + "." + dt.Month + "." + dt.Year;
            String szTime = dt.Hour + ":" + dt.Minute; 

            return szTime + " " + szDate;
        }

        protected string RemoveLeadingPlusSign(String inputString)
        {
            // Empty input comes back unchanged; a null input gets past this check and throws at
            // GetBytes.
            if(inputString != "")
            {
                byte[] inputBytes = System.Text.Encoding.ASCII.GetBytes(inputString);

                // Only the first character is checked, so at most one '+' is removed.
                if (inputBytes[0] == '+')
                {
                    inputString = inputString.Substring(1);
                }
                
            }
            return inputString;
        }

        /// <summary>
        /// Override disposal
        /// </summary>
        protected override void DisposeOfManagedObjects()
        {
            try
            {
                // The tester-present message is handed back before the helper is disposed; any
                // failure is traced and rethrown, and base disposal is then skipped.
                _commsHelper.ReturnTesterPresentToPCSoftware(false);
                _commsHelper.Dispose();
            }
            catch (Exception exception)
            {
                Trace.WriteLine("DisposeOfManagedObjects() - " + exception.InnerException);
                throw;
            }

            // Call base class implementation.
            base.DisposeOfManagedObjects();
        }

        /// <summary>
        /// Override disposal
        /// </summary>
        protected override void DisposeOfUnmanagedObjects()
        {
            // Call base class implementation
            base.DisposeOfUnmanagedObjects();
        }

        #endregion
    }
}
