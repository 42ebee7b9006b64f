namespace Fenmerex.WP.Resources.Properties {
    public partial class WPResources {
        
        public static string CheckOdometer {
            get {
                return ResourceManager.GetString("CheckOdometer", resourceCulture);
            }
        }
        
        public static string CheckOdometerPlusKm {
            get {
                return ResourceManager.GetString("CheckOdometerPlusKm", resourceCulture);
            }
        }
        
        public static string CHECKPRINTER {
            get {
                return ResourceManager.GetString("CHECKPRINTER", resourceCulture);
            }
        }
        
        public static string ChecksumEquals {
            get {
                return ResourceManager.GetString("ChecksumEquals", resourceCulture);
            }
        }
        
        public static string CheckTacho {
            get {
                return ResourceManager.GetString("CheckTacho", resourceCulture);
            }
        }
        
        public static string CheckTachographSettingsConnectDriveLeadSwitch {
            get {
                return ResourceManager.GetString("CheckTachographSettingsConnectDriveLeadSwitch", resourceCulture);
            }
        }
        
        public static string CheckUTCTime {
            get {
                return ResourceManager.GetString("CheckUTCTime", resourceCulture);
            }
        }
        
        public static string ChooseManufacturer {
            get {
                return ResourceManager.GetString("ChooseManufacturer", resourceCulture);
            }
        }
        
        public static string ChooseModel {
            get {
                return ResourceManager.GetString("ChooseModel", resourceCulture);
            }
        }
        
        public static string Circumference {
            get {
                return ResourceManager.GetString("Circumference", resourceCulture);
            }
        }
        
        public static string ClearFiles {
            get {
                return ResourceManager.GetString("ClearFiles", resourceCulture);
            }
        }
        
        public static string ClickFinishToCloseThisWizard {
            get {
                return ResourceManager.GetString("ClickFinishToCloseThisWizard", resourceCulture);
            }
        }
        
        public static string ClickHereToPerformUpgrade {
            get {
                return ResourceManager.GetString("ClickHereToPerformUpgrade", resourceCulture);
            }
        }
        
        public static string ClockAccuracyEqualsSPerDay {
            get {
                return ResourceManager.GetString("ClockAccuracyEqualsSPerDay", resourceCulture);
            }
        }
        
        public static string ClockOutOf {
            get {
                return ResourceManager.GetString("ClockOutOf", resourceCulture);
            }
        }
        
        public static string ClockSpeed {
            get {
                return ResourceManager.GetString("ClockSpeed", resourceCulture);
            }
        }
        
        public static string ClockTest {
            get {
                return ResourceManager.GetString("ClockTest", resourceCulture);
            }
        }
        
        public static string CloseDrawer {
            get {
                return ResourceManager.GetString("CloseDrawer", resourceCulture);
            }
        }
        
        public static string CloseThe {
            get {
                return ResourceManager.GetString("CloseThe", resourceCulture);
            }
        }
        
        public static string ClosingApp {
            get {
                return ResourceManager.GetString("ClosingApp", resourceCulture);
            }
        }
        
        public static string CloudAuthenticationError {
            get {
                return ResourceManager.GetString("CloudAuthenticationError", resourceCulture);
            }
        }
        
        public static string CloudCommsError {
            get {
                return ResourceManager.GetString("CloudCommsError", resourceCulture);
            }
        }
        
        public static string CloudServicesError {
            get {
                return ResourceManager.GetString("CloudServicesError", resourceCulture);
            }
        }
        
        public static string CloudServicesTimeout {
            get {
                return ResourceManager.GetString("CloudServicesTimeout", resourceCulture);
            }
        }
        
        public static string CntEquals {
            get {
                return ResourceManager.GetString("CntEquals", resourceCulture);
            }
        }
        
        public static string coach {
            get {
                return ResourceManager.GetString("coach", resourceCulture);
            }
        }
        
        public static string CodeDescription {
            get {
                return ResourceManager.GetString("CodeDescription", resourceCulture);
            }
        }
        
        public static string Colour1 {
            get {
                return ResourceManager.GetString("Colour1", resourceCulture);
            }
        }
        
        public static string Colour2 {
            get {
                return ResourceManager.GetString("Colour2", resourceCulture);
            }
        }
        
        public static string CommunicationErr {
            get {
                return ResourceManager.GetString("CommunicationErr", resourceCulture);
            }
        }
        
        public static string CommunicationWithTheTachographHasBeenLost {
            get {
                return ResourceManager.GetString("CommunicationWithTheTachographHasBeenLost", resourceCulture);
            }
        }
        
        public static string CompanyCard {
            get {
                return ResourceManager.GetString("CompanyCard", resourceCulture);
            }
        }
        
        public static string CompanyName {
            get {
                return ResourceManager.GetString("CompanyName", resourceCulture);
            }
        }
        
        public static string Completed {
            get {
                return ResourceManager.GetString("Completed", resourceCulture);
            }
        }
        
        public static string CompletingTheMKIIIDownloaderSetupWizard {
            get {
                return ResourceManager.GetString("CompletingTheMKIIIDownloaderSetupWizard", resourceCulture);
            }
        }
        
        public static string ConfigurationComplete {
            get {
                return ResourceManager.GetString("ConfigurationComplete", resourceCulture);
            }
        }
        
        public static string ConfigurationUnsuccessful {
            get {
                return ResourceManager.GetString("ConfigurationUnsuccessful", resourceCulture);
            }
        }
        
        public static string Configure {
            get {
                return ResourceManager.GetString("Configure", resourceCulture);
            }
        }
        
        public static string ConfigureAnalogueBenchTest {
            get {
                return ResourceManager.GetString("ConfigureAnalogueBenchTest", resourceCulture);
            }
        }
        
        public static string ConfigureOrFlash {
            get {
                return ResourceManager.GetString("ConfigureOrFlash", resourceCulture);
            }
        }
        
        public static string Configuring {
            get {
                return ResourceManager.GetString("Configuring", resourceCulture);
            }
        }
        
        public static string ConfirmDelete {
            get {
                return ResourceManager.GetString("ConfirmDelete", resourceCulture);
            }
        }
        
        public static string ConfirmedDataSent {
            get {
                return ResourceManager.GetString("ConfirmedDataSent", resourceCulture);
            }
        }
        
        public static string ConfirmUserConfDelete {
            get {
                return ResourceManager.GetString("ConfirmUserConfDelete", resourceCulture);
            }
        }
        
        public static string ConfirmVUAccuracyPlusPerKmPerH {
            get {
                return ResourceManager.GetString("ConfirmVUAccuracyPlusPerKmPerH", resourceCulture);
            }
        }
        
        public static string ConnectCANCableToUseTheOptionsBelow {
            get {
                return ResourceManager.GetString("ConnectCANCableToUseTheOptionsBelow", resourceCulture);
            }
        }
        
        public static string ConnectDrive {
            get {
                return ResourceManager.GetString("ConnectDrive", resourceCulture);
            }
        }
        
        public static string ConnectedDSRC {
            get {
                return ResourceManager.GetString("ConnectedDSRC", resourceCulture);
            }
        }
        
        public static string ConnectionPin {
            get {
                return ResourceManager.GetString("ConnectionPin", resourceCulture);
            }
        }
        
        public static string CONNECTIONS {
            get {
                return ResourceManager.GetString("CONNECTIONS", resourceCulture);
            }
        }
        
        public static string ConnectNewTacho {
            get {
                return ResourceManager.GetString("ConnectNewTacho", resourceCulture);
            }
        }
        
        public static string ConnectSensorUsingCableS1HoldSensor {
            get {
                return ResourceManager.GetString("ConnectSensorUsingCableS1HoldSensor", resourceCulture);
            }
        }
        
        public static string ConnectTargetTacho {
            get {
                return ResourceManager.GetString("ConnectTargetTacho", resourceCulture);
            }
        }
        
        public static string ConnectTheSensorCableUsingAdaptorsA1 {
            get {
                return ResourceManager.GetString("ConnectTheSensorCableUsingAdaptorsA1", resourceCulture);
            }
        }
        
        public static string ContinousWorkingTime {
            get {
                return ResourceManager.GetString("ContinousWorkingTime", resourceCulture);
            }
        }
        
        public static string ContinueMENU {
            get {
                return ResourceManager.GetString("ContinueMENU", resourceCulture);
            }
        }
        
        public static string Continuous {
            get {
                return ResourceManager.GetString("Continuous", resourceCulture);
            }
        }
        
        public static string ControlCard {
            get {
                return ResourceManager.GetString("ControlCard", resourceCulture);
            }
        }
        
        public static string CONTROLMENU {
            get {
                return ResourceManager.GetString("CONTROLMENU", resourceCulture);
            }
        }
        
        public static string CorrectionFactor {
            get {
                return ResourceManager.GetString("CorrectionFactor", resourceCulture);
            }
        }
        
        public static string CorrectionFactorEquals {
            get {
                return ResourceManager.GetString("CorrectionFactorEquals", resourceCulture);
            }
        }
        
        public static string CouldNotStartUgrade {
            get {
                return ResourceManager.GetString("CouldNotStartUgrade", resourceCulture);
            }
        }
        
        public static string CouldNotStartVerification {
            get {
                return ResourceManager.GetString("CouldNotStartVerification", resourceCulture);
            }
        }
        
        public static string Country {
            get {
                return ResourceManager.GetString("Country", resourceCulture);
            }
        }
        
        public static string CountryDigitalBenchTest {
            get {
                return ResourceManager.GetString("CountryDigitalBenchTest", resourceCulture);
            }
        }
        
        public static string CountryEntered {
            get {
                return ResourceManager.GetString("CountryEntered", resourceCulture);
            }
        }
        
        public static string CountryLeft {
            get {
                return ResourceManager.GetString("CountryLeft", resourceCulture);
            }
        }
        
        public static string crafter_Auto {
            get {
                return ResourceManager.GetString("crafter_Auto", resourceCulture);
            }
        }
        
        public static string crafter_Manual {
            get {
                return ResourceManager.GetString("crafter_Manual", resourceCulture);
            }
        }
        
        public static string crafter_Manual_4WD {
            get {
                return ResourceManager.GetString("crafter_Manual_4WD", resourceCulture);
            }
        }
        
        public static string CRCompetitorPartNo {
            get {
                return ResourceManager.GetString("CRCompetitorPartNo", resourceCulture);
            }
        }
        
        public static string CreateNew {
            get {
                return ResourceManager.GetString("CreateNew", resourceCulture);
            }
        }
        
        public static string CreateNewUserConfig {
            get {
                return ResourceManager.GetString("CreateNewUserConfig", resourceCulture);
            }
        }
        
        public static string CreatingBackup {
            get {
                return ResourceManager.GetString("CreatingBackup", resourceCulture);
            }
        }
        
        public static string CrewAutoDuty {
            get {
                return ResourceManager.GetString("CrewAutoDuty", resourceCulture);
            }
        }
        
        public static string CrewChart {
            get {
                return ResourceManager.GetString("CrewChart", resourceCulture);
            }
        }
        
        public static string CrewChartRecord {
            get {
                return ResourceManager.GetString("CrewChartRecord", resourceCulture);
            }
        }
        
        public static string CrewDuty {
            get {
                return ResourceManager.GetString("CrewDuty", resourceCulture);
            }
        }
        
        public static string CRMake {
            get {
                return ResourceManager.GetString("CRMake", resourceCulture);
            }
        }
        
        public static string CRNotFound {
            get {
                return ResourceManager.GetString("CRNotFound", resourceCulture);
            }
        }
        
        public static string Croatia {
            get {
                return ResourceManager.GetString("Croatia", resourceCulture);
            }
        }
        
        public static string CrossReference {
            get {
                return ResourceManager.GetString("CrossReference", resourceCulture);
            }
        }
        
        public static string CRSearch {
            get {
                return ResourceManager.GetString("CRSearch", resourceCulture);
            }
        }
        
        public static string CRSearchResults {
            get {
                return ResourceManager.GetString("CRSearchResults", resourceCulture);
            }
        }
        
        public static string CRSREPartNo {
            get {
                return ResourceManager.GetString("CRSREPartNo", resourceCulture);
            }
        }
        
        public static string CurrentDate {
            get {
                return ResourceManager.GetString("CurrentDate", resourceCulture);
            }
        }
        
        public static string CurrentMaintenanceDistance {
            get {
                return ResourceManager.GetString("CurrentMaintenanceDistance", resourceCulture);
            }
        }
        
        public static string CurrentTime {
            get {
                return ResourceManager.GetString("CurrentTime", resourceCulture);
            }
        }
        
        public static string CurrentValue {
            get {
                return ResourceManager.GetString("CurrentValue", resourceCulture);
            }
        }
        
        public static string Custom {
            get {
                return ResourceManager.GetString("Custom", resourceCulture);
            }
        }
        
        public static string CustomBenchTest {
            get {
                return ResourceManager.GetString("CustomBenchTest", resourceCulture);
            }
        }
        
        public static string CustomerType {
            get {
                return ResourceManager.GetString("CustomerType", resourceCulture);
            }
        }
        
        public static string Czech {
            get {
                return ResourceManager.GetString("Czech", resourceCulture);
            }
        }
        
        public static string CzechRepublic {
            get {
                return ResourceManager.GetString("CzechRepublic", resourceCulture);
            }
        }
        
        public static string D1 {
            get {
                return ResourceManager.GetString("D1", resourceCulture);
            }
        }
        
        public static string D2 {
            get {
                return ResourceManager.GetString("D2", resourceCulture);
            }
        }
        
        public static string D4pinfunctionsGeneralWarningOutput {
            get {
                return ResourceManager.GetString("D4pinfunctionsGeneralWarningOutput", resourceCulture);
            }
        }
        
        public static string D5OverSpeedOutput {
            get {
                return ResourceManager.GetString("D5OverSpeedOutput", resourceCulture);
            }
        }
        
        public static string D5pinenabledOverSpeedOutput {
            get {
                return ResourceManager.GetString("D5pinenabledOverSpeedOutput", resourceCulture);
            }
        }
        
        public static string D6 {
            get {
                return ResourceManager.GetString("D6", resourceCulture);
            }
        }
        
        public static string D6factorSpeedometerOPFactor {
            get {
                return ResourceManager.GetString("D6factorSpeedometerOPFactor", resourceCulture);
            }
        }
        
        public static string D6pinfunctionsSpeedPulseOutput {
            get {
                return ResourceManager.GetString("D6pinfunctionsSpeedPulseOutput", resourceCulture);
            }
        }
        
        public static string D7pinenabledKLineRear {
            get {
                return ResourceManager.GetString("D7pinenabledKLineRear", resourceCulture);
            }
        }
        
        public static string DailyWorkingTime {
            get {
                return ResourceManager.GetString("DailyWorkingTime", resourceCulture);
            }
        }
        
        public static string Danish {
            get {
                return ResourceManager.GetString("Danish", resourceCulture);
            }
        }
        
        public static string DatabaseErr {
            get {
                return ResourceManager.GetString("DatabaseErr", resourceCulture);
            }
        }
        
        public static string DataImportWasNotSuccessful {
            get {
                return ResourceManager.GetString("DataImportWasNotSuccessful", resourceCulture);
            }
        }
        
        public static string DataReadFrom {
            get {
                return ResourceManager.GetString("DataReadFrom", resourceCulture);
            }
        }
        
        public static string DATATEST {
            get {
                return ResourceManager.GetString("DATATEST", resourceCulture);
            }
        }
        
        public static string DataTestSE5000 {
            get {
                return ResourceManager.GetString("DataTestSE5000", resourceCulture);
            }
        }
        
        public static string DataTransferOK {
            get {
                return ResourceManager.GetString("DataTransferOK", resourceCulture);
            }
        }
        
        public static string DataTransferredTo {
            get {
                return ResourceManager.GetString("DataTransferredTo", resourceCulture);
            }
        }
        
        public static string DateAndTime {
            get {
                return ResourceManager.GetString("DateAndTime", resourceCulture);
            }
        }
        
        public static string DateCalibrationDue {
            get {
                return ResourceManager.GetString("DateCalibrationDue", resourceCulture);
            }
        }
        
        public static string DateDdmmyyyy {
            get {
                return ResourceManager.GetString("DateDdmmyyyy", resourceCulture);
            }
        }
        
        public static string DateOfApproval {
            get {
                return ResourceManager.GetString("DateOfApproval", resourceCulture);
            }
        }
        
        public static string DaysLeftUntilNextCalibration {
            get {
                return ResourceManager.GetString("DaysLeftUntilNextCalibration", resourceCulture);
            }
        }
        
        public static string DCDLReminder {
            get {
                return ResourceManager.GetString("DCDLReminder", resourceCulture);
            }
        }
        
        public static string DDS12Days {
            get {
                return ResourceManager.GetString("DDS12Days", resourceCulture);
            }
        }
        
        public static string DDSFormat {
            get {
                return ResourceManager.GetString("DDSFormat", resourceCulture);
            }
        }
        
        public static string DDSWarnings {
            get {
                return ResourceManager.GetString("DDSWarnings", resourceCulture);
            }
        }
        
        public static string DDSWarningsConfig {
            get {
                return ResourceManager.GetString("DDSWarningsConfig", resourceCulture);
            }
        }
        
        public static string DefaultLanguage {
            get {
                return ResourceManager.GetString("DefaultLanguage", resourceCulture);
            }
        }
        
        public static string DefaultLoadType {
            get {
                return ResourceManager.GetString("DefaultLoadType", resourceCulture);
            }
        }
        
        public static string DefKeyOnPerOff {
            get {
                return ResourceManager.GetString("DefKeyOnPerOff", resourceCulture);
            }
        }
        
        public static string DeleteFailed {
            get {
                return ResourceManager.GetString("DeleteFailed", resourceCulture);
            }
        }
        
        public static string Denmark {
            get {
                return ResourceManager.GetString("Denmark", resourceCulture);
            }
        }
        
        public static string Deploying {
            get {
                return ResourceManager.GetString("Deploying", resourceCulture);
            }
        }
        
        public static string DeploymentFailed {
            get {
                return ResourceManager.GetString("DeploymentFailed", resourceCulture);
            }
        }
        
        public static string DeployUpdate {
            get {
                return ResourceManager.GetString("DeployUpdate", resourceCulture);
            }
        }
        
        public static string DetailedSpeedTREP {
            get {
                return ResourceManager.GetString("DetailedSpeedTREP", resourceCulture);
            }
        }
        
        public static string DetailsBelow {
            get {
                return ResourceManager.GetString("DetailsBelow", resourceCulture);
            }
        }
        
        public static string DetectDSRCDevice {
            get {
                return ResourceManager.GetString("DetectDSRCDevice", resourceCulture);
            }
        }
        
        public static string DetectWorkshopCard {
            get {
                return ResourceManager.GetString("DetectWorkshopCard", resourceCulture);
            }
        }
        
        public static string DeviceInformation {
            get {
                return ResourceManager.GetString("DeviceInformation", resourceCulture);
            }
        }
        
        public static string DeviceModel {
            get {
                return ResourceManager.GetString("DeviceModel", resourceCulture);
            }
        }
        
        public static string DeviceStatus {
            get {
                return ResourceManager.GetString("DeviceStatus", resourceCulture);
            }
        }
        
        public static string DiagnosticMessage1 {
            get {
                return ResourceManager.GetString("DiagnosticMessage1", resourceCulture);
            }
        }
        
        public static string Diagnostics {
            get {
                return ResourceManager.GetString("Diagnostics", resourceCulture);
            }
        }
        
        public static string DiagnosticStandard {
            get {
                return ResourceManager.GetString("DiagnosticStandard", resourceCulture);
            }
        }
        
        public static string DIFFERENCEERROR {
            get {
                return ResourceManager.GetString("DIFFERENCEERROR", resourceCulture);
            }
        }
        
        public static string DigitalApplicationSheet {
            get {
                return ResourceManager.GetString("DigitalApplicationSheet", resourceCulture);
            }
        }
        
        public static string DigitalBenchTest {
            get {
                return ResourceManager.GetString("DigitalBenchTest", resourceCulture);
            }
        }
        
        public static string DigitalMapIdentifier {
            get {
                return ResourceManager.GetString("DigitalMapIdentifier", resourceCulture);
            }
        }
        
        public static string DIL {
            get {
                return ResourceManager.GetString("DIL", resourceCulture);
            }
        }
        
        public static string DILCalculate {
            get {
                return ResourceManager.GetString("DILCalculate", resourceCulture);
            }
        }
        
        public static string DILEquals {
            get {
                return ResourceManager.GetString("DILEquals", resourceCulture);
            }
        }
        
        public static string DILSwitches {
            get {
                return ResourceManager.GetString("DILSwitches", resourceCulture);
            }
        }
        
        public static string DILSWSettings {
            get {
                return ResourceManager.GetString("DILSWSettings", resourceCulture);
            }
        }
        
        public static string DimmingInput {
            get {
                return ResourceManager.GetString("DimmingInput", resourceCulture);
            }
        }
        
        public static string DimMode {
            get {
                return ResourceManager.GetString("DimMode", resourceCulture);
            }
        }
        
        public static string DimModePreset {
            get {
                return ResourceManager.GetString("DimModePreset", resourceCulture);
            }
        }
        
        public static string DimParameters {
            get {
                return ResourceManager.GetString("DimParameters", resourceCulture);
            }
        }
        
        public static string DimParamLightOff {
            get {
                return ResourceManager.GetString("DimParamLightOff", resourceCulture);
            }
        }
        
        public static string DimParamLightOn {
            get {
                return ResourceManager.GetString("DimParamLightOn", resourceCulture);
            }
        }
        
        public static string DIN1 {
            get {
                return ResourceManager.GetString("DIN1", resourceCulture);
            }
        }
        
        public static string DIN2 {
            get {
                return ResourceManager.GetString("DIN2", resourceCulture);
            }
        }
        
        public static string Direction {
            get {
                return ResourceManager.GetString("Direction", resourceCulture);
            }
        }
        
        public static string Disable {
            get {
                return ResourceManager.GetString("Disable", resourceCulture);
            }
        }
        
        public static string Disabled {
            get {
                return ResourceManager.GetString("Disabled", resourceCulture);
            }
        }
        
        public static string DisconnectPowerAndVerifyPowerDisconnectOn {
            get {
                return ResourceManager.GetString("DisconnectPowerAndVerifyPowerDisconnectOn", resourceCulture);
            }
        }
        
        public static string DisconnectRedPlugFromTachographAndConnect {
            get {
                return ResourceManager.GetString("DisconnectRedPlugFromTachographAndConnect", resourceCulture);
            }
        }
        
        public static string DisconnectSensorAndVerifyToKmPerH {
            get {
                return ResourceManager.GetString("DisconnectSensorAndVerifyToKmPerH", resourceCulture);
            }
        }
        
        public static string discovery_3_NoSatNav {
            get {
                return ResourceManager.GetString("discovery_3_NoSatNav", resourceCulture);
            }
        }
        
        public static string discovery_WithABS {
            get {
                return ResourceManager.GetString("discovery_WithABS", resourceCulture);
            }
        }
        
        public static string discovery_WithoutABS {
            get {
                return ResourceManager.GetString("discovery_WithoutABS", resourceCulture);
            }
        }
        
        public static string DisplayBacklightSelection {
            get {
                return ResourceManager.GetString("DisplayBacklightSelection", resourceCulture);
            }
        }
        
        public static string DisplayFunction {
            get {
                return ResourceManager.GetString("DisplayFunction", resourceCulture);
            }
        }
        
        public static string DisplayTest {
            get {
                return ResourceManager.GetString("DisplayTest", resourceCulture);
            }
        }
        
        public static string DisplayVariant {
            get {
                return ResourceManager.GetString("DisplayVariant", resourceCulture);
            }
        }
        
        public static string DisregardAvailIInWork {
            get {
                return ResourceManager.GetString("DisregardAvailIInWork", resourceCulture);
            }
        }
        
        public static string DisregardAvailNonWork {
            get {
                return ResourceManager.GetString("DisregardAvailNonWork", resourceCulture);
            }
        }
        
        public static string DistanceEqualsM {
            get {
                return ResourceManager.GetString("DistanceEqualsM", resourceCulture);
            }
        }
        
        public static string DISTANCEERROR {
            get {
                return ResourceManager.GetString("DISTANCEERROR", resourceCulture);
            }
        }
        
        public static string DistanceMeasuredEqualsM {
            get {
                return ResourceManager.GetString("DistanceMeasuredEqualsM", resourceCulture);
            }
        }
        
        public static string DISTANCETEST {
            get {
                return ResourceManager.GetString("DISTANCETEST", resourceCulture);
            }
        }
        
        public static string DistanceTravelledEqualsKm {
            get {
                return ResourceManager.GetString("DistanceTravelledEqualsKm", resourceCulture);
            }
        }
        
        public static string DistanceTravelledM {
            get {
                return ResourceManager.GetString("DistanceTravelledM", resourceCulture);
            }
        }
        
        public static string DistDisp {
            get {
                return ResourceManager.GetString("DistDisp", resourceCulture);
            }
        }
        
        public static string DistributorName {
            get {
                return ResourceManager.GetString("DistributorName", resourceCulture);
            }
        }
        
        public static string DivisionRatio {
            get {
                return ResourceManager.GetString("DivisionRatio", resourceCulture);
            }
        }
        
        public static string DM1Light {
            get {
                return ResourceManager.GetString("DM1Light", resourceCulture);
            }
        }
        
        public static string Done {
            get {
                return ResourceManager.GetString("Done", resourceCulture);
            }
        }
        
        public static string DongleID {
            get {
                return ResourceManager.GetString("DongleID", resourceCulture);
            }
        }
        
        public static string DonglePulsesDisclaimer {
            get {
                return ResourceManager.GetString("DonglePulsesDisclaimer", resourceCulture);
            }
        }
        
        public static string DoNotRemoveUsb {
            get {
                return ResourceManager.GetString("DoNotRemoveUsb", resourceCulture);
            }
        }
        
        public static string DownloadTime {
            get {
                return ResourceManager.GetString("DownloadTime", resourceCulture);
            }
        }
        
        public static string DownloadValidation {
            get {
                return ResourceManager.GetString("DownloadValidation", resourceCulture);
            }
        }
        
        public static string Drive {
            get {
                return ResourceManager.GetString("Drive", resourceCulture);
            }
        }
        
        public static string Drive1Card {
            get {
                return ResourceManager.GetString("Drive1Card", resourceCulture);
            }
        }
        
        public static string Drive1Time {
            get {
                return ResourceManager.GetString("Drive1Time", resourceCulture);
            }
        }
        
        public static string Drive2Card {
            get {
                return ResourceManager.GetString("Drive2Card", resourceCulture);
            }
        }
        
        public static string Drive2Time {
            get {
                return ResourceManager.GetString("Drive2Time", resourceCulture);
            }
        }
        
        public static string DriveAtKmPerH {
            get {
                return ResourceManager.GetString("DriveAtKmPerH", resourceCulture);
            }
        }
        
        public static string DriveAtPlusPerKmPerH {
            get {
                return ResourceManager.GetString("DriveAtPlusPerKmPerH", resourceCulture);
            }
        }
        
        public static string Driver1And2SetTo {
            get {
                return ResourceManager.GetString("Driver1And2SetTo", resourceCulture);
            }
        }
        
        public static string Driver1ConsentStatus {
            get {
                return ResourceManager.GetString("Driver1ConsentStatus", resourceCulture);
            }
        }
        
        public static string Driver1LastOperationTime {
            get {
                return ResourceManager.GetString("Driver1LastOperationTime", resourceCulture);
            }
        }
        
        public static string Driver1PrefLang {
            get {
                return ResourceManager.GetString("Driver1PrefLang", resourceCulture);
            }
        }
        
        public static string Driver2ConsentStatus {
            get {
                return ResourceManager.GetString("Driver2ConsentStatus", resourceCulture);
            }
        }
        
        public static string Driver2LastOperationTime {
            get {
                return ResourceManager.GetString("Driver2LastOperationTime", resourceCulture);
            }
        }
        
        public static string Driver2PrefLang {
            get {
                return ResourceManager.GetString("Driver2PrefLang", resourceCulture);
            }
        }
        
        public static string DriverCard {
            get {
                return ResourceManager.GetString("DriverCard", resourceCulture);
            }
        }
        
        public static string DriverCardDownloadTimePeriod {
            get {
                return ResourceManager.GetString("DriverCardDownloadTimePeriod", resourceCulture);
            }
        }
        
        public static string DriverChart {
            get {
                return ResourceManager.GetString("DriverChart", resourceCulture);
            }
        }
        
        public static string DriverDuty {
            get {
                return ResourceManager.GetString("DriverDuty", resourceCulture);
            }
        }
        
        public static string DriveRecognised {
            get {
                return ResourceManager.GetString("DriveRecognised", resourceCulture);
            }
        }
        
        public static string DriverRecognise {
            get {
                return ResourceManager.GetString("DriverRecognise", resourceCulture);
            }
        }
        
        public static string DriverState {
            get {
                return ResourceManager.GetString("DriverState", resourceCulture);
            }
        }
        
        public static string DriverTime {
            get {
                return ResourceManager.GetString("DriverTime", resourceCulture);
            }
        }
        
        public static string DriveThenStartTest {
            get {
                return ResourceManager.GetString("DriveThenStartTest", resourceCulture);
            }
        }
        
        public static string DriveToCheckSpeed {
            get {
                return ResourceManager.GetString("DriveToCheckSpeed", resourceCulture);
            }
        }
        
        public static string DriveToPoint {
            get {
                return ResourceManager.GetString("DriveToPoint", resourceCulture);
            }
        }
        
        public static string DriveToPointAndStop {
            get {
                return ResourceManager.GetString("DriveToPointAndStop", resourceCulture);
            }
        }
        
        public static string DrivingWithoutAnAppropriateCard {
            get {
                return ResourceManager.GetString("DrivingWithoutAnAppropriateCard", resourceCulture);
            }
        }
        
        public static string DRTD1AndQUARIREX1Warning {
            get {
                return ResourceManager.GetString("DRTD1AndQUARIREX1Warning", resourceCulture);
            }
        }
        
        public static string DSRCActiveApp {
            get {
                return ResourceManager.GetString("DSRCActiveApp", resourceCulture);
            }
        }
        
        public static string DSRCCANType {
            get {
                return ResourceManager.GetString("DSRCCANType", resourceCulture);
            }
        }
        
        public static string DSRCCertID {
            get {
                return ResourceManager.GetString("DSRCCertID", resourceCulture);
            }
        }
        
        public static string DSRCCertIDPGN {
            get {
                return ResourceManager.GetString("DSRCCertIDPGN", resourceCulture);
            }
        }
        
        public static string DSRCConfigStation {
            get {
                return ResourceManager.GetString("DSRCConfigStation", resourceCulture);
            }
        }
        
        public static string DSRCConfigurations {
            get {
                return ResourceManager.GetString("DSRCConfigurations", resourceCulture);
            }
        }
        
        public static string DsrcConnect {
            get {
                return ResourceManager.GetString("DsrcConnect", resourceCulture);
            }
        }
        
        public static string DsrcConnectMessage1 {
            get {
                return ResourceManager.GetString("DsrcConnectMessage1", resourceCulture);
            }
        }
        
        public static string DsrcConnectMessage2 {
            get {
                return ResourceManager.GetString("DsrcConnectMessage2", resourceCulture);
            }
        }
        
        public static string DsrcConnectMessage3 {
            get {
                return ResourceManager.GetString("DsrcConnectMessage3", resourceCulture);
            }
        }
        
        public static string DsrcNoConnect {
            get {
                return ResourceManager.GetString("DsrcNoConnect", resourceCulture);
            }
        }
        
        public static string DSRCPaymentWarning {
            get {
                return ResourceManager.GetString("DSRCPaymentWarning", resourceCulture);
            }
        }
        
        public static string DsrcReaderIPAddress {
            get {
                return ResourceManager.GetString("DsrcReaderIPAddress", resourceCulture);
            }
        }
        
        public static string DSRCReaderPort {
            get {
                return ResourceManager.GetString("DSRCReaderPort", resourceCulture);
            }
        }
        
        public static string DsrcSignalStrength {
            get {
                return ResourceManager.GetString("DsrcSignalStrength", resourceCulture);
            }
        }
        
        public static string DSRCTimestampError {
            get {
                return ResourceManager.GetString("DSRCTimestampError", resourceCulture);
            }
        }
        
        public static string DSRCTransaction {
            get {
                return ResourceManager.GetString("DSRCTransaction", resourceCulture);
            }
        }
        
        public static string DTC {
            get {
                return ResourceManager.GetString("DTC", resourceCulture);
            }
        }
        
        public static string DTCActive {
            get {
                return ResourceManager.GetString("DTCActive", resourceCulture);
            }
        }
        
        public static string DTCEquals {
            get {
                return ResourceManager.GetString("DTCEquals", resourceCulture);
            }
        }
        
        public static string DtcNoInformation {
            get {
                return ResourceManager.GetString("DtcNoInformation", resourceCulture);
            }
        }
        
        public static string DTCO1381 {
            get {
                return ResourceManager.GetString("DTCO1381", resourceCulture);
            }
        }
        
        public static string Dtcs {
            get {
                return ResourceManager.GetString("Dtcs", resourceCulture);
            }
        }
    }
}
