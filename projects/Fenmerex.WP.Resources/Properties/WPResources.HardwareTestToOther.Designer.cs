namespace Fenmerex.WP.Resources.Properties {
    public partial class WPResources {
        
        public static string HardwareTest {
            get {
                return ResourceManager.GetString("HardwareTest", resourceCulture);
            }
        }
        
        public static string HardwareVersion {
            get {
                return ResourceManager.GetString("HardwareVersion", resourceCulture);
            }
        }
        
        public static string Hartridge {
            get {
                return ResourceManager.GetString("Hartridge", resourceCulture);
            }
        }
        
        public static string HeartbeatC01 {
            get {
                return ResourceManager.GetString("HeartbeatC01", resourceCulture);
            }
        }
        
        public static string hiace_Import {
            get {
                return ResourceManager.GetString("hiace_Import", resourceCulture);
            }
        }
        
        public static string HighResolutionTotalVehicleDistance {
            get {
                return ResourceManager.GetString("HighResolutionTotalVehicleDistance", resourceCulture);
            }
        }
        
        public static string Hold1000RPM {
            get {
                return ResourceManager.GetString("Hold1000RPM", resourceCulture);
            }
        }
        
        public static string HoldAt50KmPerH {
            get {
                return ResourceManager.GetString("HoldAt50KmPerH", resourceCulture);
            }
        }
        
        public static string HubCentre {
            get {
                return ResourceManager.GetString("HubCentre", resourceCulture);
            }
        }
        
        public static string Hungary {
            get {
                return ResourceManager.GetString("Hungary", resourceCulture);
            }
        }
        
        public static string HWSupplierInformation {
            get {
                return ResourceManager.GetString("HWSupplierInformation", resourceCulture);
            }
        }
        
        public static string HWVersionInformation {
            get {
                return ResourceManager.GetString("HWVersionInformation", resourceCulture);
            }
        }
        
        public static string IdentifierVersion {
            get {
                return ResourceManager.GetString("IdentifierVersion", resourceCulture);
            }
        }
        
        public static string IDENTIFYTACHO {
            get {
                return ResourceManager.GetString("IDENTIFYTACHO", resourceCulture);
            }
        }
        
        public static string IgnActivChange {
            get {
                return ResourceManager.GetString("IgnActivChange", resourceCulture);
            }
        }
        
        public static string IgnitionOffLevel {
            get {
                return ResourceManager.GetString("IgnitionOffLevel", resourceCulture);
            }
        }
        
        public static string IgnitionOnLevel {
            get {
                return ResourceManager.GetString("IgnitionOnLevel", resourceCulture);
            }
        }
        
        public static string IgnitionOnRecording {
            get {
                return ResourceManager.GetString("IgnitionOnRecording", resourceCulture);
            }
        }
        
        public static string IllegalModeOfOperation {
            get {
                return ResourceManager.GetString("IllegalModeOfOperation", resourceCulture);
            }
        }
        
        public static string Illuminated {
            get {
                return ResourceManager.GetString("Illuminated", resourceCulture);
            }
        }
        
        public static string Illumination_MAN {
            get {
                return ResourceManager.GetString("Illumination_MAN", resourceCulture);
            }
        }
        
        public static string Illumination_VW {
            get {
                return ResourceManager.GetString("Illumination_VW", resourceCulture);
            }
        }
        
        public static string IlluminationLevel {
            get {
                return ResourceManager.GetString("IlluminationLevel", resourceCulture);
            }
        }
        
        public static string IlluminationOffset {
            get {
                return ResourceManager.GetString("IlluminationOffset", resourceCulture);
            }
        }
        
        public static string IllumInput {
            get {
                return ResourceManager.GetString("IllumInput", resourceCulture);
            }
        }
        
        public static string ImplausibleRPM {
            get {
                return ResourceManager.GetString("ImplausibleRPM", resourceCulture);
            }
        }
        
        public static string ImplausibleSpeed {
            get {
                return ResourceManager.GetString("ImplausibleSpeed", resourceCulture);
            }
        }
        
        public static string Import {
            get {
                return ResourceManager.GetString("Import", resourceCulture);
            }
        }
        
        public static string ImportedSuccessfully {
            get {
                return ResourceManager.GetString("ImportedSuccessfully", resourceCulture);
            }
        }
        
        public static string In {
            get {
                return ResourceManager.GetString("In", resourceCulture);
            }
        }
        
        public static string IncorrectPIN {
            get {
                return ResourceManager.GetString("IncorrectPIN", resourceCulture);
            }
        }
        
        public static string IncorrectTachographConnected {
            get {
                return ResourceManager.GetString("IncorrectTachographConnected", resourceCulture);
            }
        }
        
        public static string InformationSentToTheTachograph {
            get {
                return ResourceManager.GetString("InformationSentToTheTachograph", resourceCulture);
            }
        }
        
        public static string InitiateUpdate {
            get {
                return ResourceManager.GetString("InitiateUpdate", resourceCulture);
            }
        }
        
        public static string InsertVCable {
            get {
                return ResourceManager.GetString("InsertVCable", resourceCulture);
            }
        }
        
        public static string InsertWSCard {
            get {
                return ResourceManager.GetString("InsertWSCard", resourceCulture);
            }
        }
        
        public static string Installation {
            get {
                return ResourceManager.GetString("Installation", resourceCulture);
            }
        }
        
        public static string InstallationComplete {
            get {
                return ResourceManager.GetString("InstallationComplete", resourceCulture);
            }
        }
        
        public static string InstallationFailed {
            get {
                return ResourceManager.GetString("InstallationFailed", resourceCulture);
            }
        }
        
        public static string INSTALLATIONKIT {
            get {
                return ResourceManager.GetString("INSTALLATIONKIT", resourceCulture);
            }
        }
        
        public static string InstallDate {
            get {
                return ResourceManager.GetString("InstallDate", resourceCulture);
            }
        }
        
        public static string Installing {
            get {
                return ResourceManager.GetString("Installing", resourceCulture);
            }
        }
        
        public static string Instructions {
            get {
                return ResourceManager.GetString("Instructions", resourceCulture);
            }
        }
        
        public static string InterfaceVersion {
            get {
                return ResourceManager.GetString("InterfaceVersion", resourceCulture);
            }
        }
        
        public static string Internal {
            get {
                return ResourceManager.GetString("Internal", resourceCulture);
            }
        }
        
        public static string InternetConnection {
            get {
                return ResourceManager.GetString("InternetConnection", resourceCulture);
            }
        }
        
        public static string InvalidCertificate {
            get {
                return ResourceManager.GetString("InvalidCertificate", resourceCulture);
            }
        }
        
        public static string InvalidCredentials {
            get {
                return ResourceManager.GetString("InvalidCredentials", resourceCulture);
            }
        }
        
        public static string InvalidDuration {
            get {
                return ResourceManager.GetString("InvalidDuration", resourceCulture);
            }
        }
        
        public static string InvalidSignature {
            get {
                return ResourceManager.GetString("InvalidSignature", resourceCulture);
            }
        }
        
        public static string InvalidSpeed {
            get {
                return ResourceManager.GetString("InvalidSpeed", resourceCulture);
            }
        }
        
        public static string InvalidTachographType {
            get {
                return ResourceManager.GetString("InvalidTachographType", resourceCulture);
            }
        }
        
        public static string Ireland {
            get {
                return ResourceManager.GetString("Ireland", resourceCulture);
            }
        }
        
        public static string ISO {
            get {
                return ResourceManager.GetString("ISO", resourceCulture);
            }
        }
        
        public static string Italy {
            get {
                return ResourceManager.GetString("Italy", resourceCulture);
            }
        }
        
        public static string ItIsAMandatoryRequirementToPerform {
            get {
                return ResourceManager.GetString("ItIsAMandatoryRequirementToPerform", resourceCulture);
            }
        }
        
        public static string J1939Priority {
            get {
                return ResourceManager.GetString("J1939Priority", resourceCulture);
            }
        }
        
        public static string Jamming {
            get {
                return ResourceManager.GetString("Jamming", resourceCulture);
            }
        }
        
        public static string KeepImplausibleRPM {
            get {
                return ResourceManager.GetString("KeepImplausibleRPM", resourceCulture);
            }
        }
        
        public static string KeepImplausibleSpeed {
            get {
                return ResourceManager.GetString("KeepImplausibleSpeed", resourceCulture);
            }
        }
        
        public static string KeepMissionModeActive {
            get {
                return ResourceManager.GetString("KeepMissionModeActive", resourceCulture);
            }
        }
        
        public static string KEquals {
            get {
                return ResourceManager.GetString("KEquals", resourceCulture);
            }
        }
        
        public static string KeyHandling {
            get {
                return ResourceManager.GetString("KeyHandling", resourceCulture);
            }
        }
        
        public static string KFactorEquals {
            get {
                return ResourceManager.GetString("KFactorEquals", resourceCulture);
            }
        }
        
        public static string KFactorTest {
            get {
                return ResourceManager.GetString("KFactorTest", resourceCulture);
            }
        }
        
        public static string Kienzle1314 {
            get {
                return ResourceManager.GetString("Kienzle1314", resourceCulture);
            }
        }
        
        public static string Kienzle1318 {
            get {
                return ResourceManager.GetString("Kienzle1318", resourceCulture);
            }
        }
        
        public static string Kienzle1319 {
            get {
                return ResourceManager.GetString("Kienzle1319", resourceCulture);
            }
        }
        
        public static string Kienzle1324 {
            get {
                return ResourceManager.GetString("Kienzle1324", resourceCulture);
            }
        }
        
        public static string KlineSpeedo {
            get {
                return ResourceManager.GetString("KlineSpeedo", resourceCulture);
            }
        }
        
        public static string Km {
            get {
                return ResourceManager.GetString("Km", resourceCulture);
            }
        }
        
        public static string KmForSec2 {
            get {
                return ResourceManager.GetString("KmForSec2", resourceCulture);
            }
        }
        
        public static string KmForSec3 {
            get {
                return ResourceManager.GetString("KmForSec3", resourceCulture);
            }
        }
        
        public static string KmPerH {
            get {
                return ResourceManager.GetString("KmPerH", resourceCulture);
            }
        }
        
        public static string KmPerHForS {
            get {
                return ResourceManager.GetString("KmPerHForS", resourceCulture);
            }
        }
        
        public static string KmPerHForSpeedRecordedKmPerH {
            get {
                return ResourceManager.GetString("KmPerHForSpeedRecordedKmPerH", resourceCulture);
            }
        }
        
        public static string KmPerHForSVerifyOverspeedVisualWarning {
            get {
                return ResourceManager.GetString("KmPerHForSVerifyOverspeedVisualWarning", resourceCulture);
            }
        }
        
        public static string KmPerHForSVerifyTachoSpeedDisplayed {
            get {
                return ResourceManager.GetString("KmPerHForSVerifyTachoSpeedDisplayed", resourceCulture);
            }
        }
        
        public static string LanguageSelect {
            get {
                return ResourceManager.GetString("LanguageSelect", resourceCulture);
            }
        }
        
        public static string LastCalibration {
            get {
                return ResourceManager.GetString("LastCalibration", resourceCulture);
            }
        }
        
        public static string LastOperation {
            get {
                return ResourceManager.GetString("LastOperation", resourceCulture);
            }
        }
        
        public static string LastOperationLatitude {
            get {
                return ResourceManager.GetString("LastOperationLatitude", resourceCulture);
            }
        }
        
        public static string LastOperationLongitude {
            get {
                return ResourceManager.GetString("LastOperationLongitude", resourceCulture);
            }
        }
        
        public static string LatestAuthenticatedPosition {
            get {
                return ResourceManager.GetString("LatestAuthenticatedPosition", resourceCulture);
            }
        }
        
        public static string Latvia {
            get {
                return ResourceManager.GetString("Latvia", resourceCulture);
            }
        }
        
        public static string LCDNegative {
            get {
                return ResourceManager.GetString("LCDNegative", resourceCulture);
            }
        }
        
        public static string LeaveMissionModeActive {
            get {
                return ResourceManager.GetString("LeaveMissionModeActive", resourceCulture);
            }
        }
        
        public static string LeftWheel {
            get {
                return ResourceManager.GetString("LeftWheel", resourceCulture);
            }
        }
        
        public static string LeftWheelCircumference {
            get {
                return ResourceManager.GetString("LeftWheelCircumference", resourceCulture);
            }
        }
        
        public static string LeftWheelEqualsMm {
            get {
                return ResourceManager.GetString("LeftWheelEqualsMm", resourceCulture);
            }
        }
        
        public static string LegalParameters {
            get {
                return ResourceManager.GetString("LegalParameters", resourceCulture);
            }
        }
        
        public static string Legislation {
            get {
                return ResourceManager.GetString("Legislation", resourceCulture);
            }
        }
        
        public static string LEquals {
            get {
                return ResourceManager.GetString("LEquals", resourceCulture);
            }
        }
        
        public static string LessThanPercentEqualsTestPassed {
            get {
                return ResourceManager.GetString("LessThanPercentEqualsTestPassed", resourceCulture);
            }
        }
        
        public static string LFactAutoCorrThreshold {
            get {
                return ResourceManager.GetString("LFactAutoCorrThreshold", resourceCulture);
            }
        }
        
        public static string LFactCorrThreshold {
            get {
                return ResourceManager.GetString("LFactCorrThreshold", resourceCulture);
            }
        }
        
        public static string LFactorMismatch {
            get {
                return ResourceManager.GetString("LFactorMismatch", resourceCulture);
            }
        }
        
        public static string LFactorRoller {
            get {
                return ResourceManager.GetString("LFactorRoller", resourceCulture);
            }
        }
        
        public static string LFactorTrack {
            get {
                return ResourceManager.GetString("LFactorTrack", resourceCulture);
            }
        }
        
        public static string LIGHTOFF {
            get {
                return ResourceManager.GetString("LIGHTOFF", resourceCulture);
            }
        }
        
        public static string LIGHTON {
            get {
                return ResourceManager.GetString("LIGHTON", resourceCulture);
            }
        }
        
        public static string Lithuania {
            get {
                return ResourceManager.GetString("Lithuania", resourceCulture);
            }
        }
        
        public static string LLeft {
            get {
                return ResourceManager.GetString("LLeft", resourceCulture);
            }
        }
        
        public static string Load {
            get {
                return ResourceManager.GetString("Load", resourceCulture);
            }
        }
        
        public static string LoadUnload {
            get {
                return ResourceManager.GetString("LoadUnload", resourceCulture);
            }
        }
        
        public static string LockInTime {
            get {
                return ResourceManager.GetString("LockInTime", resourceCulture);
            }
        }
        
        public static string LockSerStatus {
            get {
                return ResourceManager.GetString("LockSerStatus", resourceCulture);
            }
        }
        
        public static string LowPower {
            get {
                return ResourceManager.GetString("LowPower", resourceCulture);
            }
        }
        
        public static string LowPowerBand {
            get {
                return ResourceManager.GetString("LowPowerBand", resourceCulture);
            }
        }
        
        public static string LowSpeed {
            get {
                return ResourceManager.GetString("LowSpeed", resourceCulture);
            }
        }
        
        public static string LowSpeedLimit {
            get {
                return ResourceManager.GetString("LowSpeedLimit", resourceCulture);
            }
        }
        
        public static string LRight {
            get {
                return ResourceManager.GetString("LRight", resourceCulture);
            }
        }
        
        public static string Luxembourg {
            get {
                return ResourceManager.GetString("Luxembourg", resourceCulture);
            }
        }
        
        public static string M {
            get {
                return ResourceManager.GetString("M", resourceCulture);
            }
        }
        
        public static string M1N1Adaptor {
            get {
                return ResourceManager.GetString("M1N1Adaptor", resourceCulture);
            }
        }
        
        public static string M1N1SerialNo {
            get {
                return ResourceManager.GetString("M1N1SerialNo", resourceCulture);
            }
        }
        
        public static string Magnetic {
            get {
                return ResourceManager.GetString("Magnetic", resourceCulture);
            }
        }
        
        public static string Make {
            get {
                return ResourceManager.GetString("Make", resourceCulture);
            }
        }
        
        public static string Manual {
            get {
                return ResourceManager.GetString("Manual", resourceCulture);
            }
        }
        
        public static string ManualRollingRoadTestSpeed {
            get {
                return ResourceManager.GetString("ManualRollingRoadTestSpeed", resourceCulture);
            }
        }
        
        public static string ManualTestPaused {
            get {
                return ResourceManager.GetString("ManualTestPaused", resourceCulture);
            }
        }
        
        public static string ManualTestRunning {
            get {
                return ResourceManager.GetString("ManualTestRunning", resourceCulture);
            }
        }
        
        public static string ManufacturingDate {
            get {
                return ResourceManager.GetString("ManufacturingDate", resourceCulture);
            }
        }
        
        public static string MapID {
            get {
                return ResourceManager.GetString("MapID", resourceCulture);
            }
        }
        
        public static string MaxA2PWM {
            get {
                return ResourceManager.GetString("MaxA2PWM", resourceCulture);
            }
        }
        
        public static string MaxBtnIllumDutyCycle {
            get {
                return ResourceManager.GetString("MaxBtnIllumDutyCycle", resourceCulture);
            }
        }
        
        public static string MaxBtnIllumination {
            get {
                return ResourceManager.GetString("MaxBtnIllumination", resourceCulture);
            }
        }
        
        public static string MaxDiscardPerc {
            get {
                return ResourceManager.GetString("MaxDiscardPerc", resourceCulture);
            }
        }
        
        public static string MaxDispIllumDutyCycle {
            get {
                return ResourceManager.GetString("MaxDispIllumDutyCycle", resourceCulture);
            }
        }
        
        public static string MaxDisplayIllumination {
            get {
                return ResourceManager.GetString("MaxDisplayIllumination", resourceCulture);
            }
        }
        
        public static string MaximumLengthOfTheRemoteSession {
            get {
                return ResourceManager.GetString("MaximumLengthOfTheRemoteSession", resourceCulture);
            }
        }
        
        public static string MaxLError {
            get {
                return ResourceManager.GetString("MaxLError", resourceCulture);
            }
        }
        
        public static string maxus_ReplacingActia {
            get {
                return ResourceManager.GetString("maxus_ReplacingActia", resourceCulture);
            }
        }
        
        public static string MaxWarrantyTime {
            get {
                return ResourceManager.GetString("MaxWarrantyTime", resourceCulture);
            }
        }
        
        public static string MeasuredAverageFactorPulPerKmDiffers {
            get {
                return ResourceManager.GetString("MeasuredAverageFactorPulPerKmDiffers", resourceCulture);
            }
        }
        
        public static string MercedesCarGroupHWPartNumber {
            get {
                return ResourceManager.GetString("MercedesCarGroupHWPartNumber", resourceCulture);
            }
        }
        
        public static string MercedesTruckHWPartNumber {
            get {
                return ResourceManager.GetString("MercedesTruckHWPartNumber", resourceCulture);
            }
        }
        
        public static string MercedesTruckSWPartNumber {
            get {
                return ResourceManager.GetString("MercedesTruckSWPartNumber", resourceCulture);
            }
        }
        
        public static string MessagesReceived {
            get {
                return ResourceManager.GetString("MessagesReceived", resourceCulture);
            }
        }
        
        public static string MilitaryBlackoutLightningMode {
            get {
                return ResourceManager.GetString("MilitaryBlackoutLightningMode", resourceCulture);
            }
        }
        
        public static string MinA2PWM {
            get {
                return ResourceManager.GetString("MinA2PWM", resourceCulture);
            }
        }
        
        public static string MinBtnIllumination {
            get {
                return ResourceManager.GetString("MinBtnIllumination", resourceCulture);
            }
        }
        
        public static string MinDisplayIllumination {
            get {
                return ResourceManager.GetString("MinDisplayIllumination", resourceCulture);
            }
        }
        
        public static string MinimumWorkInterruption {
            get {
                return ResourceManager.GetString("MinimumWorkInterruption", resourceCulture);
            }
        }
        
        public static string MinTimeBetweenCFsTransmissionOnACAN {
            get {
                return ResourceManager.GetString("MinTimeBetweenCFsTransmissionOnACAN", resourceCulture);
            }
        }
        
        public static string MissionMode {
            get {
                return ResourceManager.GetString("MissionMode", resourceCulture);
            }
        }
        
        public static string MissionModeBehavior {
            get {
                return ResourceManager.GetString("MissionModeBehavior", resourceCulture);
            }
        }
        
        public static string MKIIISerialNo {
            get {
                return ResourceManager.GetString("MKIIISerialNo", resourceCulture);
            }
        }
        
        public static string Mm {
            get {
                return ResourceManager.GetString("Mm", resourceCulture);
            }
        }
        
        public static string MNTransferCaseMsg {
            get {
                return ResourceManager.GetString("MNTransferCaseMsg", resourceCulture);
            }
        }
        
        public static string Model {
            get {
                return ResourceManager.GetString("Model", resourceCulture);
            }
        }
        
        public static string MODIFYDATA {
            get {
                return ResourceManager.GetString("MODIFYDATA", resourceCulture);
            }
        }
        
        public static string montero_Auto {
            get {
                return ResourceManager.GetString("montero_Auto", resourceCulture);
            }
        }
        
        public static string MONTHS {
            get {
                return ResourceManager.GetString("MONTHS", resourceCulture);
            }
        }
        
        public static string Motometer {
            get {
                return ResourceManager.GetString("Motometer", resourceCulture);
            }
        }
        
        public static string Mph {
            get {
                return ResourceManager.GetString("Mph", resourceCulture);
            }
        }
        
        public static string Ms {
            get {
                return ResourceManager.GetString("Ms", resourceCulture);
            }
        }
        
        public static string MSGroundOverCurrentLimit {
            get {
                return ResourceManager.GetString("MSGroundOverCurrentLimit", resourceCulture);
            }
        }
        
        public static string MSGroundUnderCurrentLimit {
            get {
                return ResourceManager.GetString("MSGroundUnderCurrentLimit", resourceCulture);
            }
        }
        
        public static string MSPowerOverCurrentLimit {
            get {
                return ResourceManager.GetString("MSPowerOverCurrentLimit", resourceCulture);
            }
        }
        
        public static string MSPowerUnderCurrentLimit {
            get {
                return ResourceManager.GetString("MSPowerUnderCurrentLimit", resourceCulture);
            }
        }
        
        public static string MTest {
            get {
                return ResourceManager.GetString("MTest", resourceCulture);
            }
        }
        
        public static string NationNumeric {
            get {
                return ResourceManager.GetString("NationNumeric", resourceCulture);
            }
        }
        
        public static string Netherlands {
            get {
                return ResourceManager.GetString("Netherlands", resourceCulture);
            }
        }
        
        public static string NetworkError {
            get {
                return ResourceManager.GetString("NetworkError", resourceCulture);
            }
        }
        
        public static string NewValue {
            get {
                return ResourceManager.GetString("NewValue", resourceCulture);
            }
        }
        
        public static string NextCalibrationDate {
            get {
                return ResourceManager.GetString("NextCalibrationDate", resourceCulture);
            }
        }
        
        public static string NextCalibWarningTimeDelay {
            get {
                return ResourceManager.GetString("NextCalibWarningTimeDelay", resourceCulture);
            }
        }
        
        public static string NextDriverCardDownloadWarningTimeDelay {
            get {
                return ResourceManager.GetString("NextDriverCardDownloadWarningTimeDelay", resourceCulture);
            }
        }
        
        public static string NextPulseReceivedStop {
            get {
                return ResourceManager.GetString("NextPulseReceivedStop", resourceCulture);
            }
        }
        
        public static string NextTachographDownloadWarningTimeDelay {
            get {
                return ResourceManager.GetString("NextTachographDownloadWarningTimeDelay", resourceCulture);
            }
        }
        
        public static string NoAnswerOnCan {
            get {
                return ResourceManager.GetString("NoAnswerOnCan", resourceCulture);
            }
        }
        
        public static string NoBluetoothDevicesFound {
            get {
                return ResourceManager.GetString("NoBluetoothDevicesFound", resourceCulture);
            }
        }
        
        public static string NoBluetoothUnpairableDevicesFound {
            get {
                return ResourceManager.GetString("NoBluetoothUnpairableDevicesFound", resourceCulture);
            }
        }
        
        public static string NoCard {
            get {
                return ResourceManager.GetString("NoCard", resourceCulture);
            }
        }
        
        public static string NoCardError {
            get {
                return ResourceManager.GetString("NoCardError", resourceCulture);
            }
        }
        
        public static string NoChange {
            get {
                return ResourceManager.GetString("NoChange", resourceCulture);
            }
        }
        
        public static string NoColour {
            get {
                return ResourceManager.GetString("NoColour", resourceCulture);
            }
        }
        
        public static string NoDtcs {
            get {
                return ResourceManager.GetString("NoDtcs", resourceCulture);
            }
        }
        
        public static string NoDTCsStored {
            get {
                return ResourceManager.GetString("NoDTCsStored", resourceCulture);
            }
        }
        
        public static string NoFilesToDelete {
            get {
                return ResourceManager.GetString("NoFilesToDelete", resourceCulture);
            }
        }
        
        public static string NoIgnitionDelay {
            get {
                return ResourceManager.GetString("NoIgnitionDelay", resourceCulture);
            }
        }
        
        public static string NonValidCardHandling {
            get {
                return ResourceManager.GetString("NonValidCardHandling", resourceCulture);
            }
        }
        
        public static string NoResource {
            get {
                return ResourceManager.GetString("NoResource", resourceCulture);
            }
        }
        
        public static string Normal {
            get {
                return ResourceManager.GetString("Normal", resourceCulture);
            }
        }
        
        public static string NormalIllumination {
            get {
                return ResourceManager.GetString("NormalIllumination", resourceCulture);
            }
        }
        
        public static string NoRollingRoad {
            get {
                return ResourceManager.GetString("NoRollingRoad", resourceCulture);
            }
        }
        
        public static string Norway {
            get {
                return ResourceManager.GetString("Norway", resourceCulture);
            }
        }
        
        public static string NoTachographWithThatSerialNumberHas {
            get {
                return ResourceManager.GetString("NoTachographWithThatSerialNumberHas", resourceCulture);
            }
        }
        
        public static string NotAvailableOrNotInstalled {
            get {
                return ResourceManager.GetString("NotAvailableOrNotInstalled", resourceCulture);
            }
        }
        
        public static string NoteOdometer {
            get {
                return ResourceManager.GetString("NoteOdometer", resourceCulture);
            }
        }
        
        public static string NotTachoOrCardDownload {
            get {
                return ResourceManager.GetString("NotTachoOrCardDownload", resourceCulture);
            }
        }
        
        public static string NoUpgradeAvailable {
            get {
                return ResourceManager.GetString("NoUpgradeAvailable", resourceCulture);
            }
        }
        
        public static string NoVerificationDoneOrOngoing {
            get {
                return ResourceManager.GetString("NoVerificationDoneOrOngoing", resourceCulture);
            }
        }
        
        public static string NumberOfAnalogSignals {
            get {
                return ResourceManager.GetString("NumberOfAnalogSignals", resourceCulture);
            }
        }
        
        public static string NumberOfDiscreteSignals {
            get {
                return ResourceManager.GetString("NumberOfDiscreteSignals", resourceCulture);
            }
        }
        
        public static string NumberOfTeethOnPhonicWheel {
            get {
                return ResourceManager.GetString("NumberOfTeethOnPhonicWheel", resourceCulture);
            }
        }
        
        public static string NumberOfWritingsToWarrantyTime {
            get {
                return ResourceManager.GetString("NumberOfWritingsToWarrantyTime", resourceCulture);
            }
        }
        
        public static string NumOfLMeasurements {
            get {
                return ResourceManager.GetString("NumOfLMeasurements", resourceCulture);
            }
        }
        
        public static string OCActivateCamera {
            get {
                return ResourceManager.GetString("OCActivateCamera", resourceCulture);
            }
        }
        
        public static string OCCameraViewTitle {
            get {
                return ResourceManager.GetString("OCCameraViewTitle", resourceCulture);
            }
        }
        
        public static string Occurences {
            get {
                return ResourceManager.GetString("Occurences", resourceCulture);
            }
        }
        
        public static string OCFileSaved {
            get {
                return ResourceManager.GetString("OCFileSaved", resourceCulture);
            }
        }
        
        public static string OCNoCameraWarning {
            get {
                return ResourceManager.GetString("OCNoCameraWarning", resourceCulture);
            }
        }
        
        public static string OCSettings {
            get {
                return ResourceManager.GetString("OCSettings", resourceCulture);
            }
        }
        
        public static string OCSettingsTitle {
            get {
                return ResourceManager.GetString("OCSettingsTitle", resourceCulture);
            }
        }
        
        public static string OCStorageError {
            get {
                return ResourceManager.GetString("OCStorageError", resourceCulture);
            }
        }
        
        public static string OCStorageWarning {
            get {
                return ResourceManager.GetString("OCStorageWarning", resourceCulture);
            }
        }
        
        public static string OCSwitchCamera {
            get {
                return ResourceManager.GetString("OCSwitchCamera", resourceCulture);
            }
        }
        
        public static string Odometer {
            get {
                return ResourceManager.GetString("Odometer", resourceCulture);
            }
        }
        
        public static string OdometerDifference {
            get {
                return ResourceManager.GetString("OdometerDifference", resourceCulture);
            }
        }
        
        public static string OdometerLeading0S {
            get {
                return ResourceManager.GetString("OdometerLeading0S", resourceCulture);
            }
        }
        
        public static string Off {
            get {
                return ResourceManager.GetString("Off", resourceCulture);
            }
        }
        
        public static string OffRoad {
            get {
                return ResourceManager.GetString("OffRoad", resourceCulture);
            }
        }
        
        public static string ON {
            get {
                return ResourceManager.GetString("ON", resourceCulture);
            }
        }
        
        public static string OnDILSwitches {
            get {
                return ResourceManager.GetString("OnDILSwitches", resourceCulture);
            }
        }
        
        public static string OneThousandMeterTestRR {
            get {
                return ResourceManager.GetString("OneThousandMeterTestRR", resourceCulture);
            }
        }
        
        public static string OneThousandMeterTestTrack {
            get {
                return ResourceManager.GetString("OneThousandMeterTestTrack", resourceCulture);
            }
        }
        
        public static string OneThousandMeterVerify {
            get {
                return ResourceManager.GetString("OneThousandMeterVerify", resourceCulture);
            }
        }
        
        public static string ONROLLINGROAD {
            get {
                return ResourceManager.GetString("ONROLLINGROAD", resourceCulture);
            }
        }
        
        public static string OnwardsAbbreviated {
            get {
                return ResourceManager.GetString("OnwardsAbbreviated", resourceCulture);
            }
        }
        
        public static string OpenCircuit {
            get {
                return ResourceManager.GetString("OpenCircuit", resourceCulture);
            }
        }
        
        public static string OpenCollector {
            get {
                return ResourceManager.GetString("OpenCollector", resourceCulture);
            }
        }
        
        public static string OpenData {
            get {
                return ResourceManager.GetString("OpenData", resourceCulture);
            }
        }
        
        public static string OpenDrawer {
            get {
                return ResourceManager.GetString("OpenDrawer", resourceCulture);
            }
        }
        
        public static string OpenDrawerAndCompareChartWithThe {
            get {
                return ResourceManager.GetString("OpenDrawerAndCompareChartWithThe", resourceCulture);
            }
        }
        
        public static string OpenDrawerAndVerifyClockToChart {
            get {
                return ResourceManager.GetString("OpenDrawerAndVerifyClockToChart", resourceCulture);
            }
        }
        
        public static string OpenDrawerStoringOdometerValue {
            get {
                return ResourceManager.GetString("OpenDrawerStoringOdometerValue", resourceCulture);
            }
        }
        
        public static string OpenTachographAndCheckChartToClock {
            get {
                return ResourceManager.GetString("OpenTachographAndCheckChartToClock", resourceCulture);
            }
        }
        
        public static string OpenTachographAndCompareChartWithThe {
            get {
                return ResourceManager.GetString("OpenTachographAndCompareChartWithThe", resourceCulture);
            }
        }
        
        public static string OpenThe {
            get {
                return ResourceManager.GetString("OpenThe", resourceCulture);
            }
        }
        
        public static string OPerC {
            get {
                return ResourceManager.GetString("OPerC", resourceCulture);
            }
        }
        
        public static string OPerPShaftFactor {
            get {
                return ResourceManager.GetString("OPerPShaftFactor", resourceCulture);
            }
        }
        
        public static string OptimoCamera {
            get {
                return ResourceManager.GetString("OptimoCamera", resourceCulture);
            }
        }
        
        public static string OptimoIpAddress {
            get {
                return ResourceManager.GetString("OptimoIpAddress", resourceCulture);
            }
        }
        
        public static string OptimoMultiReboot {
            get {
                return ResourceManager.GetString("OptimoMultiReboot", resourceCulture);
            }
        }
        
        public static string OptimoPort {
            get {
                return ResourceManager.GetString("OptimoPort", resourceCulture);
            }
        }
        
        public static string OSNMAGNSSFix {
            get {
                return ResourceManager.GetString("OSNMAGNSSFix", resourceCulture);
            }
        }
        
        public static string Other {
            get {
                return ResourceManager.GetString("Other", resourceCulture);
            }
        }
    }
}
