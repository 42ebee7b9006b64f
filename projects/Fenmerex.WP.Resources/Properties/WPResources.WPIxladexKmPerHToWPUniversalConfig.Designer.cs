namespace Fenmerex.WP.Resources.Properties {
    using System;
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    public partial class WPResources {
        
        /// <summary>
        ///   Looks up a localized string similar to km/h for s_VerifyTachoSpeedAndCheck.
        /// </summary>
        public static string WPIxladexKmPerHForSVerifyTachoSpeedAndCheck {
            get {
                return ResourceManager.GetString("WPIxladexKmPerHForSVerifyTachoSpeedAndCheck", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to L Average.
        /// </summary>
        public static string WPIxladexLAverage {
            get {
                return ResourceManager.GetString("WPIxladexLAverage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to L Front.
        /// </summary>
        public static string WPIxladexLFront {
            get {
                return ResourceManager.GetString("WPIxladexLFront", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to L Front Left Ave.
        /// </summary>
        public static string WPIxladexLFrontLeftAve {
            get {
                return ResourceManager.GetString("WPIxladexLFrontLeftAve", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to L Front Right Ave.
        /// </summary>
        public static string WPIxladexLFrontRightAve {
            get {
                return ResourceManager.GetString("WPIxladexLFrontRightAve", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Linear Factor.
        /// </summary>
        public static string WPIxladexLinearFactor {
            get {
                return ResourceManager.GetString("WPIxladexLinearFactor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Please Stop Before Accelerating.
        /// </summary>
        public static string WPIxladexLowSpeedActiveWarningMessage {
            get {
                return ResourceManager.GetString("WPIxladexLowSpeedActiveWarningMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to L Rear.
        /// </summary>
        public static string WPIxladexLRear {
            get {
                return ResourceManager.GetString("WPIxladexLRear", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to L Rear Left Ave.
        /// </summary>
        public static string WPIxladexLRearLeftAve {
            get {
                return ResourceManager.GetString("WPIxladexLRearLeftAve", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to L Rear Right Ave.
        /// </summary>
        public static string WPIxladexLRearRightAve {
            get {
                return ResourceManager.GetString("WPIxladexLRearRightAve", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Measure Automatic W.
        /// </summary>
        public static string WPIxladexMeasureAutomaticW {
            get {
                return ResourceManager.GetString("WPIxladexMeasureAutomaticW", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Measure Circumference.
        /// </summary>
        public static string WPIxladexMeasureCircumference {
            get {
                return ResourceManager.GetString("WPIxladexMeasureCircumference", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Measure Low Speed.
        /// </summary>
        public static string WPIxladexMeasureLowSpeed {
            get {
                return ResourceManager.GetString("WPIxladexMeasureLowSpeed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Measure Manual W.
        /// </summary>
        public static string WPIxladexMeasureManualW {
            get {
                return ResourceManager.GetString("WPIxladexMeasureManualW", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Measure L.
        /// </summary>
        public static string WPIxladexMeasureTheL {
            get {
                return ResourceManager.GetString("WPIxladexMeasureTheL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Measure W.
        /// </summary>
        public static string WPIxladexMeasureTheW {
            get {
                return ResourceManager.GetString("WPIxladexMeasureTheW", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Measuring.
        /// </summary>
        public static string WPIxladexMeasuring {
            get {
                return ResourceManager.GetString("WPIxladexMeasuring", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Memorised Values.
        /// </summary>
        public static string WPIxladexMemorisedValues {
            get {
                return ResourceManager.GetString("WPIxladexMemorisedValues", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to New Measurement.
        /// </summary>
        public static string WPIxladexNewMeasurement {
            get {
                return ResourceManager.GetString("WPIxladexNewMeasurement", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Pause Run.
        /// </summary>
        public static string WPIxladexPauseRun {
            get {
                return ResourceManager.GetString("WPIxladexPauseRun", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to PIN storage.
        /// </summary>
        public static string WPIxladexPinStorage {
            get {
                return ResourceManager.GetString("WPIxladexPinStorage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Please enter W reference.
        /// </summary>
        public static string WPIxladexPleaseEnterWReference {
            get {
                return ResourceManager.GetString("WPIxladexPleaseEnterWReference", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Please Stop Before Eject.
        /// </summary>
        public static string WPIxladexPleaseStopBeforeEject {
            get {
                return ResourceManager.GetString("WPIxladexPleaseStopBeforeEject", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Program the tachograph.
        /// </summary>
        public static string WPIxladexProgramTheTachograph {
            get {
                return ResourceManager.GetString("WPIxladexProgramTheTachograph", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Pulses.
        /// </summary>
        public static string WPIxladexPul {
            get {
                return ResourceManager.GetString("WPIxladexPul", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Record the speed.
        /// </summary>
        public static string WPIxladexRecordTheSpeed {
            get {
                return ResourceManager.GetString("WPIxladexRecordTheSpeed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Reset.
        /// </summary>
        public static string WPIxladexReset {
            get {
                return ResourceManager.GetString("WPIxladexReset", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Results.
        /// </summary>
        public static string WPIxladexResults {
            get {
                return ResourceManager.GetString("WPIxladexResults", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to RR Correction factor disabled.
        /// </summary>
        public static string WPIxladexRRCorrectionFactorDisabled {
            get {
                return ResourceManager.GetString("WPIxladexRRCorrectionFactorDisabled", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to RR requires calibration every 1000 km!.
        /// </summary>
        public static string WPIxladexRRRequiresCalibration {
            get {
                return ResourceManager.GetString("WPIxladexRRRequiresCalibration", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to RR Factor.
        /// </summary>
        public static string WPIxladexRRSubMenu {
            get {
                return ResourceManager.GetString("WPIxladexRRSubMenu", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Save Calibration Values.
        /// </summary>
        public static string WPIxladexSaveCalibrationValues {
            get {
                return ResourceManager.GetString("WPIxladexSaveCalibrationValues", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Save Speed File.
        /// </summary>
        public static string WPIxladexSaveSpeedFile {
            get {
                return ResourceManager.GetString("WPIxladexSaveSpeedFile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Save values.
        /// </summary>
        public static string WPIxladexSaveValues {
            get {
                return ResourceManager.GetString("WPIxladexSaveValues", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Please select the axle configuration.
        /// </summary>
        public static string WPIxladexSelectAxleConfiguration {
            get {
                return ResourceManager.GetString("WPIxladexSelectAxleConfiguration", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Selected Tyre Size.
        /// </summary>
        public static string WPIxladexSelectedTyreSize {
            get {
                return ResourceManager.GetString("WPIxladexSelectedTyreSize", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Selected Vehicle Weight.
        /// </summary>
        public static string WPIxladexSelectedVehicleWeight {
            get {
                return ResourceManager.GetString("WPIxladexSelectedVehicleWeight", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Please select tyre size.
        /// </summary>
        public static string WPIxladexSelectTyreSize {
            get {
                return ResourceManager.GetString("WPIxladexSelectTyreSize", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Please select vehicle weight.
        /// </summary>
        public static string WPIxladexSelectVehicleWeight {
            get {
                return ResourceManager.GetString("WPIxladexSelectVehicleWeight", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Sensor Pulses.
        /// </summary>
        public static string WPIxladexSensorPulses {
            get {
                return ResourceManager.GetString("WPIxladexSensorPulses", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Single Axle.
        /// </summary>
        public static string WPIxladexSingleAxle {
            get {
                return ResourceManager.GetString("WPIxladexSingleAxle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Specific Factor.
        /// </summary>
        public static string WPIxladexSpecificFactor {
            get {
                return ResourceManager.GetString("WPIxladexSpecificFactor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Speed &amp; Distance.
        /// </summary>
        public static string WPIxladexSpeedAndDistance {
            get {
                return ResourceManager.GetString("WPIxladexSpeedAndDistance", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Speed Recording.
        /// </summary>
        public static string WPIxladexSpeedRecording {
            get {
                return ResourceManager.GetString("WPIxladexSpeedRecording", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Speed Test.
        /// </summary>
        public static string WPIxladexSpeedTest {
            get {
                return ResourceManager.GetString("WPIxladexSpeedTest", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Speed W &amp; L.
        /// </summary>
        public static string WPIxladexSpeedWAndL {
            get {
                return ResourceManager.GetString("WPIxladexSpeedWAndL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Stabilise the speed
        ///then press measure.
        /// </summary>
        public static string WPIxladexStabiliseTheSpeedMessage {
            get {
                return ResourceManager.GetString("WPIxladexStabiliseTheSpeedMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Start Speed Of.
        /// </summary>
        public static string WPIxladexStartSpeedOf {
            get {
                return ResourceManager.GetString("WPIxladexStartSpeedOf", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Start / Stop.
        /// </summary>
        public static string WPIxladexStartStop {
            get {
                return ResourceManager.GetString("WPIxladexStartStop", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Start the odometer test.
        /// </summary>
        public static string WPIxladexStartTheOdometerTest {
            get {
                return ResourceManager.GetString("WPIxladexStartTheOdometerTest", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Status.
        /// </summary>
        public static string WPIxladexStatus {
            get {
                return ResourceManager.GetString("WPIxladexStatus", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Take Odometer Reading.
        /// </summary>
        public static string WPIxladexTakeOdometerReading {
            get {
                return ResourceManager.GetString("WPIxladexTakeOdometerReading", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Test Auto.
        /// </summary>
        public static string WPIxladexTestAuto {
            get {
                return ResourceManager.GetString("WPIxladexTestAuto", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Testing clock. Please wait......
        /// </summary>
        public static string WPIxladexTestingClockPleaseWait {
            get {
                return ResourceManager.GetString("WPIxladexTestingClockPleaseWait", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Test Manual.
        /// </summary>
        public static string WPIxladexTestManual {
            get {
                return ResourceManager.GetString("WPIxladexTestManual", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Test Odometer.
        /// </summary>
        public static string WPIxladexTestOdometer {
            get {
                return ResourceManager.GetString("WPIxladexTestOdometer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Test of activities.
        /// </summary>
        public static string WPIxladexTestOfActivities {
            get {
                return ResourceManager.GetString("WPIxladexTestOfActivities", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Test Semi-Automatic.
        /// </summary>
        public static string WPIxladexTestSemiAutomatic {
            get {
                return ResourceManager.GetString("WPIxladexTestSemiAutomatic", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Test the clock.
        /// </summary>
        public static string WPIxladexTestTheClock {
            get {
                return ResourceManager.GetString("WPIxladexTestTheClock", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Test the watch of the tachograph.
        /// </summary>
        public static string WPIxladexTestTheWatchOfTheTachograph {
            get {
                return ResourceManager.GetString("WPIxladexTestTheWatchOfTheTachograph", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Test 0-60.
        /// </summary>
        public static string WPIxladexTestZeroSixtyZero {
            get {
                return ResourceManager.GetString("WPIxladexTestZeroSixtyZero", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Time &amp; Date (UTC):.
        /// </summary>
        public static string WPIxladexTimeAndDateUTC {
            get {
                return ResourceManager.GetString("WPIxladexTimeAndDateUTC", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Track Length (Meter).
        /// </summary>
        public static string WPIxladexTrackLength {
            get {
                return ResourceManager.GetString("WPIxladexTrackLength", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 225.
        /// </summary>
        public static string WPIxladexTyreSize1 {
            get {
                return ResourceManager.GetString("WPIxladexTyreSize1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 235.
        /// </summary>
        public static string WPIxladexTyreSize2 {
            get {
                return ResourceManager.GetString("WPIxladexTyreSize2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 245.
        /// </summary>
        public static string WPIxladexTyreSize3 {
            get {
                return ResourceManager.GetString("WPIxladexTyreSize3", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 255.
        /// </summary>
        public static string WPIxladexTyreSize4 {
            get {
                return ResourceManager.GetString("WPIxladexTyreSize4", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 270.
        /// </summary>
        public static string WPIxladexTyreSize5 {
            get {
                return ResourceManager.GetString("WPIxladexTyreSize5", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 285.
        /// </summary>
        public static string WPIxladexTyreSize6 {
            get {
                return ResourceManager.GetString("WPIxladexTyreSize6", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 315.
        /// </summary>
        public static string WPIxladexTyreSize7 {
            get {
                return ResourceManager.GetString("WPIxladexTyreSize7", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Validate the odometer?.
        /// </summary>
        public static string WPIxladexValidateTheOdometer {
            get {
                return ResourceManager.GetString("WPIxladexValidateTheOdometer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Value Selected.
        /// </summary>
        public static string WPIxladexValueSelected {
            get {
                return ResourceManager.GetString("WPIxladexValueSelected", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 1.0.
        /// </summary>
        public static string WPIxladexVehicleWeight1 {
            get {
                return ResourceManager.GetString("WPIxladexVehicleWeight1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 2.0.
        /// </summary>
        public static string WPIxladexVehicleWeight2 {
            get {
                return ResourceManager.GetString("WPIxladexVehicleWeight2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to 3.0.
        /// </summary>
        public static string WPIxladexVehicleWeight3 {
            get {
                return ResourceManager.GetString("WPIxladexVehicleWeight3", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to &gt;=4.0.
        /// </summary>
        public static string WPIxladexVehicleWeight4 {
            get {
                return ResourceManager.GetString("WPIxladexVehicleWeight4", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Verification.
        /// </summary>
        public static string WPIxladexVerification {
            get {
                return ResourceManager.GetString("WPIxladexVerification", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Please verify the size of the wheel with the table. If the size is wrong ,measure the odometer again..
        /// </summary>
        public static string WPIxladexVerifyWheelSizeMessage {
            get {
                return ResourceManager.GetString("WPIxladexVerifyWheelSizeMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to W.
        /// </summary>
        public static string WPIxladexW {
            get {
                return ResourceManager.GetString("WPIxladexW", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to W Average.
        /// </summary>
        public static string WPIxladexWAverage {
            get {
                return ResourceManager.GetString("WPIxladexWAverage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to W Average +1.
        /// </summary>
        public static string WPIxladexWAveragePlus1 {
            get {
                return ResourceManager.GetString("WPIxladexWAveragePlus1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to W difference more than.
        /// </summary>
        public static string WPIxladexWDifferenceMoreThan {
            get {
                return ResourceManager.GetString("WPIxladexWDifferenceMoreThan", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Photocell Test.
        /// </summary>
        public static string WPPhotocellTest {
            get {
                return ResourceManager.GetString("WPPhotocellTest", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Photocell Test Status.
        /// </summary>
        public static string WPPhotocellTestStatus {
            get {
                return ResourceManager.GetString("WPPhotocellTestStatus", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to PIN accepted.
        /// </summary>
        public static string WPPinAccepted {
            get {
                return ResourceManager.GetString("WPPinAccepted", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Pin the map.
        /// </summary>
        public static string WPPinTheMap {
            get {
                return ResourceManager.GetString("WPPinTheMap", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Place Pin.
        /// </summary>
        public static string WPPlacePin {
            get {
                return ResourceManager.GetString("WPPlacePin", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Place Pin Instructions.
        /// </summary>
        public static string WPPlacePinInstructions {
            get {
                return ResourceManager.GetString("WPPlacePinInstructions", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Plaque.
        /// </summary>
        public static string WPPlaque {
            get {
                return ResourceManager.GetString("WPPlaque", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Please Complete All Entries.
        /// </summary>
        public static string WPPleaseCompleteAllEntries {
            get {
                return ResourceManager.GetString("WPPleaseCompleteAllEntries", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Please enter distance.
        /// </summary>
        public static string WPPleaseEnterDistance {
            get {
                return ResourceManager.GetString("WPPleaseEnterDistance", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Please enter error percentage.
        /// </summary>
        public static string WPPleaseEnterErrorPercentage {
            get {
                return ResourceManager.GetString("WPPleaseEnterErrorPercentage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Please insert WSCard into Tacho.
        /// </summary>
        public static string WPPleaseInsertWSCardIntoTacho {
            get {
                return ResourceManager.GetString("WPPleaseInsertWSCardIntoTacho", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Please Reset PAN CHAN.
        /// </summary>
        public static string WPPleaseResetPanChan {
            get {
                return ResourceManager.GetString("WPPleaseResetPanChan", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Please Select Brake.
        /// </summary>
        public static string WPPleaseSelectBrake {
            get {
                return ResourceManager.GetString("WPPleaseSelectBrake", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Please Select Tariffs.
        /// </summary>
        public static string WPPleaseSelectTariffs {
            get {
                return ResourceManager.GetString("WPPleaseSelectTariffs", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Please ensure that the Tacho/s are connected/wired, Working and the current time is within the Gps limits.
        ///Attempting to start now.
        /// </summary>
        public static string WPPleaseTachoIsConnWired {
            get {
                return ResourceManager.GetString("WPPleaseTachoIsConnWired", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Power Management.
        /// </summary>
        public static string WPPowerManagement {
            get {
                return ResourceManager.GetString("WPPowerManagement", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Predicted Life.
        /// </summary>
        public static string WPPredictedLife {
            get {
                return ResourceManager.GetString("WPPredictedLife", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Press Home to exit.
        /// </summary>
        public static string WPPressHomeToExit {
            get {
                return ResourceManager.GetString("WPPressHomeToExit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Press Next to Continue.
        /// </summary>
        public static string WPPressNextToContinue {
            get {
                return ResourceManager.GetString("WPPressNextToContinue", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Press to cap data point.
        /// </summary>
        public static string WPPressToCapDataPoint {
            get {
                return ResourceManager.GetString("WPPressToCapDataPoint", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Press to Configure Tariffs.
        /// </summary>
        public static string WPPressToConfigureTariffs {
            get {
                return ResourceManager.GetString("WPPressToConfigureTariffs", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Press to Continue.
        /// </summary>
        public static string WPPressToContinue {
            get {
                return ResourceManager.GetString("WPPressToContinue", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Press to Print Label.
        /// </summary>
        public static string WPPressToPrintLabel {
            get {
                return ResourceManager.GetString("WPPressToPrintLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Press to print or Home to exit.
        /// </summary>
        public static string WPPressToPrintOrHomeToExit {
            get {
                return ResourceManager.GetString("WPPressToPrintOrHomeToExit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Press to Set Tariffs.
        /// </summary>
        public static string WPPressToSetTariffs {
            get {
                return ResourceManager.GetString("WPPressToSetTariffs", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Press to start.
        /// </summary>
        public static string WPPressToStart {
            get {
                return ResourceManager.GetString("WPPressToStart", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Press to start distance test.
        /// </summary>
        public static string WPPressToStartDistanceTest {
            get {
                return ResourceManager.GetString("WPPressToStartDistanceTest", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Press when odo reaches the distance.
        /// </summary>
        public static string WPPressWhenOdoReachesDist {
            get {
                return ResourceManager.GetString("WPPressWhenOdoReachesDist", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Problems Persist.
        /// </summary>
        public static string WPProblemPers {
            get {
                return ResourceManager.GetString("WPProblemPers", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Product Key.
        /// </summary>
        public static string WPProductKey {
            get {
                return ResourceManager.GetString("WPProductKey", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Product Key Accepted.
        /// </summary>
        public static string WPProductKeyAccepted {
            get {
                return ResourceManager.GetString("WPProductKeyAccepted", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Product Key decryption failed.
        /// </summary>
        public static string WPProductKeyDecryptionFailed {
            get {
                return ResourceManager.GetString("WPProductKeyDecryptionFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Product Key ID mismatch.
        /// </summary>
        public static string WPProductKeyIdMismatch {
            get {
                return ResourceManager.GetString("WPProductKeyIdMismatch", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Product Key Serial Number mismatch.
        /// </summary>
        public static string WPProductKeySerialMismatch {
            get {
                return ResourceManager.GetString("WPProductKeySerialMismatch", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Programming.
        /// </summary>
        public static string WPProgramming {
            get {
                return ResourceManager.GetString("WPProgramming", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to pulses per engine rev.
        /// </summary>
        public static string WPPulsesPerEngineRev {
            get {
                return ResourceManager.GetString("WPPulsesPerEngineRev", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Qr Code Entry.
        /// </summary>
        public static string WPQrCodeEntry {
            get {
                return ResourceManager.GetString("WPQrCodeEntry", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to QR Code =.
        /// </summary>
        public static string WPQRCodeEquals {
            get {
                return ResourceManager.GetString("WPQRCodeEquals", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to QR Code Scanner.
        /// </summary>
        public static string WPQRCodeScanner {
            get {
                return ResourceManager.GetString("WPQRCodeScanner", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Decreasing speed until stop. Receiving Pulses to plot Pul/W graph. [{0}].
        /// </summary>
        public static string WPReceivingPulsesToPointParam {
            get {
                return ResourceManager.GetString("WPReceivingPulsesToPointParam", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Reconnect Dongle.
        /// </summary>
        public static string WPReconnectDongle {
            get {
                return ResourceManager.GetString("WPReconnectDongle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Reference Value.
        /// </summary>
        public static string WPReferenceValue {
            get {
                return ResourceManager.GetString("WPReferenceValue", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Release Brake.
        /// </summary>
        public static string WPReleaseBrake {
            get {
                return ResourceManager.GetString("WPReleaseBrake", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Remove the Front Cable to Test.
        /// </summary>
        public static string WPRemFrontCableFitTest {
            get {
                return ResourceManager.GetString("WPRemFrontCableFitTest", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Remove Front Dongle.
        /// </summary>
        public static string WPRemFrontDongle {
            get {
                return ResourceManager.GetString("WPRemFrontDongle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Remote Download Parameters.
        /// </summary>
        public static string WPRemoteDownloadParameters {
            get {
                return ResourceManager.GetString("WPRemoteDownloadParameters", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Remove Front Dongle.
        /// </summary>
        public static string WPRemoveFrontDongle {
            get {
                return ResourceManager.GetString("WPRemoveFrontDongle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Reserved.
        /// </summary>
        public static string WPReserved {
            get {
                return ResourceManager.GetString("WPReserved", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Restart later.
        /// </summary>
        public static string WPRestartLater {
            get {
                return ResourceManager.GetString("WPRestartLater", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Restart Now.
        /// </summary>
        public static string WPRestartNow {
            get {
                return ResourceManager.GetString("WPRestartNow", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Restart Required.
        /// </summary>
        public static string WPRestartRequired {
            get {
                return ResourceManager.GetString("WPRestartRequired", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Restore factory settings.
        /// </summary>
        public static string WPRestoreFactorySettings {
            get {
                return ResourceManager.GetString("WPRestoreFactorySettings", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Results.
        /// </summary>
        public static string WPResult {
            get {
                return ResourceManager.GetString("WPResult", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Revs.
        /// </summary>
        public static string WPRevs {
            get {
                return ResourceManager.GetString("WPRevs", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Revs Bands Events.
        /// </summary>
        public static string WPRevsBandsEvents {
            get {
                return ResourceManager.GetString("WPRevsBandsEvents", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Revs Calibration Data.
        /// </summary>
        public static string WPRevsCalibrationData {
            get {
                return ResourceManager.GetString("WPRevsCalibrationData", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Right Front Wheel (Press Next to skip).
        /// </summary>
        public static string WPRightFrontWheel_h1 {
            get {
                return ResourceManager.GetString("WPRightFrontWheel_h1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Right Front Wheel (Press Skip to cancel left front wheel) .
        /// </summary>
        public static string WPRightFrontWheel_h2 {
            get {
                return ResourceManager.GetString("WPRightFrontWheel_h2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Right Front Wheel.
        /// </summary>
        public static string WPRightFrontWheel_radius {
            get {
                return ResourceManager.GetString("WPRightFrontWheel_radius", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Right Rear Wheel (Press Next to skip).
        /// </summary>
        public static string WPRightRearWheel_h1 {
            get {
                return ResourceManager.GetString("WPRightRearWheel_h1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Right Rear Wheel (Press Skip to cancel left rear wheel).
        /// </summary>
        public static string WPRightRearWheel_h2 {
            get {
                return ResourceManager.GetString("WPRightRearWheel_h2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Right Rear Wheel.
        /// </summary>
        public static string WPRightRearWheel_radius {
            get {
                return ResourceManager.GetString("WPRightRearWheel_radius", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Right Wheel.
        /// </summary>
        public static string WPRightWheel {
            get {
                return ResourceManager.GetString("WPRightWheel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to RMS.
        /// </summary>
        public static string WPRMS {
            get {
                return ResourceManager.GetString("WPRMS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Rollingroad.
        /// </summary>
        public static string WPRollingRoad {
            get {
                return ResourceManager.GetString("WPRollingRoad", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Rollingroad Brake.
        /// </summary>
        public static string WPRollingRoadBrake {
            get {
                return ResourceManager.GetString("WPRollingRoadBrake", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to RollingRoad.
        /// </summary>
        public static string WPRollingRoadUpperCase {
            get {
                return ResourceManager.GetString("WPRollingRoadUpperCase", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Română.
        /// </summary>
        public static string WPRomanian {
            get {
                return ResourceManager.GetString("WPRomanian", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to RSL/DIL Switch.
        /// </summary>
        public static string WPRSLDILSwitch {
            get {
                return ResourceManager.GetString("WPRSLDILSwitch", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to RSL Speed.
        /// </summary>
        public static string WPRSLSpeed {
            get {
                return ResourceManager.GetString("WPRSLSpeed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Runs.
        /// </summary>
        public static string WPRuns {
            get {
                return ResourceManager.GetString("WPRuns", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Save Results.
        /// </summary>
        public static string WPSaveResults {
            get {
                return ResourceManager.GetString("WPSaveResults", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Scale Type.
        /// </summary>
        public static string WPScaleType {
            get {
                return ResourceManager.GetString("WPScaleType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Scan.
        /// </summary>
        public static string WPScan {
            get {
                return ResourceManager.GetString("WPScan", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Scan Cancelled.
        /// </summary>
        public static string WPScanCancelled {
            get {
                return ResourceManager.GetString("WPScanCancelled", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Scanning.
        /// </summary>
        public static string WPScanning {
            get {
                return ResourceManager.GetString("WPScanning", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Screen Brightness.
        /// </summary>
        public static string WPScreenBrightness {
            get {
                return ResourceManager.GetString("WPScreenBrightness", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Screen Off.
        /// </summary>
        public static string WPScreenOff {
            get {
                return ResourceManager.GetString("WPScreenOff", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to SE5000 CS.
        /// </summary>
        public static string WPSE5000CS {
            get {
                return ResourceManager.GetString("WPSE5000CS", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to SE5000 Revision.
        /// </summary>
        public static string WPSE5000Revision {
            get {
                return ResourceManager.GetString("WPSE5000Revision", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Seal Number.
        /// </summary>
        public static string WPSealNumber {
            get {
                return ResourceManager.GetString("WPSealNumber", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Seal Record.
        /// </summary>
        public static string WPSealRecord {
            get {
                return ResourceManager.GetString("WPSealRecord", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Seal Record Entry.
        /// </summary>
        public static string WPSealRecordEntry {
            get {
                return ResourceManager.GetString("WPSealRecordEntry", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Seal Serial Number in use.
        /// </summary>
        public static string WPSealSerialNumberInUse {
            get {
                return ResourceManager.GetString("WPSealSerialNumberInUse", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Search.
        /// </summary>
        public static string WPSearch {
            get {
                return ResourceManager.GetString("WPSearch", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to  s Timer.
        /// </summary>
        public static string WPSecondOdometer {
            get {
                return ResourceManager.GetString("WPSecondOdometer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Seconds Timer.
        /// </summary>
        public static string WPSeconds {
            get {
                return ResourceManager.GetString("WPSeconds", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select SE5000 Revision.
        /// </summary>
        public static string WPSelectSE5000Revision {
            get {
                return ResourceManager.GetString("WPSelectSE5000Revision", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Self Test.
        /// </summary>
        public static string WPSelfTest {
            get {
                return ResourceManager.GetString("WPSelfTest", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Sending Current Time.
        /// </summary>
        public static string WPSendingCurrentTime {
            get {
                return ResourceManager.GetString("WPSendingCurrentTime", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Send Setting To Unit.
        /// </summary>
        public static string WPSendSettingToUnit {
            get {
                return ResourceManager.GetString("WPSendSettingToUnit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Sensor Divider.
        /// </summary>
        public static string WPSensorDivider {
            get {
                return ResourceManager.GetString("WPSensorDivider", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Sensor Information.
        /// </summary>
        public static string WPSensorInformation {
            get {
                return ResourceManager.GetString("WPSensorInformation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Sensor Settings.
        /// </summary>
        public static string WPSensorSettings {
            get {
                return ResourceManager.GetString("WPSensorSettings", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Српски.
        /// </summary>
        public static string WPSerbian {
            get {
                return ResourceManager.GetString("WPSerbian", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Serial #.
        /// </summary>
        public static string WPSerialNum {
            get {
                return ResourceManager.GetString("WPSerialNum", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Set Speed Factor.
        /// </summary>
        public static string WPSetSpeedFactor {
            get {
                return ResourceManager.GetString("WPSetSpeedFactor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Settings &amp; Service Parameters.
        /// </summary>
        public static string WPSettingsandServiceParameters {
            get {
                return ResourceManager.GetString("WPSettingsandServiceParameters", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Setting Time To 0.
        /// </summary>
        public static string WPSettingTimeTo0 {
            get {
                return ResourceManager.GetString("WPSettingTimeTo0", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Setting Will Be Sent To Unit.
        /// </summary>
        public static string WPSettingWillBeSentToUnit {
            get {
                return ResourceManager.GetString("WPSettingWillBeSentToUnit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Setup.
        /// </summary>
        public static string WPSetup {
            get {
                return ResourceManager.GetString("WPSetup", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Setup Month Quota.
        /// </summary>
        public static string WPSetupMonthQuota {
            get {
                return ResourceManager.GetString("WPSetupMonthQuota", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Setups remaining this month =.
        /// </summary>
        public static string WPSetupsRemainingMonth {
            get {
                return ResourceManager.GetString("WPSetupsRemainingMonth", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Sleep Mode.
        /// </summary>
        public static string WPSleepMode {
            get {
                return ResourceManager.GetString("WPSleepMode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Slovenčina.
        /// </summary>
        public static string WPSlovak {
            get {
                return ResourceManager.GetString("WPSlovak", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Slovenian.
        /// </summary>
        public static string WPSlovenian {
            get {
                return ResourceManager.GetString("WPSlovenian", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Snipping Tool.
        /// </summary>
        public static string WPSnippingTool {
            get {
                return ResourceManager.GetString("WPSnippingTool", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Español.
        /// </summary>
        public static string WPSpanish {
            get {
                return ResourceManager.GetString("WPSpanish", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Speed.
        /// </summary>
        public static string WPSpeed {
            get {
                return ResourceManager.GetString("WPSpeed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Speed Mean filter Disabled!
        ///Test results may be innacurate!.
        /// </summary>
        public static string WPSpeedMeanFilterWarning {
            get {
                return ResourceManager.GetString("WPSpeedMeanFilterWarning", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Speed Mean filter Disabled!
        ///Continue?.
        /// </summary>
        public static string WPSpeedMeanFilterWarning1 {
            get {
                return ResourceManager.GetString("WPSpeedMeanFilterWarning1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to SRE External.
        /// </summary>
        public static string WPSREExternal {
            get {
                return ResourceManager.GetString("WPSREExternal", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Start Photocell Test.
        /// </summary>
        public static string WPStartPhotocellTest {
            get {
                return ResourceManager.GetString("WPStartPhotocellTest", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Fenmerex.
        /// </summary>
        public static string WPFenmerex {
            get {
                return ResourceManager.GetString("WPFenmerex", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Svenska.
        /// </summary>
        public static string WPSwedish {
            get {
                return ResourceManager.GetString("WPSwedish", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Switch on Photocell.
        /// </summary>
        public static string WPSwitchOnPhotocell {
            get {
                return ResourceManager.GetString("WPSwitchOnPhotocell", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Tacho Additional Parameters.
        /// </summary>
        public static string WPTachoAdditionalParameters {
            get {
                return ResourceManager.GetString("WPTachoAdditionalParameters", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Tachograph.
        /// </summary>
        public static string WPTachograph {
            get {
                return ResourceManager.GetString("WPTachograph", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Tachograph Calibration.
        /// </summary>
        public static string WPTachographCalibration {
            get {
                return ResourceManager.GetString("WPTachographCalibration", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Tachograph Specific Parameters.
        /// </summary>
        public static string WPTachographSpecificParameters {
            get {
                return ResourceManager.GetString("WPTachographSpecificParameters", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Tacho Main Parameters.
        /// </summary>
        public static string WPTachoMainParameters {
            get {
                return ResourceManager.GetString("WPTachoMainParameters", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Enter Pin manual entry/s starting from 1.
        /// </summary>
        public static string WPTachoPinManualEntriesPrompt {
            get {
                return ResourceManager.GetString("WPTachoPinManualEntriesPrompt", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Tacho Seal Parameters.
        /// </summary>
        public static string WPTachoSealParameters {
            get {
                return ResourceManager.GetString("WPTachoSealParameters", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Taximeter Serial Number.
        /// </summary>
        public static string WPTaximeterSerialNumber {
            get {
                return ResourceManager.GetString("WPTaximeterSerialNumber", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to TDOP.
        /// </summary>
        public static string WPTDOP {
            get {
                return ResourceManager.GetString("WPTDOP", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Test Value.
        /// </summary>
        public static string WPTestValue {
            get {
                return ResourceManager.GetString("WPTestValue", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Time.
        /// </summary>
        public static string WPTime {
            get {
                return ResourceManager.GetString("WPTime", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Time Adjustment.
        /// </summary>
        public static string WPTimeAdjustment {
            get {
                return ResourceManager.GetString("WPTimeAdjustment", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Time Of Change.
        /// </summary>
        public static string WPTimeOfChange {
            get {
                return ResourceManager.GetString("WPTimeOfChange", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Time only Fix.
        /// </summary>
        public static string WPTimeOnlyFix {
            get {
                return ResourceManager.GetString("WPTimeOnlyFix", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Total Distance Travelled.
        /// </summary>
        public static string WPTotalDistanceTravelled {
            get {
                return ResourceManager.GetString("WPTotalDistanceTravelled", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Type.
        /// </summary>
        public static string WPType {
            get {
                return ResourceManager.GetString("WPType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Tyre Size.
        /// </summary>
        public static string WPTyreSize {
            get {
                return ResourceManager.GetString("WPTyreSize", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Українська.
        /// </summary>
        public static string WPUkrainian {
            get {
                return ResourceManager.GetString("WPUkrainian", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Universal Configuration.
        /// </summary>
        public static string WPUniversalConfig {
            get {
                return ResourceManager.GetString("WPUniversalConfig", resourceCulture);
            }
        }
    }
}
