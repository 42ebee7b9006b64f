/*
 * Runs a rolling-road tachograph calibration as a fixed sequence of states held in myState. The
 * caller chooses automatic or manual L-factor entry and confirms each vehicle step, while the
 * comms helper measures pulse counts and reports back through three events. Public steps check the
 * current state, throw InvalidOperationException when called out of order, then move to the next
 * state and often publish a state message on the Caliburn.Micro event aggregator. Once the
 * averaged W-factor arrives, the K-factor and DIL switch settings are derived and the model enters
 * DisplayingResults, the only state in which results can be read. SendResultsToTachograph then
 * writes the factors the connected model accepts and releases comms resources before each error it
 * raises and after all writes succeed.
 */
using System.Collections.Generic;
using System;
using System.Xml;
using System.Globalization;
using Caliburn.Micro;
using Messages = Fenmerex.WP.Applications.Programmer.Libraries.BL.Models.Messages;
using Enum = Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models.Enum;
using EnumXcut = Fenmerex.WP.Common.XCut.Enum;
using SyleliaExceptions = Fenmerex.WP.Common.XCut.SyleliaExceptions;
using EventArgs = Fenmerex.WP.Common.XCut.EventArgs;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataProviders;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Info;
using Fenmerex.MkIII.Applications.Programmer.DA.Interfaces.DataProviders;
using Fenmerex.WP.Common.Services.Libraries.ResourceDisposal;
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models;
using Fenmerex.WP.Common.XCut.Messages;
using Fenmerex.WP.Resources.Properties;

namespace Fenmerex.WP.Applications.Programmer.Libraries.BL.Models
{
    public class RollingRoadFrenchModel : DisposableObject , Applications.Programmer.BL.Interfaces.Models.IRollingRoadFrenchModel
    {
        #region Constants

        /// <summary>
        /// Fraction of the configured rolling-road test speed that SpeedDeviation turns into a
        /// tolerated deviation.
        /// </summary>
        const float SPEED_DEVIATION_PERCENTAGE = 0.1f; 
        /// <summary>
        /// Sets both how many W-factor runs the comms helper is asked for and how many slots
        /// myRunMetrics has, so the run index used by the per-run handler stays in range only up to
        /// this count.
        /// </summary>
        private const int MyNumberOfRuns = 3;
        /// <summary>
        /// Relative path, so XmlDocument.Load resolves it against the process's current directory
        /// when TyreCorrectionFactors is first read.
        /// </summary>
        const string CorrectionFactorFileName = "correctionfactor.xml";

        #endregion

        #region Data Members

        /// <summary>
        /// Position in the calibration sequence; public steps check it before acting, and the comms
        /// event handlers overwrite it as measurement results arrive.
        /// </summary>
        private Enum.EnumRollingRoadFrenchState myState;
        /// <summary>
        /// Null until the averaged W-factor arrives; after that it holds either the DIL helper's
        /// switch settings or an empty array for tachographs without DIL switches.
        /// </summary>
        private bool[] mySwitchSettings;
        private bool myInSubWizard = false;
        /// <summary>
        /// Copied once from the current tachograph at construction; manual left and right L-factors
        /// outside these bounds are ignored by ValidateLFactors.
        /// </summary>
        private ushort MyMinLFactor;
        private ushort MyMaxLFactor;

        /// <summary>
        /// The single L-factor used for the W-factor runs and written to radio-style tachographs;
        /// set by the automatic measurement, by averaging the manual left and right values, or
        /// directly through LFactor.
        /// </summary>
        protected ushort myLFactor = 0;
        /// <summary>
        /// Manual wheel readings; 0 means not yet entered, and ValidateLFactors acts only once both
        /// are non-zero.
        /// </summary>
        ushort myLFactorLeft = 0;
        ushort myLFactorRight = 0;

        /// <summary>
        /// Filled by the average W-factor handler; the K-factor equals the average unless the
        /// tachograph has DIL switches, in which case the DIL helper supplies it.
        /// </summary>
        protected int myAverageWFactor = 0;
        protected ushort myKFactor = 0;

        /// <summary>
        /// Read once at construction; decides whether LFactorVehicleConfirmed detours through
        /// WaitingForCorrectionFactor before the L-factor measurement starts.
        /// </summary>
        private bool myUseCorrectionFactors = false;
        /// <summary>
        /// Only assigned by SetCorrectionFactor; when correction factors are off it stays 0.0 and
        /// is passed to the comms helper together with a false flag.
        /// </summary>
        private double myTyreCorrectionFactor;
        /// <summary>
        /// Lazily loaded cache; null means not yet read, and after the first read it stays non-null
        /// even when loading failed part-way, so the file is never read twice.
        /// </summary>
        private List<ITyreCorrectionFactor> myTyreCorrectionFactors = null;
        /// <summary>
        /// One entry per W-factor run, initialised to -1 so a run that has not yet reported can be
        /// told apart from a real pulse count.
        /// </summary>
        private List<int> myRunMetrics;
        /// <summary>
        /// Index of the next run slot; each WFactorCalculated event uses it and increments it, and
        /// nothing in this class sets it back to 0.
        /// </summary>
        byte myCurrentRun = 0;
        
        protected ISettingsDataProvider myDataProvider;
        protected IRollingRoadFrenchModelCommsHelper myCommsHelper;
        private IDILHandlerModel myDilHelper;
        private readonly IProgrammerDataProvider myProgrammerDataProvider;

        private bool bFromSpeedVerification = false;

        #endregion

        #region Constructors

        /// <summary>
        /// Checks the three required dependencies, reads the L-factor limits and the
        /// correction-factor setting, starts in WaitingForLFactorChoice and subscribes to the
        /// helper's result events, which drive each state change after a measurement has started.
        /// </summary>
        public RollingRoadFrenchModel(ISettingsDataProvider dataProvider,
                                        IRollingRoadFrenchModelCommsHelper commsHelper,
                                        IDILHandlerModel dilHelper,
                                        IProgrammerDataProvider programmerDataProvider)
        {
            if (dataProvider == null)
            {
                throw new ArgumentNullException("dataProvider");
            }

            if (commsHelper == null)
            {
                throw new ArgumentNullException("commsHelper");
            }

            if (dilHelper == null)
            {
                throw new ArgumentNullException("dilHelper");
            }

            myDataProvider = dataProvider;
            myCommsHelper = commsHelper;
            myDilHelper = dilHelper;

            myProgrammerDataProvider = programmerDataProvider;

            // The limits are narrowed to ushort here, so they keep their value only within 0 to
            // 65535.
            MyMinLFactor = (ushort)myDataProvider.CurrentTacograph.LFactorMin;
            MyMaxLFactor = (ushort)myDataProvider.CurrentTacograph.LFactorMax;
            myUseCorrectionFactors = Convert.ToBoolean(myDataProvider.WorkshopCalibrationSettings.TyreCorrectionFactor);
            myState = Enum.EnumRollingRoadFrenchState.WaitingForLFactorChoice;

            myRunMetrics = CreateRunMetrics();

            // These handlers are the only code that leaves CalculatingLFactor or
            // CalculatingWFactor; without them the sequence would stall in those states.
            myCommsHelper.LFactorCalculated += myCommsHelper_LFactorCalculated;
            myCommsHelper.WFactorCalculated += myCommsHelper_WFactorCalculated;
            myCommsHelper.AverageWFactorCalculated += myCommsHelper_AverageWFactorCalculated;
        }

        #endregion

        #region Public Properties

        public string Description
        {
            get { return WPResources.WPRollingRoad; }
        }

        public Enum.EnumRollingRoadFrenchState CurrentState
        {
            get { return myState; }
        }

        public ushort LFactor
        {
            get { return myLFactor; }
            // Unlike the left and right setters, this assigns the value directly with no range
            // check and no state change.
            set { myLFactor = value; }
        }

        public ushort LFactorLeft
        {
            get { return myLFactorLeft; }
            set
            {
                myLFactorLeft = value;
                // Each assignment re-runs validation, so the state can change as soon as the
                // second of the two values is entered.
                ValidateLFactors();
            }
        }

        public ushort LFactorRight
        {
            get { return myLFactorRight; }
            set
            {
                myLFactorRight = value;
                ValidateLFactors();
            }
        }

        public int AverageWFactor
        {
            get
            {
                // The value is assigned by the average handler just before DisplayingResults is
                // entered, so reading earlier throws rather than returning the initial 0.
                if (myState != Enum.EnumRollingRoadFrenchState.DisplayingResults)
                {
                    throw new InvalidOperationException("Attempting to get AverageWFactor when Model not in DisplayingResults state.");
                }

                return myAverageWFactor;
            }
        }

        public bool CurrentTachographHasDilSwitches
        {
            get { return myDataProvider.CurrentTachographHasDilSwitches; }
        }

        public bool CurrentTachographIsM1N1
        {
            get { return (myDataProvider.CurrentTacographTachoId == EnumXcut.EnumSupportedTachographModel.EFASTM1); }
        }

        public bool CurrentTachographIsActia
        {
            get { return (myDataProvider.CurrentTacographTachoId == EnumXcut.EnumSupportedTachographModel.ACTIA); }
        }

        public string CurrentLanguageCultureCode
        {
            get { return myDataProvider.CurrentLanguageCultureCode; }
        }

        public int CurrentRollingRoadTestSpeed
        {
            get { return myDataProvider.CurrentRollingRoadTestSpeed; }
        }

        /// <summary>
        /// Returns a fresh copy on each call so callers cannot alter the stored run results; runs
        /// that have not reported show -1.
        /// </summary>
        public List<int> WFactors
        {
            get
            {
                List<int> Retvalue = new List<int>();

                foreach( int data in myRunMetrics )
                {
                    Retvalue.Add( data );
                }

                return Retvalue;
            }
        }

        public int CurrentRun
        {
            // Counts runs reported so far, so it reads 0 before the first WFactorCalculated event
            // and 3 after all requested runs.
            get { return myCurrentRun; }
        }

        public bool UseCorrectionFactors
        {
            get { return myUseCorrectionFactors; }
        }

        public ushort MinLFactor
        {
            get { return MyMinLFactor; }
        }

        public ushort MaxLFactor
        {
            get { return MyMaxLFactor; }
        }

        /// <summary>
        /// SpeedDeviation must be defined as the speed setting that will be allowed before a warning message is 
        /// diaplyed on the front dialog. 
        /// </summary>
        public int SpeedDeviation
        {
            // The product is truncated by the int cast: a test speed of 80 gives 8, and 45 gives
            // 4.5, which becomes 4.
            get { return (int)(myDataProvider.CurrentRollingRoadTestSpeed * SPEED_DEVIATION_PERCENTAGE); }
        }

        public bool InSubWizard
        {
            get
            {
                return myInSubWizard;
            }
            set
            {
                myInSubWizard = value;
            }
        }

        public bool FromSpeedVerification
        {
            get { return bFromSpeedVerification; }
            set { bFromSpeedVerification = value; }
        }
        
        public void UpdateLFactor()
        {
        }

        public List<ITyreCorrectionFactor> TyreCorrectionFactors
        {
            get
            {
                // Loaded on first access only; later reads return the same list without touching
                // the file.
                if (myTyreCorrectionFactors == null)
                {
                    myTyreCorrectionFactors = new List<ITyreCorrectionFactor>();
                    XmlDocument xFDoc = new XmlDocument();
                    // With no resolver, the loader does not fetch external DTDs or entities
                    // referenced by the file.
                    xFDoc.XmlResolver = null;
                    try
                    {
                        xFDoc.Load(CorrectionFactorFileName);
                        XmlNodeList xFNodes = xFDoc.SelectNodes("/data/correctionfactor");
                        foreach (XmlNode docNode in xFNodes)
                        {
                            // Each correctionfactor element needs tyresize and correctionvalue
                            // children; if one is missing, SelectSingleNode returns null, the
                            // InnerText access throws, and the catch below keeps the entries
                            // already added.
                            string tyreSize = docNode.SelectSingleNode("tyresize").InnerText;
                            var nfi = new NumberFormatInfo();
                            // Fixes the decimal point to "." so a value such as 1.05 parses as
                            // 1.05 whatever the thread culture is.
                            nfi.NumberDecimalSeparator = ".";
                            double cFValue = Double.Parse(docNode.SelectSingleNode("correctionvalue").InnerText,
                                                            (IFormatProvider)nfi);

                            myTyreCorrectionFactors.Add((ITyreCorrectionFactor)new TyreCorrectionFactor(tyreSize, cFValue));
                        }
                        
                    }
                    catch (Exception ex)
                    {
                        // Failures, including a missing file, are published as a
                        // ThreadingExceptionMessage instead of thrown, so callers get a list that
                        // may be empty or partial.
                        Common.Helpers.CaliburnMicroExtensions.EA.Publish(
                            new ThreadingExceptionMessage(this, ex));
                    }
                }
                return myTyreCorrectionFactors;
            }
        }

        private EnumXcut.EnumSupportedTachographModel CurrentTachographId
        {
            get { return myDataProvider.CurrentTacographTachoId; }
        }

        private bool CurrentTachographCanBeUpdated
        {
            get 
            {
                switch (myDataProvider.CurrentTacographTachoId )
                {
                    case EnumXcut.EnumSupportedTachographModel.INTELLIC1B:
                    case EnumXcut.EnumSupportedTachographModel.TTBLUEUTM:
                    case EnumXcut.EnumSupportedTachographModel.TTPINKK:
                    case EnumXcut.EnumSupportedTachographModel.TTBLUEV3M:
                    case EnumXcut.EnumSupportedTachographModel.ORAMOUTM:
                        return true;
                }

                return false; 
            }
        }

        protected bool CurrentTachographCanBeUpdatedWithWFactor
        {
            // W-factor writes apply to radio-style tachographs and to the EFAS M1 model.
            get { return myDataProvider.CurrentTachographIsRadioStyle || CurrentTachographIsM1N1; }
        }

        protected bool CurrentTachographCanBeUpdatedWithKFactor
        {
            // The conditional operator binds more loosely than ||, so the whole chain is its
            // condition: any of the five listed models or an M1N1 tachograph yields false, and
            // every other model yields true.
            get { return myDataProvider.CurrentTacographTachoId == EnumXcut.EnumSupportedTachographModel.INTELLIC1B ||
                         myDataProvider.CurrentTacographTachoId == EnumXcut.EnumSupportedTachographModel.TTBLUEUTM ||
                         myDataProvider.CurrentTacographTachoId == EnumXcut.EnumSupportedTachographModel.TTFEPTO ||
                         myDataProvider.CurrentTacographTachoId == EnumXcut.EnumSupportedTachographModel.TTPINKK ||
                         myDataProvider.CurrentTacographTachoId == EnumXcut.EnumSupportedTachographModel.TTBLUEV3M ||
                         CurrentTachographIsM1N1 
                            ?   false 
                            :   true;
            }
        }

        protected bool CurrentTachographCanBeUpdatedWithLFactor
        {
            // Only radio-style tachographs receive the L-factor.
            get { return myDataProvider.CurrentTachographIsRadioStyle; }
        }

        #endregion

        #region Public Methods

        public void AutomaticLFactorConfirmed()
        {
            if (myState != Enum.EnumRollingRoadFrenchState.WaitingForLFactorChoice)
            {
                throw new InvalidOperationException("AutomaticLFactorConfirmed when state is not EnumRollingRoadFrenchState.WaitingForLFactorChoice");
            }

            // Moves to the vehicle-preparation step of the automatic path; no message is published
            // here.
            myState = Enum.EnumRollingRoadFrenchState.WaitingForLFactorVehicle;
        }

        public void ManualLFactorConfirmed()
        {
            if (myState != Enum.EnumRollingRoadFrenchState.WaitingForLFactorChoice)
            {
                throw new InvalidOperationException("ManualLFactorConfirmed when state is not EnumRollingRoadFrenchState.WaitingForLFactorChoice");
            }

            // Enters manual entry, where LFactorLeft and LFactorRight are set and ValidateLFactors
            // moves the sequence on.
            myState = Enum.EnumRollingRoadFrenchState.WaitingForLFactor;
        }

        public void LFactorVehicleConfirmed()
        {
            if (myState != Enum.EnumRollingRoadFrenchState.WaitingForLFactorVehicle)
            {
                throw new InvalidOperationException("LFactorVehicleConfirmed when state is not EnumRollingRoadFrenchState.WaitingForLFactorVehicle");
            }

            // With correction factors enabled, the measurement waits until SetCorrectionFactor
            // supplies the factor; otherwise it starts straight away.
            if (myUseCorrectionFactors)
            {
                myState = Enum.EnumRollingRoadFrenchState.WaitingForCorrectionFactor;
                Common.Helpers.CaliburnMicroExtensions.EA.Publish(
                    new Messages.RollingRoadFrenchStateMessage(myState));
            }
            else
            {
                // The state is assigned before the measurement starts, so a completion handler
                // that runs before this method returns is not overwritten by this assignment.
                myState = Enum.EnumRollingRoadFrenchState.CalculatingLFactor;
                StartLFactorCalculation();
                Common.Helpers.CaliburnMicroExtensions.EA.Publish(
                    new Messages.RollingRoadFrenchStateMessage(myState));
            }
        }

        public void SetCorrectionFactor(double correctionFactor)
        {
            if (myState != Enum.EnumRollingRoadFrenchState.WaitingForCorrectionFactor)
            {
                throw new InvalidOperationException("SetCorrectionFactor called when state is not EnumRollingRoadFrenchState.WaitingForCorrectionFactor");
            }

            // Stored so StartLFactorCalculation can pass it to the comms helper; the value is not
            // range-checked here.
            myTyreCorrectionFactor = correctionFactor;
            myState = Enum.EnumRollingRoadFrenchState.CalculatingLFactor;
            StartLFactorCalculation();
            Common.Helpers.CaliburnMicroExtensions.EA.Publish(
                    new Messages.RollingRoadFrenchStateMessage(myState));
        }

        public void MismatchAccepted()
        {
            if (myState != Enum.EnumRollingRoadFrenchState.WaitingForLFactor)
            {
                throw new InvalidOperationException("MismatchAccepted called when state is not EnumRollingRoadFrenchState.WaitingForLFactor");
            }

            // Lets the operator continue after ValidateLFactors reported left and right values
            // more than 10% apart; myLFactor already holds their average, or 0 on a fresh model if
            // no pair was accepted.
            myState = Enum.EnumRollingRoadFrenchState.WaitingForWFactorVehicle;
        }

        public void WFactorVehicleConfirmed()
        {
            if (myState != Enum.EnumRollingRoadFrenchState.WaitingForWFactorVehicle)
            {
                throw new InvalidOperationException("WFactorVehicleConfirmed when state is not EnumRollingRoadFrenchState.WaitingForWFactorVehicle");
            }

            // Unlike the L-factor path, the state message is published before the runs start, and
            // the per-run handler then republishes CalculatingWFactor after each run.
            myState = Enum.EnumRollingRoadFrenchState.CalculatingWFactor;
            Common.Helpers.CaliburnMicroExtensions.EA.Publish(
                    new Messages.RollingRoadFrenchStateMessage(myState));
           
            StartWFactorCalculation();
        }
        
        private void StartLFactorCalculation()
        {
            // Passes the flag together with the factor; when the flag is false the factor is the
            // unset 0.0.
            myCommsHelper.StartLFactorCalculation(myUseCorrectionFactors, myTyreCorrectionFactor);
        }

        private void StartWFactorCalculation()
        {
            // Uses whichever L-factor the earlier steps produced, automatic or manual, and
            // requests MyNumberOfRuns runs, matching the slots in myRunMetrics.
            myCommsHelper.StartWFactorCalculation(myLFactor, MyNumberOfRuns);
        }

        public void SetPhotocellToWheelMode()
        {
            // Photocell mode changes apply only when the current country is NORTH_AMERICA;
            // elsewhere this does nothing.
            if( myDataProvider.CurrentCountryId == EnumXcut.EnumSupportedCountry.NORTH_AMERICA )
                myCommsHelper.SetPhotocellToWheelMode();
        }

        public void SetPhotocellToIdleMode()
        {
            if( myDataProvider.CurrentCountryId == EnumXcut.EnumSupportedCountry.NORTH_AMERICA )
                myCommsHelper.SetPhotocellToIdleMode();
        }
     
        public virtual void InitiateComms()
        {
            // On failure, resources the helper may have opened are released before the exception
            // is raised, so the caller does not need to stop them.
            if (!myCommsHelper.InitiateComms(false))
            {
                myCommsHelper.StopCommsResources();
                throw new SyleliaExceptions.SyleliaCommunicationException("Unable to start comms or set session",
                                                                    EnumXcut.EnumErrorCode.K_ERROR,
                                                                    new SyleliaExceptions.SyleliaAppExtendedExceptionInfo
                                                                    {
                                                                        SupportingData =
                                                                            "Unable to get exact error due to code abstraction"
                                                                    });
            }

            // Runs only after a successful start; StopCommsResources later hands tester present
            // back to the PC software when the interface board holds it.
            myCommsHelper.SwitchTesterPresentToInterfaceBoard();
        }

        public void StopCommsResources()
        {
            // Tester present is returned first, so the session is not left without its keep-alive
            // owner while the resources are stopped.
            if (myCommsHelper.UsingInterfaceBoardTP)
            {
                myCommsHelper.ReturnTesterPresentToPCSoftware();
            }

            if (!myCommsHelper.StopCommsResources())
            {
                throw new SyleliaExceptions.SyleliaCommunicationException("Failed to stop comms or return to default session",
                                                                    EnumXcut.EnumErrorCode.K_ERROR,
                                                                    new SyleliaExceptions.SyleliaAppExtendedExceptionInfo
                                                                    {
                                                                        SupportingData =
                                                                            "Unable to get exact error due to code abstraction"
                                                                    });
            }
        }

        public bool[] GetDilSwitchSettings()
        {
            // Switch settings exist only once the average W-factor handler has run, which is what
            // puts the model in DisplayingResults.
            if (myState != Enum.EnumRollingRoadFrenchState.DisplayingResults)
            {
                throw new InvalidOperationException("Attempting to GetDilSwitchSettings when Model not in DisplayingResults state.");
            }

            return mySwitchSettings;
        }

        /// <summary>
        /// Returns the K-factor stored by the average handler; nothing is calculated here.
        /// </summary>
        public ushort CalculateKFactor()
        {
            if (myState != Enum.EnumRollingRoadFrenchState.DisplayingResults)
            {
                throw new InvalidOperationException("Attempting to GetKFactor when Model not in DisplayingResults state.");
            }

            return myKFactor;
        }

        /// <summary>
        /// Stores the currently calculated K-Factor in the DataProvider.
        /// </summary>
        /// <returns>Workshop ID number that k-Factor was stored against.</returns>
        public int StoreCalculatedKFactor()
        {
            // Resolves the data provider from the IoC container at call time instead of using the
            // injected myProgrammerDataProvider.
            return Common.Helpers.CaliburnMicroExtensions.IoC.Get<IProgrammerDataProvider>().SetCurrentKFactor(myKFactor);
        }

        /// <summary>
        /// Writes results from the current run in three independent steps (W-factor, K-factor,
        /// L-factor), each chosen by the tachograph model, after an optional K-line programming
        /// session. A false return or an exception from any write stops comms and raises, so later
        /// writes are skipped.
        /// </summary>
        public virtual void SendResultsToTachograph()
        {
            ITachoType xCurTacho = myDataProvider.CurrentTacograph;
            EnumXcut.EnumErrorCode wErr = EnumXcut.EnumErrorCode.OK;
            bool bErr = false;
            
            // Only K-line tachographs other than EFAS M1 open a programming session and write a
            // fingerprint; other models skip both, and wErr stays OK.
            if (xCurTacho.KLine && xCurTacho.TachoId != EnumXcut.EnumSupportedTachographModel.EFASTM1)
            {
                 wErr = myCommsHelper.StartKlineProgrammingSession();
                 if (wErr == EnumXcut.EnumErrorCode.OK)
                 {
                     wErr = myCommsHelper.WriteKlineFingerprint(xCurTacho);
                 }
            }

            if (wErr == EnumXcut.EnumErrorCode.OK)
            {
                if (CurrentTachographCanBeUpdatedWithWFactor)
                {
                    try
                    {
                        // bErr holds true on success despite its name; the check below raises when
                        // it is false.
                        bErr = myCommsHelper.SendWFactorToTachograph(xCurTacho, myAverageWFactor);
                    }
                    catch (Exception xF)
                    {
                        // Comms are released before the caught exception is rethrown, so callers
                        // do not need to stop them.
                        myCommsHelper.StopCommsResources();
                        throw xF;
                    }

                    if (!bErr)
                    {
                        myCommsHelper.StopCommsResources();
                        throw new SyleliaExceptions.SyleliaCommunicationException("Unable to send data to tachograph",
                                                        EnumXcut.EnumErrorCode.K_ERROR,
                                                        new SyleliaExceptions.SyleliaAppExtendedExceptionInfo
                                                        {
                                                            TachoType = xCurTacho.TachoId,
                                                            SupportingData = "Unable to get exact error due to code abstraction",
                                                        });

                    }

                }

                if (CurrentTachographCanBeUpdatedWithKFactor)
                {
                    try
                    {
                        // Sends the stored K-factor, which is the DIL-derived value or the average
                        // W-factor cast to ushort.
                        bErr = myCommsHelper.SendKFactorToTachograph(xCurTacho, myKFactor);
                    }
                    catch (Exception xF)
                    {
                        myCommsHelper.StopCommsResources();
                        throw xF;
                    }
                    if (!bErr)
                    {
                        myCommsHelper.StopCommsResources();
                        throw new SyleliaExceptions.SyleliaCommunicationException("Unable to send data to tachograph",
                                                        EnumXcut.EnumErrorCode.K_ERROR,
                                                        new SyleliaExceptions.SyleliaAppExtendedExceptionInfo
                                                        {
                                                            TachoType = xCurTacho.TachoId,
                                                            SupportingData = "Unable to get exact error due to code abstraction",
                                                        });

                    }
                }

                if (CurrentTachographCanBeUpdatedWithLFactor)
                {
                    try
                    {
                        // Sends myLFactor as it stands when results are written, which may include
                        // a value set directly through LFactor.
                        bErr = myCommsHelper.SendLFactorToTachograph(xCurTacho, myLFactor);
                    }
                    catch (Exception xF)
                    {
                        myCommsHelper.StopCommsResources();
                        throw xF;
                    }
                    if (!bErr)
                    {
                        myCommsHelper.StopCommsResources();
                        throw new SyleliaExceptions.SyleliaCommunicationException("Unable to send data to tachograph",
                                                                          EnumXcut.EnumErrorCode.K_ERROR,
                                                                          new SyleliaExceptions.SyleliaAppExtendedExceptionInfo
                                                                              {
                                                                                  TachoType = xCurTacho.TachoId,
                                                                                  SupportingData = "Unable to get exact error due to code abstraction",
                                                                              });
                    }
                }
            }
            else
            {
                // The session or fingerprint failure is reported with its actual error code, not
                // the generic K_ERROR used for the write failures.
                myCommsHelper.StopCommsResources();
                System.Diagnostics.Trace.WriteLine("---> [EXCEPTION]" + GetType().Name + ".SendResultsToTachograph() --> Throwing SyleliaCommunicationException err=" + wErr);
                throw new SyleliaExceptions.SyleliaCommunicationException("Error starting kline programmins session", wErr, new SyleliaExceptions.SyleliaAppExtendedExceptionInfo { TachoType = xCurTacho.TachoId });
            }

            //comms resources can only be stopped once everything is done
            if (!myCommsHelper.StopCommsResources())
            {
                System.Diagnostics.Trace.WriteLine("---> [EXCEPTION]" + GetType().Name + ".SendResultsToTachograph() --> Throwing SyleliaCommunicationException err=" + wErr);
                throw new SyleliaExceptions.SyleliaCommunicationException("Unable to stop comms or set default session",
                                                                    EnumXcut.EnumErrorCode.K_ERROR,
                                                                    new SyleliaExceptions.SyleliaAppExtendedExceptionInfo
                                                                    {
                                                                        TachoType = xCurTacho.TachoId
                                                                    });
            }
        }

        #endregion

        #region Private Methods

        private void ValidateLFactors()
        {
            // Does nothing until both values are within the tachograph's limits and non-zero; it
            // does not check myState, so each setter call can move the state.
            if (myLFactorLeft >= MyMinLFactor && myLFactorLeft <= MaxLFactor   
                &&
                myLFactorRight >= MyMinLFactor && myLFactorRight <= MyMaxLFactor)
            {
                //Taking the sum of the LFactors and dividing by two results in the desired LFactor
                if (myLFactorLeft != 0 && myLFactorRight != 0)
                {
                    ushort xLFactor = (ushort)myLFactorLeft;
                    xLFactor += (ushort)myLFactorRight;
                    // The L-factor is the integer mean: left 1000 and right 1050 give 2050 / 2 =
                    // 1025.
                    xLFactor /= 2;
                    myLFactor = xLFactor;
                    
                    // The tolerance is measured against the left value in integer arithmetic: for
                    // left 1000, the right value must lie between 900 and 1100, so 1050 is
                    // accepted while 1120 returns to WaitingForLFactor with a false flag.
                    if (myLFactorRight >= myLFactorLeft * 9/10
                        &&
                        myLFactorRight <= myLFactorLeft * 11 / 10)
                    {
                        myState = Enum.EnumRollingRoadFrenchState.WaitingForWFactorVehicle;
                        Common.Helpers.CaliburnMicroExtensions.EA.Publish(
                            new Messages.RollingRoadLFactorCalculatedMessage(myLFactor, true));
                    }
                    else
                    {
                        myState = Enum.EnumRollingRoadFrenchState.WaitingForLFactor;
                        Common.Helpers.CaliburnMicroExtensions.EA.Publish(
                            new Messages.RollingRoadLFactorCalculatedMessage(myLFactor, false));
                    }
                }
            }
        }

        /// <summary>
        /// Builds MyNumberOfRuns entries of -1, marking every run as not yet reported.
        /// </summary>
        private List<int> CreateRunMetrics()
        {
            List<int> xInitList = new List<int>();

            for (int i = 0; i < MyNumberOfRuns; i++)
            {
                xInitList.Add(-1);
            }

            return xInitList;
        }

        #endregion

        #region Event Handlers

        void myCommsHelper_LFactorCalculated(object sender, EventArgs.PulseCountEventArgs e)
        {
            // A valid count becomes the L-factor and opens the W-factor step; an invalid one
            // leaves myLFactor unchanged and enters LFactorCalculationFailed, while still
            // publishing the reported count.
            if (e.Valid)
            {
                myLFactor = (ushort)e.PulseCount;
                myState = Enum.EnumRollingRoadFrenchState.WaitingForWFactorVehicle;
                Common.Helpers.CaliburnMicroExtensions.EA.Publish(
                    new Messages.RollingRoadLFactorCalculatedMessage((ushort)e.PulseCount, true));
            }
            else
            {
                myState = Enum.EnumRollingRoadFrenchState.LFactorCalculationFailed;
                Common.Helpers.CaliburnMicroExtensions.EA.Publish(
                    new Messages.RollingRoadLFactorCalculatedMessage((ushort)e.PulseCount, false));
            }
        }
        void myCommsHelper_WFactorCalculated(object sender, EventArgs.PulseCountEventArgs e)
        {
            // Stores the run's pulse count at the current index and then advances it; with three
            // slots, the index is valid for the first three events only.
            myRunMetrics[myCurrentRun++] = e.PulseCount;
            myState = Enum.EnumRollingRoadFrenchState.CalculatingWFactor;
            Common.Helpers.CaliburnMicroExtensions.EA.Publish(
                    new Messages.RollingRoadFrenchStateMessage(myState));
        }
        /// <summary>
        /// Sets the average, K-factor and switch settings before entering DisplayingResults, so
        /// subscribers reacting to the published messages can read them without triggering the
        /// state checks in the getters.
        /// </summary>
        void myCommsHelper_AverageWFactorCalculated(object sender, EventArgs.PulseCountEventArgs e)
        {
            myAverageWFactor = e.PulseCount;

            if (myDataProvider.CurrentTachographHasDilSwitches)
            {
                // For DIL tachographs, both the K-factor and the switch positions come from the
                // DIL helper, and the K-factor is narrowed to ushort.
                IDILInformation switchInfo = myDilHelper.DILcalculate(this.myDataProvider, myAverageWFactor, false);

                myKFactor = (ushort)switchInfo.KFactor;
                mySwitchSettings = switchInfo.SwitchSetting;
            }
            else
            {
                myKFactor = (ushort)myAverageWFactor;
                mySwitchSettings = new bool[] { };
            }
            
            // The state message is published before the W-factor message, so subscribers already
            // see DisplayingResults when the value arrives.
            myState = Enum.EnumRollingRoadFrenchState.DisplayingResults;
            
            Common.Helpers.CaliburnMicroExtensions.EA.Publish(
                    new Messages.RollingRoadFrenchStateMessage(myState));
            Common.Helpers.CaliburnMicroExtensions.EA.Publish(
                new Messages.RollingRoadWFactorCalculatedMessage(e.PulseCount));
        }

        public void SetCurrentLFactor(ushort lFactor)
        {
            // Forwards to the injected programmer data provider with no range check against the
            // tachograph limits.
            myProgrammerDataProvider.SetCurrentLFactor(lFactor);
        }
        #endregion

        protected override void DisposeOfManagedObjects()
        {
            // The comms helper is disposed with this model, so it must not be shared with an
            // object that outlives it.
            myCommsHelper.Dispose();
            base.DisposeOfManagedObjects();
        }

        protected override void DisposeOfUnmanagedObjects()
        {
            base.DisposeOfUnmanagedObjects();
        }
    }
}
