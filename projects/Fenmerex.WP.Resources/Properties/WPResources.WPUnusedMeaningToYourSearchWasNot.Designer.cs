namespace Fenmerex.WP.Resources.Properties {
    public partial class WPResources {

        public static string WPUnusedMeaningSealPositionNoUsed {
            get {
                return ResourceManager.GetString("WPUnusedMeaningSealPositionNoUsed", resourceCulture);
            }
        }
        
        public static string WPUseQRCodeScanner {
            get {
                return ResourceManager.GetString("WPUseQRCodeScanner", resourceCulture);
            }
        }
        
        public static string WPValidationCorrectionFactorRangeWarning {
            get {
                return ResourceManager.GetString("WPValidationCorrectionFactorRangeWarning", resourceCulture);
            }
        }
        
        public static string WPVDOInternal {
            get {
                return ResourceManager.GetString("WPVDOInternal", resourceCulture);
            }
        }
        
        public static string WPVDOP {
            get {
                return ResourceManager.GetString("WPVDOP", resourceCulture);
            }
        }
        
        public static string WPVehicleGNSSBasedSpeed {
            get {
                return ResourceManager.GetString("WPVehicleGNSSBasedSpeed", resourceCulture);
            }
        }
        
        public static string WPVehicleManufacturerHardwareNumber {
            get {
                return ResourceManager.GetString("WPVehicleManufacturerHardwareNumber", resourceCulture);
            }
        }
        
        public static string WPVehicleUnit {
            get {
                return ResourceManager.GetString("WPVehicleUnit", resourceCulture);
            }
        }
        
        public static string WPVerifyingTachoPinCode {
            get {
                return ResourceManager.GetString("WPVerifyingTachoPinCode", resourceCulture);
            }
        }
        
        public static string WPVersion {
            get {
                return ResourceManager.GetString("WPVersion", resourceCulture);
            }
        }
        
        public static string WPVIN {
            get {
                return ResourceManager.GetString("WPVIN", resourceCulture);
            }
        }
        
        public static string WPVINFullStr {
            get {
                return ResourceManager.GetString("WPVINFullStr", resourceCulture);
            }
        }
        
        public static string WPVMECUSoftNum {
            get {
                return ResourceManager.GetString("WPVMECUSoftNum", resourceCulture);
            }
        }
        
        public static string WPVMECUSWVerNo {
            get {
                return ResourceManager.GetString("WPVMECUSWVerNo", resourceCulture);
            }
        }
        
        public static string WPVMSparePartNum {
            get {
                return ResourceManager.GetString("WPVMSparePartNum", resourceCulture);
            }
        }
        
        public static string WPVRN {
            get {
                return ResourceManager.GetString("WPVRN", resourceCulture);
            }
        }
        
        public static string WPVRNShort {
            get {
                return ResourceManager.GetString("WPVRNShort", resourceCulture);
            }
        }
        
        public static string WPWarrantyParameters {
            get {
                return ResourceManager.GetString("WPWarrantyParameters", resourceCulture);
            }
        }
        
        public static string WPWFactor {
            get {
                return ResourceManager.GetString("WPWFactor", resourceCulture);
            }
        }
        
        public static string WPWheelH1LimitMessage {
            get {
                return ResourceManager.GetString("WPWheelH1LimitMessage", resourceCulture);
            }
        }
        
        public static string WPWheelH2LimitMessage {
            get {
                return ResourceManager.GetString("WPWheelH2LimitMessage", resourceCulture);
            }
        }
        
        public static string WPWheelRadiusLimitMessage {
            get {
                return ResourceManager.GetString("WPWheelRadiusLimitMessage", resourceCulture);
            }
        }
        
        public static string WPWireless {
            get {
                return ResourceManager.GetString("WPWireless", resourceCulture);
            }
        }
        
        public static string WPWorkshopAddress {
            get {
                return ResourceManager.GetString("WPWorkshopAddress", resourceCulture);
            }
        }
        
        public static string WPWorkshopCardPin {
            get {
                return ResourceManager.GetString("WPWorkshopCardPin", resourceCulture);
            }
        }
        
        public static string WPWorkshopPurplePin {
            get {
                return ResourceManager.GetString("WPWorkshopPurplePin", resourceCulture);
            }
        }
        
        public static string WPWrongTachoType {
            get {
                return ResourceManager.GetString("WPWrongTachoType", resourceCulture);
            }
        }
        
        public static string WPYear {
            get {
                return ResourceManager.GetString("WPYear", resourceCulture);
            }
        }
        
        public static string WPYearGreaterThan1970 {
            get {
                return ResourceManager.GetString("WPYearGreaterThan1970", resourceCulture);
            }
        }
        
        public static string WPYes {
            get {
                return ResourceManager.GetString("WPYes", resourceCulture);
            }
        }
        
        public static string WPYouAreConnectedTo {
            get {
                return ResourceManager.GetString("WPYouAreConnectedTo", resourceCulture);
            }
        }
        
        public static string Write {
            get {
                return ResourceManager.GetString("Write", resourceCulture);
            }
        }
        
        public static string wspAnalogueBenchTestSettings {
            get {
                return ResourceManager.GetString("wspAnalogueBenchTestSettings", resourceCulture);
            }
        }
        
        public static string wspCheckingBenchTestActivities {
            get {
                return ResourceManager.GetString("wspCheckingBenchTestActivities", resourceCulture);
            }
        }
        
        public static string wspDriverDutySettings {
            get {
                return ResourceManager.GetString("wspDriverDutySettings", resourceCulture);
            }
        }
        
        public static string wspDutyForSecounds {
            get {
                return ResourceManager.GetString("wspDutyForSecounds", resourceCulture);
            }
        }
        
        public static string wspDutyTestEntry {
            get {
                return ResourceManager.GetString("wspDutyTestEntry", resourceCulture);
            }
        }
        
        public static string wspDutyTestStep {
            get {
                return ResourceManager.GetString("wspDutyTestStep", resourceCulture);
            }
        }
        
        public static string wspDutyTimeSettings {
            get {
                return ResourceManager.GetString("wspDutyTimeSettings", resourceCulture);
            }
        }
        
        public static string wspMoreThanOneUpgradeDetected {
            get {
                return ResourceManager.GetString("wspMoreThanOneUpgradeDetected", resourceCulture);
            }
        }
        
        public static string wspNotDetected {
            get {
                return ResourceManager.GetString("wspNotDetected", resourceCulture);
            }
        }
        
        public static string wspOneCompletedTestStepRequired {
            get {
                return ResourceManager.GetString("wspOneCompletedTestStepRequired", resourceCulture);
            }
        }
        
        public static string wspPleaseEnterDuration {
            get {
                return ResourceManager.GetString("wspPleaseEnterDuration", resourceCulture);
            }
        }
        
        public static string wspPleaseEnterSpeed {
            get {
                return ResourceManager.GetString("wspPleaseEnterSpeed", resourceCulture);
            }
        }
        
        public static string wspPleaseSelectDuty {
            get {
                return ResourceManager.GetString("wspPleaseSelectDuty", resourceCulture);
            }
        }
        
        public static string wspSelectBenchTestType {
            get {
                return ResourceManager.GetString("wspSelectBenchTestType", resourceCulture);
            }
        }
        
        public static string wspSpeedTestEntry {
            get {
                return ResourceManager.GetString("wspSpeedTestEntry", resourceCulture);
            }
        }
        
        public static string wspSpeedTestStep {
            get {
                return ResourceManager.GetString("wspSpeedTestStep", resourceCulture);
            }
        }
        
        public static string wspSpeedTimeSettings {
            get {
                return ResourceManager.GetString("wspSpeedTimeSettings", resourceCulture);
            }
        }
        
        public static string wspUnknown {
            get {
                return ResourceManager.GetString("wspUnknown", resourceCulture);
            }
        }
        
        public static string wspVerifyCorrectSymbols {
            get {
                return ResourceManager.GetString("wspVerifyCorrectSymbols", resourceCulture);
            }
        }
        
        public static string wspVerifyCorrectSymbols2 {
            get {
                return ResourceManager.GetString("wspVerifyCorrectSymbols2", resourceCulture);
            }
        }
        
        public static string WTFirstMinBreak {
            get {
                return ResourceManager.GetString("WTFirstMinBreak", resourceCulture);
            }
        }
        
        public static string WTPeriodsOfAvail {
            get {
                return ResourceManager.GetString("WTPeriodsOfAvail", resourceCulture);
            }
        }
        
        public static string WVehicleCharacteristicFactor {
            get {
                return ResourceManager.GetString("WVehicleCharacteristicFactor", resourceCulture);
            }
        }
        
        public static string YearFormat {
            get {
                return ResourceManager.GetString("YearFormat", resourceCulture);
            }
        }
        
        public static string YEAROFMANUFACTURE {
            get {
                return ResourceManager.GetString("YEAROFMANUFACTURE", resourceCulture);
            }
        }
        
        public static string YouAreConnectedToAnTachograph {
            get {
                return ResourceManager.GetString("YouAreConnectedToAnTachograph", resourceCulture);
            }
        }
        
        public static string YouAreConnectedToAnTachographReadData {
            get {
                return ResourceManager.GetString("YouAreConnectedToAnTachographReadData", resourceCulture);
            }
        }
        
        public static string YouHaveLessThan5MinuteOperational {
            get {
                return ResourceManager.GetString("YouHaveLessThan5MinuteOperational", resourceCulture);
            }
        }
        
        public static string YourDocuments {
            get {
                return ResourceManager.GetString("YourDocuments", resourceCulture);
            }
        }
        
        public static string YourSearchWasNot {
            get {
                return ResourceManager.GetString("YourSearchWasNot", resourceCulture);
            }
        }
    }
}
