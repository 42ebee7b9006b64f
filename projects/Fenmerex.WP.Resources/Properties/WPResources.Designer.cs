namespace Fenmerex.WP.Resources.Properties {
    using System;
    
    
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public partial class WPResources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal WPResources() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Fenmerex.WP.Resources.Properties.WPResources", typeof(WPResources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 300 series.
        /// </summary>
        public static string _300_series {
            get {
                return ResourceManager.GetString("300_series", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 700 series.
        /// </summary>
        public static string _700_series {
            get {
                return ResourceManager.GetString("700_series", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to A2 Only.
        /// </summary>
        public static string A2ONLY {
            get {
                return ResourceManager.GetString("A2ONLY", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Pedal #2 Voltage Decreasing:.
        /// </summary>
        public static string A2ReostatVoltageDrop {
            get {
                return ResourceManager.GetString("A2ReostatVoltageDrop", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to A and C CAN.
        /// </summary>
        public static string AAndCCAN {
            get {
                return ResourceManager.GetString("AAndCCAN", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Aborted.
        /// </summary>
        public static string Aborted {
            get {
                return ResourceManager.GetString("Aborted", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to A-Can.
        /// </summary>
        public static string ACAN {
            get {
                return ResourceManager.GetString("ACAN", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to A and C CAN.
        /// </summary>
        public static string ACANAndCCAN {
            get {
                return ResourceManager.GetString("ACANAndCCAN", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to A-CAN Diagnostic Status.
        /// </summary>
        public static string ACANDiagnostics {
            get {
                return ResourceManager.GetString("ACANDiagnostics", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to A-CAN Only.
        /// </summary>
        public static string ACANONLY {
            get {
                return ResourceManager.GetString("ACANONLY", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to A-CAN TCO Events.
        /// </summary>
        public static string ACANTCOEvents {
            get {
                return ResourceManager.GetString("ACANTCOEvents", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to A-CAN TCO States.
        /// </summary>
        public static string ACANTCOStates {
            get {
                return ResourceManager.GetString("ACANTCOStates", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to A-CAN Termination.
        /// </summary>
        public static string ACANTermination {
            get {
                return ResourceManager.GetString("ACANTermination", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to ACAN Type.
        /// </summary>
        public static string ACANType {
            get {
                return ResourceManager.GetString("ACANType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Enter and confirme change.
        /// </summary>
        public static string AcceptValues {
            get {
                return ResourceManager.GetString("AcceptValues", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Permission to use resource #1 has been denied..
        /// </summary>
        public static string AccessDenied {
            get {
                return ResourceManager.GetString("AccessDenied", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Accuracy %.
        /// </summary>
        public static string AccuracyPercent {
            get {
                return ResourceManager.GetString("AccuracyPercent", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Actia.
        /// </summary>
        public static string Actia {
            get {
                return ResourceManager.GetString("Actia", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Activation time:.
        /// </summary>
        public static string ActivationTime {
            get {
                return ResourceManager.GetString("ActivationTime", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Active Diagnostic Status Of VU.
        /// </summary>
        public static string ActiveDiagnosticStatusOfVU {
            get {
                return ResourceManager.GetString("ActiveDiagnosticStatusOfVU", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Active Diagnostic Variant.
        /// </summary>
        public static string ActiveDiagnosticVariant {
            get {
                return ResourceManager.GetString("ActiveDiagnosticVariant", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Active Diagnostic Version.
        /// </summary>
        public static string ActiveDiagnosticVersion {
            get {
                return ResourceManager.GetString("ActiveDiagnosticVersion", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Result for period from &lt;FIRST ACTIVITY&gt; to &lt;LAST ACTIVITY&gt;.
        /// </summary>
        public static string ActivitiesFrom {
            get {
                return ResourceManager.GetString("ActivitiesFrom", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Some older activities are skipped..
        /// </summary>
        public static string ActivitiesSkipped {
            get {
                return ResourceManager.GetString("ActivitiesSkipped", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Some activities are skipped due to TREP settings. See log for details..
        /// </summary>
        public static string ActivitiesTREP {
            get {
                return ResourceManager.GetString("ActivitiesTREP", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to until &lt;LAST ACTIVITY&gt;.
        /// </summary>
        public static string ActivitiesUntil {
            get {
                return ResourceManager.GetString("ActivitiesUntil", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Activity At Ignition ON Per OFF.
        /// </summary>
        public static string ActivityAtIgnitionONPerOFF {
            get {
                return ResourceManager.GetString("ActivityAtIgnitionONPerOFF", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Activity Change At Key On Per Off.
        /// </summary>
        public static string ActivityChangeAtKeyOnPerOff {
            get {
                return ResourceManager.GetString("ActivityChangeAtKeyOnPerOff", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Add event/fault recordings.
        /// </summary>
        public static string AddEventRec {
            get {
                return ResourceManager.GetString("AddEventRec", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Additional Info.
        /// </summary>
        public static string AdditionalInfo {
            get {
                return ResourceManager.GetString("AdditionalInfo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Add tyre factor correction.
        /// </summary>
        public static string AddTyreFactorCorrection {
            get {
                return ResourceManager.GetString("AddTyreFactorCorrection", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Adjust contrast.
        /// </summary>
        public static string AdjustContrast {
            get {
                return ResourceManager.GetString("AdjustContrast", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Adjusted Odometer Distance.
        /// </summary>
        public static string AdjustedOdometerDistance {
            get {
                return ResourceManager.GetString("AdjustedOdometerDistance", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Local hour offset:.
        /// </summary>
        public static string AdjustLocalHourOffset {
            get {
                return ResourceManager.GetString("AdjustLocalHourOffset", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Local minute offset:.
        /// </summary>
        public static string AdjustLocalMinuteOffset {
            get {
                return ResourceManager.GetString("AdjustLocalMinuteOffset", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Advance chart.
        /// </summary>
        public static string AdvanceChart {
            get {
                return ResourceManager.GetString("AdvanceChart", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Advance chart for &lt; xx &gt;s.
        /// </summary>
        public static string AdvanceChartForS {
            get {
                return ResourceManager.GetString("AdvanceChartForS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to ALTERNATIVE.
        /// </summary>
        public static string ALTERNATIVE {
            get {
                return ResourceManager.GetString("ALTERNATIVE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Analogue bench test type:.
        /// </summary>
        public static string AnalogueBenchTestType {
            get {
                return ResourceManager.GetString("AnalogueBenchTestType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Analogue Revs.
        /// </summary>
        public static string AnalogueRevs {
            get {
                return ResourceManager.GetString("AnalogueRevs", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to ACAN.
        /// </summary>
        public static string AnswerOnACAN {
            get {
                return ResourceManager.GetString("AnswerOnACAN", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Both.
        /// </summary>
        public static string AnswerOnBoth {
            get {
                return ResourceManager.GetString("AnswerOnBoth", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to CCAN.
        /// </summary>
        public static string AnswerOnCCAN {
            get {
                return ResourceManager.GetString("AnswerOnCCAN", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to An error has occurred in the user application.  Please contact technical support..
        /// </summary>
        public static string ApplicationErr {
            get {
                return ResourceManager.GetString("ApplicationErr", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Application name:.
        /// </summary>
        public static string ApplicationName {
            get {
                return ResourceManager.GetString("ApplicationName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Application revision:.
        /// </summary>
        public static string ApplicationRevision {
            get {
                return ResourceManager.GetString("ApplicationRevision", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Application sheet.
        /// </summary>
        public static string APPLICATIONSHEET {
            get {
                return ResourceManager.GetString("APPLICATIONSHEET", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Application version:.
        /// </summary>
        public static string ApplicationVersion {
            get {
                return ResourceManager.GetString("ApplicationVersion", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Should the result be applied to average l factor?.
        /// </summary>
        public static string ApplyAverageLFactor {
            get {
                return ResourceManager.GetString("ApplyAverageLFactor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Please apply brakes!.
        /// </summary>
        public static string APPLYBRAKES {
            get {
                return ResourceManager.GetString("APPLYBRAKES", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Should the result be applied to position correction factor?.
        /// </summary>
        public static string ApplyCorrectionFactor {
            get {
                return ResourceManager.GetString("ApplyCorrectionFactor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Are you sure?.
        /// </summary>
        public static string AreYouSure {
            get {
                return ResourceManager.GetString("AreYouSure", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to ASAM.
        /// </summary>
        public static string ASAMODXFileIdentifier {
            get {
                return ResourceManager.GetString("ASAMODXFileIdentifier", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 1.1.0.
        /// </summary>
        public static string ASAMODXFileVersion {
            get {
                return ResourceManager.GetString("ASAMODXFileVersion", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to At full hour (&lt; yyyy-mm-dd hh &gt;), start the test!.
        /// </summary>
        public static string AtFullHourStartTheTest {
            get {
                return ResourceManager.GetString("AtFullHourStartTheTest", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to At least one wireless data session must be completed to view data.
        /// </summary>
        public static string AtLeastOneCompletedTestStepRequired {
            get {
                return ResourceManager.GetString("AtLeastOneCompletedTestStepRequired", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Attention.
        /// </summary>
        public static string Attention {
            get {
                return ResourceManager.GetString("Attention", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Austria.
        /// </summary>
        public static string Austria {
            get {
                return ResourceManager.GetString("Austria", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Authenticated.
        /// </summary>
        public static string Authenticated {
            get {
                return ResourceManager.GetString("Authenticated", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Authentication Status.
        /// </summary>
        public static string AuthStatus {
            get {
                return ResourceManager.GetString("AuthStatus", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Auto.
        /// </summary>
        public static string Auto {
            get {
                return ResourceManager.GetString("Auto", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Auto change of displays.
        /// </summary>
        public static string AutoChangeOfDisplays {
            get {
                return ResourceManager.GetString("AutoChangeOfDisplays", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Auto corr fact.
        /// </summary>
        public static string AutoCorrFact {
            get {
                return ResourceManager.GetString("AutoCorrFact", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Auto country selection.
        /// </summary>
        public static string AutoCountrySelection {
            get {
                return ResourceManager.GetString("AutoCountrySelection", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Auto daylight saving.
        /// </summary>
        public static string AutoDaylightSaving {
            get {
                return ResourceManager.GetString("AutoDaylightSaving", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Auto Duty.
        /// </summary>
        public static string AutoDuty {
            get {
                return ResourceManager.GetString("AutoDuty", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Auto Duty Setting.
        /// </summary>
        public static string AutoDutySetting {
            get {
                return ResourceManager.GetString("AutoDutySetting", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to  AUTO equals &lt;XX&gt;mm.
        /// </summary>
        public static string AutoEqualsMm {
            get {
                return ResourceManager.GetString("AutoEqualsMm", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Automatic reset.
        /// </summary>
        public static string AutomaticReset {
            get {
                return ResourceManager.GetString("AutomaticReset", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Remote Test Paused On Server.
        /// </summary>
        public static string AutomaticTestPaused {
            get {
                return ResourceManager.GetString("AutomaticTestPaused", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Remote test running on server.
        /// </summary>
        public static string AutomaticTestRunning {
            get {
                return ResourceManager.GetString("AutomaticTestRunning", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Auto power off.
        /// </summary>
        public static string AutoPowerOff {
            get {
                return ResourceManager.GetString("AutoPowerOff", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Auto time zone adjustment.
        /// </summary>
        public static string AutoTimeZoneAdjustment {
            get {
                return ResourceManager.GetString("AutoTimeZoneAdjustment", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Add breaks + availability to rest.
        /// </summary>
        public static string AvailabilityAddedToRestTime {
            get {
                return ResourceManager.GetString("AvailabilityAddedToRestTime", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Available.
        /// </summary>
        public static string Available {
            get {
                return ResourceManager.GetString("Available", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Average.
        /// </summary>
        public static string Average {
            get {
                return ResourceManager.GetString("Average", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Calculation of operation ended with error..
        /// </summary>
        public static string AverageLFactorCalculationFailed {
            get {
                return ResourceManager.GetString("AverageLFactorCalculationFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The encoder did not wake up during the attempt for &lt; x &gt; seconds..
        /// </summary>
        public static string AwakeWaitShortTimeout {
            get {
                return ResourceManager.GetString("AwakeWaitShortTimeout", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Could not wake the encoder within the given timeout !.
        /// </summary>
        public static string AwakeWaitTimeout {
            get {
                return ResourceManager.GetString("AwakeWaitTimeout", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Pedal monitoring:.
        /// </summary>
        public static string B6PinFunction {
            get {
                return ResourceManager.GetString("B6PinFunction", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Backlight select.
        /// </summary>
        public static string BacklightSelect {
            get {
                return ResourceManager.GetString("BacklightSelect", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Error : Wrong API URL or API version.
        /// </summary>
        public static string BadAPIRequest {
            get {
                return ResourceManager.GetString("BadAPIRequest", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Correct data type is &lt; xx &gt; !.
        /// </summary>
        public static string BadDataType {
            get {
                return ResourceManager.GetString("BadDataType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Battery charge / predicted life.
        /// </summary>
        public static string BatteryChargePercentPredictedLife {
            get {
                return ResourceManager.GetString("BatteryChargePercentPredictedLife", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Battery level critical.
        /// </summary>
        public static string BATTERYCRITICAL {
            get {
                return ResourceManager.GetString("BATTERYCRITICAL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Battery detect.
        /// </summary>
        public static string BatteryDetect {
            get {
                return ResourceManager.GetString("BatteryDetect", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Battery level status.
        /// </summary>
        public static string BatteryLevelStatus {
            get {
                return ResourceManager.GetString("BatteryLevelStatus", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Battery OK.
        /// </summary>
        public static string BatteryOK {
            get {
                return ResourceManager.GetString("BatteryOK", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Battery level low.
        /// </summary>
        public static string BATTERYWARNING {
            get {
                return ResourceManager.GetString("BATTERYWARNING", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Before EXIT set the speed limit.
        /// </summary>
        public static string BeforeEXIT {
            get {
                return ResourceManager.GetString("BeforeEXIT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Belgium.
        /// </summary>
        public static string Belgium {
            get {
                return ResourceManager.GetString("Belgium", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Bench Test.
        /// </summary>
        public static string BENCHTEST {
            get {
                return ResourceManager.GetString("BENCHTEST", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Bench test: X km per hour counters.
        /// </summary>
        public static string BenchTestCountryTacho {
            get {
                return ResourceManager.GetString("BenchTestCountryTacho", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Bench test kilometres per hour.
        /// </summary>
        public static string BenchTestDigital {
            get {
                return ResourceManager.GetString("BenchTestDigital", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Bench test: 1000 km/h scale.
        /// </summary>
        public static string BenchTestDigitalTacho {
            get {
                return ResourceManager.GetString("BenchTestDigitalTacho", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Bench test: = km/h scale.
        /// </summary>
        public static string BenchTestEqualsSpeedScale {
            get {
                return ResourceManager.GetString("BenchTestEqualsSpeedScale", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Programmaster II bench test failed.
        /// </summary>
        public static string BenchTestFailed {
            get {
                return ResourceManager.GetString("BenchTestFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Bench test failed! Unable to read the tachograph time after the configured duration..
        /// </summary>
        public static string BenchTestFailedTimeAfterStart {
            get {
                return ResourceManager.GetString("BenchTestFailedTimeAfterStart", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Bench test failed. The tachograph time is not valid after test..
        /// </summary>
        public static string BenchTestFailedTimeNotRead {
            get {
                return ResourceManager.GetString("BenchTestFailedTimeNotRead", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Bench test: km/h bench test.
        /// </summary>
        public static string BenchTestKmPerH {
            get {
                return ResourceManager.GetString("BenchTestKmPerH", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Programmaster II bench test complete.
        /// </summary>
        public static string BenchTestPassed {
            get {
                return ResourceManager.GetString("BenchTestPassed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Bench test: Tacho was set back by 1 hour.
        /// </summary>
        public static string BenchTestTacho {
            get {
                return ResourceManager.GetString("BenchTestTacho", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Benchtest type.
        /// </summary>
        public static string BenchtestType {
            get {
                return ResourceManager.GetString("BenchtestType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Bench test: Digital 01.
        /// </summary>
        public static string BenchUkDigital01 {
            get {
                return ResourceManager.GetString("BenchUkDigital01", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 5 wire voltage pedal.
        /// </summary>
        public static string berlingo_5WireVoltagePedal {
            get {
                return ResourceManager.GetString("berlingo_5WireVoltagePedal", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 6 Wire Current Pedal.
        /// </summary>
        public static string berlingo_6WireCurrentPedal {
            get {
                return ResourceManager.GetString("berlingo_6WireCurrentPedal", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to BT reset:.
        /// </summary>
        public static string BluetoothAndPortReset {
            get {
                return ResourceManager.GetString("BluetoothAndPortReset", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Bluetooth connection.
        /// </summary>
        public static string BluetoothConnection {
            get {
                return ResourceManager.GetString("BluetoothConnection", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Border crossing driver assistance.
        /// </summary>
        public static string BorderCrossingDriverAssistance {
            get {
                return ResourceManager.GetString("BorderCrossingDriverAssistance", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Border crossing latitude:.
        /// </summary>
        public static string BorderCrossingLatitude {
            get {
                return ResourceManager.GetString("BorderCrossingLatitude", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Border crossing longitude:.
        /// </summary>
        public static string BorderCrossingLongitude {
            get {
                return ResourceManager.GetString("BorderCrossingLongitude", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Border crossing time:.
        /// </summary>
        public static string BorderCrossingTime {
            get {
                return ResourceManager.GetString("BorderCrossingTime", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No reply for &lt; xx &gt; seconds.
        /// </summary>
        public static string BorderCrossingTimeout {
            get {
                return ResourceManager.GetString("BorderCrossingTimeout", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to &lt; x &gt; Brake Applies Per &lt; y &gt; Rst.
        /// </summary>
        public static string BrkPerRst {
            get {
                return ResourceManager.GetString("BrkPerRst", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to BT-50 4x2, 5 Speed With Rad.
        /// </summary>
        public static string bt_50_4x2_5Spd_WithRad {
            get {
                return ResourceManager.GetString("bt-50_4x2_5Spd_WithRad", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to BT-50 4x4, 5 speed.
        /// </summary>
        public static string bt_50_4x4_5Spd_WithRad {
            get {
                return ResourceManager.GetString("bt-50_4x4_5Spd_WithRad", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to BT-50, Automatic.
        /// </summary>
        public static string bt_50_Auto {
            get {
                return ResourceManager.GetString("bt-50_Auto", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to BT Link:.
        /// </summary>
        public static string BTEnable {
            get {
                return ResourceManager.GetString("BTEnable", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Bulgaria.
        /// </summary>
        public static string Bulgaria {
            get {
                return ResourceManager.GetString("Bulgaria", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Bus.
        /// </summary>
        public static string Bus {
            get {
                return ResourceManager.GetString("Bus", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Button Test.
        /// </summary>
        public static string ButtonTest {
            get {
                return ResourceManager.GetString("ButtonTest", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to C1 Pin Function:.
        /// </summary>
        public static string C1PinFunction {
            get {
                return ResourceManager.GetString("C1PinFunction", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to C2 Can Type.
        /// </summary>
        public static string C2CANType {
            get {
                return ResourceManager.GetString("C2CANType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to C3 Enabled.
        /// </summary>
        public static string C3ENABLED {
            get {
                return ResourceManager.GetString("C3ENABLED", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to C3 RPM test.
        /// </summary>
        public static string C3RPMTEST {
            get {
                return ResourceManager.GetString("C3RPMTEST", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to C3 Speed Factor:.
        /// </summary>
        public static string C3SpeedFactor {
            get {
                return ResourceManager.GetString("C3SpeedFactor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cable.
        /// </summary>
        public static string Cable {
            get {
                return ResourceManager.GetString("Cable", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Cable test.
        /// </summary>
        public static string CableTest {
            get {
                return ResourceManager.GetString("CableTest", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Calculate availability as break.
        /// </summary>
        public static string CalcAvailAsBreak {
            get {
                return ResourceManager.GetString("CalcAvailAsBreak", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Calculate availability as work.
        /// </summary>
        public static string CalcAvailAsWork {
            get {
                return ResourceManager.GetString("CalcAvailAsWork", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Calculating factor.
        /// </summary>
        public static string CalculatingFactor {
            get {
                return ResourceManager.GetString("CalculatingFactor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Verifying of calibration data will be performed..
        /// </summary>
        public static string CalculatingFactorProcess {
            get {
                return ResourceManager.GetString("CalculatingFactorProcess", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Calculating PPR and tyre circumference.
        /// </summary>
        public static string CalculatingPPR {
            get {
                return ResourceManager.GetString("CalculatingPPR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Calculating result.
        /// </summary>
        public static string CalculatingResult {
            get {
                return ResourceManager.GetString("CalculatingResult", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Calculating w factor.
        /// </summary>
        public static string CalculatingWFactor {
            get {
                return ResourceManager.GetString("CalculatingWFactor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Calibration developer K factor.
        /// </summary>
        public static string CalDevKFactor {
            get {
                return ResourceManager.GetString("CalDevKFactor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Last calibration date:.
        /// </summary>
        public static string CalibDate {
            get {
                return ResourceManager.GetString("CalibDate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Last calibration equip serial no:.
        /// </summary>
        public static string CalibEqSN {
            get {
                return ResourceManager.GetString("CalibEqSN", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Last calibration equip software no:.
        /// </summary>
        public static string CalibEqSWN {
            get {
                return ResourceManager.GetString("CalibEqSWN", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Last calibration identification:.
        /// </summary>
        public static string CalibIdent {
            get {
                return ResourceManager.GetString("CalibIdent", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Calibration.
        /// </summary>
        public static string Calibration {
            get {
                return ResourceManager.GetString("Calibration", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Calibration country:.
        /// </summary>
        public static string CalibrationCountry {
            get {
                return ResourceManager.GetString("CalibrationCountry", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to xx/xx/20xx.
        /// </summary>
        public static string CalibrationDate {
            get {
                return ResourceManager.GetString("CalibrationDate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Calibration due.
        /// </summary>
        public static string CalibrationDue {
            get {
                return ResourceManager.GetString("CalibrationDue", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to CAN1.
        /// </summary>
        public static string CAN1 {
            get {
                return ResourceManager.GetString("CAN1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to CAN1 Baud Rate:.
        /// </summary>
        public static string CAN1BaudRate {
            get {
                return ResourceManager.GetString("CAN1BaudRate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to CAN2.
        /// </summary>
        public static string CAN2 {
            get {
                return ResourceManager.GetString("CAN2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to CAN2 Baud Rate:.
        /// </summary>
        public static string CAN2BaudRate {
            get {
                return ResourceManager.GetString("CAN2BaudRate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to CAN2 On Per Off.
        /// </summary>
        public static string CAN2ONPerOFF {
            get {
                return ResourceManager.GetString("CAN2ONPerOFF", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to CAN2 Remote Download:.
        /// </summary>
        public static string CAN2RemoteDownload {
            get {
                return ResourceManager.GetString("CAN2RemoteDownload", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to CAN2 TC01 On Per Off:.
        /// </summary>
        public static string CAN2TC01OnPerOff {
            get {
                return ResourceManager.GetString("CAN2TC01OnPerOff", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to CAN2 TCO1:.
        /// </summary>
        public static string CAN2TCO1 {
            get {
                return ResourceManager.GetString("CAN2TCO1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to CAN2 Wakeup On D+:.
        /// </summary>
        public static string CAN2WakeUpOnD3 {
            get {
                return ResourceManager.GetString("CAN2WakeUpOnD3", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to CAN Answer Req Enable:.
        /// </summary>
        public static string CANAnswerReqEnable {
            get {
                return ResourceManager.GetString("CANAnswerReqEnable", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Can Answer Req Max:.
        /// </summary>
        public static string CanAnswerReqMax {
            get {
                return ResourceManager.GetString("CanAnswerReqMax", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Canbus Data.
        /// </summary>
        public static string CANBUSDATA {
            get {
                return ResourceManager.GetString("CANBUSDATA", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Canbus Data Menu.
        /// </summary>
        public static string CANBUSDATAMENU {
            get {
                return ResourceManager.GetString("CANBUSDATAMENU", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to CANbus Enabled.
        /// </summary>
        public static string CanbusEnabled {
            get {
                return ResourceManager.GetString("CanbusEnabled", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Canbus RPM.
        /// </summary>
        public static string CanbusRPM {
            get {
                return ResourceManager.GetString("CanbusRPM", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Canbus Speed.
        /// </summary>
        public static string CANBusSpeed {
            get {
                return ResourceManager.GetString("CANBusSpeed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Canbus Trans.
        /// </summary>
        public static string CANBUSTrans {
            get {
                return ResourceManager.GetString("CANBUSTrans", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to CANbus Type.
        /// </summary>
        public static string CanbusType {
            get {
                return ResourceManager.GetString("CanbusType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to CAN Dimm Mode.
        /// </summary>
        public static string CANDIMMMODE {
            get {
                return ResourceManager.GetString("CANDIMMMODE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Ext. Canbus Data.
        /// </summary>
        public static string CANDSRCDATA {
            get {
                return ResourceManager.GetString("CANDSRCDATA", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to CAN Enable on Canbus.
        /// </summary>
        public static string CANEnableOnACAN {
            get {
                return ResourceManager.GetString("CANEnableOnACAN", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to CAN Logging:.
        /// </summary>
        public static string CANLogging {
            get {
                return ResourceManager.GetString("CANLogging", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to CAN only.
        /// </summary>
        public static string CANONLY {
            get {
                return ResourceManager.GetString("CANONLY", resourceCulture);
            }
        }
        
        public static string CANResetQuitWarning {
            get {
                return ResourceManager.GetString("CANResetQuitWarning", resourceCulture);
            }
        }
        
        public static string CanTermination {
            get {
                return ResourceManager.GetString("CanTermination", resourceCulture);
            }
        }
        
        public static string CANTripReset {
            get {
                return ResourceManager.GetString("CANTripReset", resourceCulture);
            }
        }
        
        public static string CANWakeUp {
            get {
                return ResourceManager.GetString("CANWakeUp", resourceCulture);
            }
        }
        
        public static string CardAndVUDownloader {
            get {
                return ResourceManager.GetString("CardAndVUDownloader", resourceCulture);
            }
        }
        
        public static string CardConsecutiveIndex {
            get {
                return ResourceManager.GetString("CardConsecutiveIndex", resourceCulture);
            }
        }
        
        public static string CardDownload {
            get {
                return ResourceManager.GetString("CardDownload", resourceCulture);
            }
        }
        
        public static string CardDownloadResult {
            get {
                return ResourceManager.GetString("CardDownloadResult", resourceCulture);
            }
        }
        
        public static string CardHolder {
            get {
                return ResourceManager.GetString("CardHolder", resourceCulture);
            }
        }
        
        public static string CardProtocol {
            get {
                return ResourceManager.GetString("CardProtocol", resourceCulture);
            }
        }
        
        public static string CardReader {
            get {
                return ResourceManager.GetString("CardReader", resourceCulture);
            }
        }
        
        public static string CardRenewalIndex {
            get {
                return ResourceManager.GetString("CardRenewalIndex", resourceCulture);
            }
        }
        
        public static string CardReplacementIndex {
            get {
                return ResourceManager.GetString("CardReplacementIndex", resourceCulture);
            }
        }
        
        public static string CardType {
            get {
                return ResourceManager.GetString("CardType", resourceCulture);
            }
        }
        
        public static string CBTAutoDuty {
            get {
                return ResourceManager.GetString("CBTAutoDuty", resourceCulture);
            }
        }
        
        public static string CBTBenchTestComplete {
            get {
                return ResourceManager.GetString("CBTBenchTestComplete", resourceCulture);
            }
        }
        
        public static string CBTCheckChartRecordings {
            get {
                return ResourceManager.GetString("CBTCheckChartRecordings", resourceCulture);
            }
        }
        
        public static string CBTCheckTachographSettingsConnectDriveLeadSwitch {
            get {
                return ResourceManager.GetString("CBTCheckTachographSettingsConnectDriveLeadSwitch", resourceCulture);
            }
        }
        
        public static string CBTClockAndIllumination {
            get {
                return ResourceManager.GetString("CBTClockAndIllumination", resourceCulture);
            }
        }
        
        public static string CBTItIsAMandatoryRequirementToPerform {
            get {
                return ResourceManager.GetString("CBTItIsAMandatoryRequirementToPerform", resourceCulture);
            }
        }
        
        public static string CBTKFactorIsSetTo {
            get {
                return ResourceManager.GetString("CBTKFactorIsSetTo", resourceCulture);
            }
        }
        
        public static string CBTKmPerHForS {
            get {
                return ResourceManager.GetString("CBTKmPerHForS", resourceCulture);
            }
        }
        
        public static string CBTOpenTachographAndCheckChartToClock {
            get {
                return ResourceManager.GetString("CBTOpenTachographAndCheckChartToClock", resourceCulture);
            }
        }
        
        public static string CBTPrepChartsAndCloseTacho {
            get {
                return ResourceManager.GetString("CBTPrepChartsAndCloseTacho", resourceCulture);
            }
        }
        
        public static string CBTRecordingDuty {
            get {
                return ResourceManager.GetString("CBTRecordingDuty", resourceCulture);
            }
        }
        
        public static string CBTSendBothAutoDuty {
            get {
                return ResourceManager.GetString("CBTSendBothAutoDuty", resourceCulture);
            }
        }
        
        public static string CBTSendBothDriverAutoDuty {
            get {
                return ResourceManager.GetString("CBTSendBothDriverAutoDuty", resourceCulture);
            }
        }
        
        public static string CBTSendCrewAutoDuty {
            get {
                return ResourceManager.GetString("CBTSendCrewAutoDuty", resourceCulture);
            }
        }
        
        public static string CBTSendDriver1AutoDuty {
            get {
                return ResourceManager.GetString("CBTSendDriver1AutoDuty", resourceCulture);
            }
        }
        
        public static string CBTSendDriver2AutoDuty {
            get {
                return ResourceManager.GetString("CBTSendDriver2AutoDuty", resourceCulture);
            }
        }
        
        public static string CBTSendDriverAutoDuty {
            get {
                return ResourceManager.GetString("CBTSendDriverAutoDuty", resourceCulture);
            }
        }
        
        public static string CBTSetBothDriverDuty {
            get {
                return ResourceManager.GetString("CBTSetBothDriverDuty", resourceCulture);
            }
        }
        
        public static string CBTSetBothDuty {
            get {
                return ResourceManager.GetString("CBTSetBothDuty", resourceCulture);
            }
        }
        
        public static string CBTSetCrewDuty {
            get {
                return ResourceManager.GetString("CBTSetCrewDuty", resourceCulture);
            }
        }
        
        public static string CBTSetDriver1Duty {
            get {
                return ResourceManager.GetString("CBTSetDriver1Duty", resourceCulture);
            }
        }
        
        public static string CBTSetDriver2Duty {
            get {
                return ResourceManager.GetString("CBTSetDriver2Duty", resourceCulture);
            }
        }
        
        public static string CBTSetDriverDuty {
            get {
                return ResourceManager.GetString("CBTSetDriverDuty", resourceCulture);
            }
        }
        
        public static string CCAN {
            get {
                return ResourceManager.GetString("CCAN", resourceCulture);
            }
        }
        
        public static string CCANDiagnostics {
            get {
                return ResourceManager.GetString("CCANDiagnostics", resourceCulture);
            }
        }
        
        public static string CCANONLY {
            get {
                return ResourceManager.GetString("CCANONLY", resourceCulture);
            }
        }
        
        public static string CCANTCOEvents {
            get {
                return ResourceManager.GetString("CCANTCOEvents", resourceCulture);
            }
        }
        
        public static string CCANTCOStates {
            get {
                return ResourceManager.GetString("CCANTCOStates", resourceCulture);
            }
        }
        
        public static string CCANType {
            get {
                return ResourceManager.GetString("CCANType", resourceCulture);
            }
        }
        
        public static string ChartChange {
            get {
                return ResourceManager.GetString("ChartChange", resourceCulture);
            }
        }
        
        public static string ChartType {
            get {
                return ResourceManager.GetString("ChartType", resourceCulture);
            }
        }
        
        public static string ChassisIdEnabled {
            get {
                return ResourceManager.GetString("ChassisIdEnabled", resourceCulture);
            }
        }
        
        public static string CheckBacklight {
            get {
                return ResourceManager.GetString("CheckBacklight", resourceCulture);
            }
        }
        
        public static string CheckChart {
            get {
                return ResourceManager.GetString("CheckChart", resourceCulture);
            }
        }
        
        public static string CheckChartRec {
            get {
                return ResourceManager.GetString("CheckChartRec", resourceCulture);
            }
        }
        
        public static string CheckClock {
            get {
                return ResourceManager.GetString("CheckClock", resourceCulture);
            }
        }
        
        public static string CheckClockFor {
            get {
                return ResourceManager.GetString("CheckClockFor", resourceCulture);
            }
        }
        
        public static string CheckClockIs {
            get {
                return ResourceManager.GetString("CheckClockIs", resourceCulture);
            }
        }
        
        public static string CheckConnectionToECU {
            get {
                return ResourceManager.GetString("CheckConnectionToECU", resourceCulture);
            }
        }
        
        public static string CheckDSRCCAN {
            get {
                return ResourceManager.GetString("CheckDSRCCAN", resourceCulture);
            }
        }
        
        public static string CheckEquipmentAndRestartTest {
            get {
                return ResourceManager.GetString("CheckEquipmentAndRestartTest", resourceCulture);
            }
        }
        
        public static string CheckForUpdates {
            get {
                return ResourceManager.GetString("CheckForUpdates", resourceCulture);
            }
        }
        
        public static string CheckForUpgrades {
            get {
                return ResourceManager.GetString("CheckForUpgrades", resourceCulture);
            }
        }
        
        public static string CheckingData {
            get {
                return ResourceManager.GetString("CheckingData", resourceCulture);
            }
        }
        
        public static string CheckingTacho {
            get {
                return ResourceManager.GetString("CheckingTacho", resourceCulture);
            }
        }
        
        public static string CheckInternetConnection {
            get {
                return ResourceManager.GetString("CheckInternetConnection", resourceCulture);
            }
        }
        
        public static string CheckNeedle {
            get {
                return ResourceManager.GetString("CheckNeedle", resourceCulture);
            }
        }
    }
}
