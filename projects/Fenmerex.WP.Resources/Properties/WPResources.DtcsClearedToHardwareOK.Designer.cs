namespace Fenmerex.WP.Resources.Properties {
    using System;
    
    
    public partial class WPResources {
        
        public static string DtcsCleared {
            get {
                return ResourceManager.GetString("DtcsCleared", resourceCulture);
            }
        }
        
        public static string DtcsEnabled {
            get {
                return ResourceManager.GetString("DtcsEnabled", resourceCulture);
            }
        }
        
        public static string DTCWarning {
            get {
                return ResourceManager.GetString("DTCWarning", resourceCulture);
            }
        }
        
        public static string DTCX0x0003 {
            get {
                return ResourceManager.GetString("DTCX0x0003", resourceCulture);
            }
        }
        
        public static string DTCX0x0004 {
            get {
                return ResourceManager.GetString("DTCX0x0004", resourceCulture);
            }
        }
        
        public static string DTCX0x0007 {
            get {
                return ResourceManager.GetString("DTCX0x0007", resourceCulture);
            }
        }
        
        public static string DTCX0x0139 {
            get {
                return ResourceManager.GetString("DTCX0x0139", resourceCulture);
            }
        }
        
        public static string DTCX0x01C0 {
            get {
                return ResourceManager.GetString("DTCX0x01C0", resourceCulture);
            }
        }
        
        public static string DTCX0x0200 {
            get {
                return ResourceManager.GetString("DTCX0x0200", resourceCulture);
            }
        }
        
        public static string DTCX0x0300 {
            get {
                return ResourceManager.GetString("DTCX0x0300", resourceCulture);
            }
        }
        
        public static string DTCX0x0400 {
            get {
                return ResourceManager.GetString("DTCX0x0400", resourceCulture);
            }
        }
        
        public static string DTCX0x0500 {
            get {
                return ResourceManager.GetString("DTCX0x0500", resourceCulture);
            }
        }
        
        public static string DTCX0x05B1 {
            get {
                return ResourceManager.GetString("DTCX0x05B1", resourceCulture);
            }
        }
        
        public static string DTCX0x05B2 {
            get {
                return ResourceManager.GetString("DTCX0x05B2", resourceCulture);
            }
        }
        
        public static string DTCX0x05B3 {
            get {
                return ResourceManager.GetString("DTCX0x05B3", resourceCulture);
            }
        }
        
        public static string DTCX0x0660 {
            get {
                return ResourceManager.GetString("DTCX0x0660", resourceCulture);
            }
        }
        
        public static string DTCX0x0800 {
            get {
                return ResourceManager.GetString("DTCX0x0800", resourceCulture);
            }
        }
        
        public static string DTCX0x0900 {
            get {
                return ResourceManager.GetString("DTCX0x0900", resourceCulture);
            }
        }
        
        public static string DTCX0x0A70 {
            get {
                return ResourceManager.GetString("DTCX0x0A70", resourceCulture);
            }
        }
        
        public static string DTCX0x0B78 {
            get {
                return ResourceManager.GetString("DTCX0x0B78", resourceCulture);
            }
        }
        
        public static string DTCX0x0B80 {
            get {
                return ResourceManager.GetString("DTCX0x0B80", resourceCulture);
            }
        }
        
        public static string DTCX0x0C31 {
            get {
                return ResourceManager.GetString("DTCX0x0C31", resourceCulture);
            }
        }
        
        public static string DTCX0x0C80 {
            get {
                return ResourceManager.GetString("DTCX0x0C80", resourceCulture);
            }
        }
        
        public static string DTCX0x0D33 {
            get {
                return ResourceManager.GetString("DTCX0x0D33", resourceCulture);
            }
        }
        
        public static string DTCX0x0D40 {
            get {
                return ResourceManager.GetString("DTCX0x0D40", resourceCulture);
            }
        }
        
        public static string DTCX0x0D80 {
            get {
                return ResourceManager.GetString("DTCX0x0D80", resourceCulture);
            }
        }
        
        public static string DTCX0x0E80 {
            get {
                return ResourceManager.GetString("DTCX0x0E80", resourceCulture);
            }
        }
        
        public static string DTCX0x0F80 {
            get {
                return ResourceManager.GetString("DTCX0x0F80", resourceCulture);
            }
        }
        
        public static string DTCX0x1177 {
            get {
                return ResourceManager.GetString("DTCX0x1177", resourceCulture);
            }
        }
        
        public static string DTCX0x1260 {
            get {
                return ResourceManager.GetString("DTCX0x1260", resourceCulture);
            }
        }
        
        public static string DTCX0x2003 {
            get {
                return ResourceManager.GetString("DTCX0x2003", resourceCulture);
            }
        }
        
        public static string DTCX0x2004 {
            get {
                return ResourceManager.GetString("DTCX0x2004", resourceCulture);
            }
        }
        
        public static string DTCX0x2007 {
            get {
                return ResourceManager.GetString("DTCX0x2007", resourceCulture);
            }
        }
        
        public static string DTCX0x2180 {
            get {
                return ResourceManager.GetString("DTCX0x2180", resourceCulture);
            }
        }
        
        public static string DTCX0x2280 {
            get {
                return ResourceManager.GetString("DTCX0x2280", resourceCulture);
            }
        }
        
        public static string DTCX0x2280A {
            get {
                return ResourceManager.GetString("DTCX0x2280A", resourceCulture);
            }
        }
        
        public static string DTCX0x2280B {
            get {
                return ResourceManager.GetString("DTCX0x2280B", resourceCulture);
            }
        }
        
        public static string DTCX0x2280C {
            get {
                return ResourceManager.GetString("DTCX0x2280C", resourceCulture);
            }
        }
        
        public static string DTCX0x2380A {
            get {
                return ResourceManager.GetString("DTCX0x2380A", resourceCulture);
            }
        }
        
        public static string DTCX0x2380B {
            get {
                return ResourceManager.GetString("DTCX0x2380B", resourceCulture);
            }
        }
        
        public static string DTCX0x2380C {
            get {
                return ResourceManager.GetString("DTCX0x2380C", resourceCulture);
            }
        }
        
        public static string DTCX0x2380D {
            get {
                return ResourceManager.GetString("DTCX0x2380D", resourceCulture);
            }
        }
        
        public static string DTCX0x2452 {
            get {
                return ResourceManager.GetString("DTCX0x2452", resourceCulture);
            }
        }
        
        public static string DTCX0x2452A {
            get {
                return ResourceManager.GetString("DTCX0x2452A", resourceCulture);
            }
        }
        
        public static string DTCX0x2452B {
            get {
                return ResourceManager.GetString("DTCX0x2452B", resourceCulture);
            }
        }
        
        public static string DTCX0x2452C {
            get {
                return ResourceManager.GetString("DTCX0x2452C", resourceCulture);
            }
        }
        
        public static string DTCX0x2508 {
            get {
                return ResourceManager.GetString("DTCX0x2508", resourceCulture);
            }
        }
        
        public static string DTCX0x2508A {
            get {
                return ResourceManager.GetString("DTCX0x2508A", resourceCulture);
            }
        }
        
        public static string DTCX0x2508B {
            get {
                return ResourceManager.GetString("DTCX0x2508B", resourceCulture);
            }
        }
        
        public static string DTCX0x2508C {
            get {
                return ResourceManager.GetString("DTCX0x2508C", resourceCulture);
            }
        }
        
        public static string DTCX0x2680 {
            get {
                return ResourceManager.GetString("DTCX0x2680", resourceCulture);
            }
        }
        
        public static string DTCX0x2780 {
            get {
                return ResourceManager.GetString("DTCX0x2780", resourceCulture);
            }
        }
        
        public static string DTCX0x2880 {
            get {
                return ResourceManager.GetString("DTCX0x2880", resourceCulture);
            }
        }
        
        public static string DTCX0x2980 {
            get {
                return ResourceManager.GetString("DTCX0x2980", resourceCulture);
            }
        }
        
        public static string DTCX0x2A80 {
            get {
                return ResourceManager.GetString("DTCX0x2A80", resourceCulture);
            }
        }
        
        public static string DTCX0x2B80 {
            get {
                return ResourceManager.GetString("DTCX0x2B80", resourceCulture);
            }
        }
        
        public static string DTCX0x2C80 {
            get {
                return ResourceManager.GetString("DTCX0x2C80", resourceCulture);
            }
        }
        
        public static string DTCX0x2D80 {
            get {
                return ResourceManager.GetString("DTCX0x2D80", resourceCulture);
            }
        }
        
        public static string DTCX0x3000 {
            get {
                return ResourceManager.GetString("DTCX0x3000", resourceCulture);
            }
        }
        
        public static string DTCX0x900AA {
            get {
                return ResourceManager.GetString("DTCX0x900AA", resourceCulture);
            }
        }
        
        public static string DTCX0x900AB {
            get {
                return ResourceManager.GetString("DTCX0x900AB", resourceCulture);
            }
        }
        
        public static string DTCX0x900BA {
            get {
                return ResourceManager.GetString("DTCX0x900BA", resourceCulture);
            }
        }
        
        public static string DTCX0x900BB {
            get {
                return ResourceManager.GetString("DTCX0x900BB", resourceCulture);
            }
        }
        
        public static string DTCX0x900FA {
            get {
                return ResourceManager.GetString("DTCX0x900FA", resourceCulture);
            }
        }
        
        public static string DTCX0x900FB {
            get {
                return ResourceManager.GetString("DTCX0x900FB", resourceCulture);
            }
        }
        
        public static string DTCX0x9010A {
            get {
                return ResourceManager.GetString("DTCX0x9010A", resourceCulture);
            }
        }
        
        public static string DTCX0x9010B {
            get {
                return ResourceManager.GetString("DTCX0x9010B", resourceCulture);
            }
        }
        
        public static string DTCX0x9051A {
            get {
                return ResourceManager.GetString("DTCX0x9051A", resourceCulture);
            }
        }
        
        public static string DTCX0x9051B {
            get {
                return ResourceManager.GetString("DTCX0x9051B", resourceCulture);
            }
        }
        
        public static string DTCX0x9052A {
            get {
                return ResourceManager.GetString("DTCX0x9052A", resourceCulture);
            }
        }
        
        public static string DTCX0x9052B {
            get {
                return ResourceManager.GetString("DTCX0x9052B", resourceCulture);
            }
        }
        
        public static string DTCX0x9053 {
            get {
                return ResourceManager.GetString("DTCX0x9053", resourceCulture);
            }
        }
        
        public static string DTCX0x9060A {
            get {
                return ResourceManager.GetString("DTCX0x9060A", resourceCulture);
            }
        }
        
        public static string DTCX0x9060B {
            get {
                return ResourceManager.GetString("DTCX0x9060B", resourceCulture);
            }
        }
        
        public static string DTCX0x9061A {
            get {
                return ResourceManager.GetString("DTCX0x9061A", resourceCulture);
            }
        }
        
        public static string DTCX0x9061B {
            get {
                return ResourceManager.GetString("DTCX0x9061B", resourceCulture);
            }
        }
        
        public static string DTCX0x9062A {
            get {
                return ResourceManager.GetString("DTCX0x9062A", resourceCulture);
            }
        }
        
        public static string DTCX0x9062B {
            get {
                return ResourceManager.GetString("DTCX0x9062B", resourceCulture);
            }
        }
        
        public static string DTCX0x9063A {
            get {
                return ResourceManager.GetString("DTCX0x9063A", resourceCulture);
            }
        }
        
        public static string DTCX0x9063B {
            get {
                return ResourceManager.GetString("DTCX0x9063B", resourceCulture);
            }
        }
        
        public static string DTCX0x9064A {
            get {
                return ResourceManager.GetString("DTCX0x9064A", resourceCulture);
            }
        }
        
        public static string DTCX0x9064B {
            get {
                return ResourceManager.GetString("DTCX0x9064B", resourceCulture);
            }
        }
        
        public static string DTCX0x9430A {
            get {
                return ResourceManager.GetString("DTCX0x9430A", resourceCulture);
            }
        }
        
        public static string DTCX0x9430B {
            get {
                return ResourceManager.GetString("DTCX0x9430B", resourceCulture);
            }
        }
        
        public static string DTCX0xA00CA {
            get {
                return ResourceManager.GetString("DTCX0xA00CA", resourceCulture);
            }
        }
        
        public static string DTCX0xA00CB {
            get {
                return ResourceManager.GetString("DTCX0xA00CB", resourceCulture);
            }
        }
        
        public static string DTCX0xA00E {
            get {
                return ResourceManager.GetString("DTCX0xA00E", resourceCulture);
            }
        }
        
        public static string DTCX0xA050A {
            get {
                return ResourceManager.GetString("DTCX0xA050A", resourceCulture);
            }
        }
        
        public static string DTCX0xA050B {
            get {
                return ResourceManager.GetString("DTCX0xA050B", resourceCulture);
            }
        }
        
        public static string DTCX0xA400A {
            get {
                return ResourceManager.GetString("DTCX0xA400A", resourceCulture);
            }
        }
        
        public static string DTCX0xA400B {
            get {
                return ResourceManager.GetString("DTCX0xA400B", resourceCulture);
            }
        }
        
        public static string DTCX0xA411 {
            get {
                return ResourceManager.GetString("DTCX0xA411", resourceCulture);
            }
        }
        
        public static string DTCX0xA423A {
            get {
                return ResourceManager.GetString("DTCX0xA423A", resourceCulture);
            }
        }
        
        public static string DTCX0xA423B {
            get {
                return ResourceManager.GetString("DTCX0xA423B", resourceCulture);
            }
        }
        
        public static string DTCX0xA822A {
            get {
                return ResourceManager.GetString("DTCX0xA822A", resourceCulture);
            }
        }
        
        public static string DTCX0xA822B {
            get {
                return ResourceManager.GetString("DTCX0xA822B", resourceCulture);
            }
        }
        
        public static string DTCX0xC25900 {
            get {
                return ResourceManager.GetString("DTCX0xC25900", resourceCulture);
            }
        }
        
        public static string DTCX0xC46B00 {
            get {
                return ResourceManager.GetString("DTCX0xC46B00", resourceCulture);
            }
        }
        
        public static string DTCX0xD80000 {
            get {
                return ResourceManager.GetString("DTCX0xD80000", resourceCulture);
            }
        }
        
        public static string DTCX0xD90000 {
            get {
                return ResourceManager.GetString("DTCX0xD90000", resourceCulture);
            }
        }
        
        public static string DTCX0xF01762 {
            get {
                return ResourceManager.GetString("DTCX0xF01762", resourceCulture);
            }
        }
        
        public static string DTCX0xFD0B {
            get {
                return ResourceManager.GetString("DTCX0xFD0B", resourceCulture);
            }
        }
        
        public static string DualAxle {
            get {
                return ResourceManager.GetString("DualAxle", resourceCulture);
            }
        }
        
        public static string DualAxleRatio {
            get {
                return ResourceManager.GetString("DualAxleRatio", resourceCulture);
            }
        }
        
        public static string DualAxleVehicle {
            get {
                return ResourceManager.GetString("DualAxleVehicle", resourceCulture);
            }
        }
        
        public static string Duty {
            get {
                return ResourceManager.GetString("Duty", resourceCulture);
            }
        }
        
        public static string Dynafleet {
            get {
                return ResourceManager.GetString("Dynafleet", resourceCulture);
            }
        }
        
        public static string EchoTest {
            get {
                return ResourceManager.GetString("EchoTest", resourceCulture);
            }
        }
        
        public static string ECHOTestResult {
            get {
                return ResourceManager.GetString("ECHOTestResult", resourceCulture);
            }
        }
        
        public static string ECHOTestRunning {
            get {
                return ResourceManager.GetString("ECHOTestRunning", resourceCulture);
            }
        }
        
        public static string Economy {
            get {
                return ResourceManager.GetString("Economy", resourceCulture);
            }
        }
        
        public static string EconomyBand {
            get {
                return ResourceManager.GetString("EconomyBand", resourceCulture);
            }
        }
        
        public static string ECUProductionTestSystemNumber {
            get {
                return ResourceManager.GetString("ECUProductionTestSystemNumber", resourceCulture);
            }
        }
        
        public static string ECUSupplierNumber {
            get {
                return ResourceManager.GetString("ECUSupplierNumber", resourceCulture);
            }
        }
        
        public static string EEC1SourceAddress {
            get {
                return ResourceManager.GetString("EEC1SourceAddress", resourceCulture);
            }
        }
        
        public static string EFASExternal {
            get {
                return ResourceManager.GetString("EFASExternal", resourceCulture);
            }
        }
        
        public static string Efkon {
            get {
                return ResourceManager.GetString("Efkon", resourceCulture);
            }
        }
        
        public static string EjectLogically {
            get {
                return ResourceManager.GetString("EjectLogically", resourceCulture);
            }
        }
        
        public static string EjectPhysically {
            get {
                return ResourceManager.GetString("EjectPhysically", resourceCulture);
            }
        }
        
        public static string Email {
            get {
                return ResourceManager.GetString("Email", resourceCulture);
            }
        }
        
        public static string Enable {
            get {
                return ResourceManager.GetString("Enable", resourceCulture);
            }
        }
        
        public static string ENABLE2400 {
            get {
                return ResourceManager.GetString("ENABLE2400", resourceCulture);
            }
        }
        
        public static string Enabled {
            get {
                return ResourceManager.GetString("Enabled", resourceCulture);
            }
        }
        
        public static string EnabledIGNOff {
            get {
                return ResourceManager.GetString("EnabledIGNOff", resourceCulture);
            }
        }
        
        public static string EnabledIGNOn {
            get {
                return ResourceManager.GetString("EnabledIGNOn", resourceCulture);
            }
        }
        
        public static string EnabledIGNONOff {
            get {
                return ResourceManager.GetString("EnabledIGNONOff", resourceCulture);
            }
        }
        
        public static string EnabledWith120sTimeout {
            get {
                return ResourceManager.GetString("EnabledWith120sTimeout", resourceCulture);
            }
        }
        
        public static string EnabledWith30sTimeout {
            get {
                return ResourceManager.GetString("EnabledWith30sTimeout", resourceCulture);
            }
        }
        
        public static string ENABLESRE {
            get {
                return ResourceManager.GetString("ENABLESRE", resourceCulture);
            }
        }
        
        public static string Encrypted {
            get {
                return ResourceManager.GetString("Encrypted", resourceCulture);
            }
        }
        
        public static string EndOdometerEqualsKm {
            get {
                return ResourceManager.GetString("EndOdometerEqualsKm", resourceCulture);
            }
        }
        
        public static string EndOfRPMTest {
            get {
                return ResourceManager.GetString("EndOfRPMTest", resourceCulture);
            }
        }
        
        public static string EndOfRun {
            get {
                return ResourceManager.GetString("EndOfRun", resourceCulture);
            }
        }
        
        public static string EngineSize {
            get {
                return ResourceManager.GetString("EngineSize", resourceCulture);
            }
        }
        
        public static string ENGINETYPE {
            get {
                return ResourceManager.GetString("ENGINETYPE", resourceCulture);
            }
        }
        
        public static string EngSpeedRec {
            get {
                return ResourceManager.GetString("EngSpeedRec", resourceCulture);
            }
        }
        
        public static string ENSUREVEHICLE {
            get {
                return ResourceManager.GetString("ENSUREVEHICLE", resourceCulture);
            }
        }
        
        public static string Enter {
            get {
                return ResourceManager.GetString("Enter", resourceCulture);
            }
        }
        
        public static string EnterCorrection {
            get {
                return ResourceManager.GetString("EnterCorrection", resourceCulture);
            }
        }
        
        public static string EnterDistance {
            get {
                return ResourceManager.GetString("EnterDistance", resourceCulture);
            }
        }
        
        public static string EnterECUSerialNumber {
            get {
                return ResourceManager.GetString("EnterECUSerialNumber", resourceCulture);
            }
        }
        
        public static string EnterKFactor {
            get {
                return ResourceManager.GetString("EnterKFactor", resourceCulture);
            }
        }
        
        public static string EnterKFactorAndSpeed {
            get {
                return ResourceManager.GetString("EnterKFactorAndSpeed", resourceCulture);
            }
        }
        
        public static string EnterMKIIISer {
            get {
                return ResourceManager.GetString("EnterMKIIISer", resourceCulture);
            }
        }
        
        public static string EnterNewDate {
            get {
                return ResourceManager.GetString("EnterNewDate", resourceCulture);
            }
        }
        
        public static string EnterNewTime {
            get {
                return ResourceManager.GetString("EnterNewTime", resourceCulture);
            }
        }
        
        public static string EnterPin {
            get {
                return ResourceManager.GetString("EnterPin", resourceCulture);
            }
        }
        
        public static string EnterSpeed {
            get {
                return ResourceManager.GetString("EnterSpeed", resourceCulture);
            }
        }
        
        public static string EnterTheDistanceTravelledInMmHere {
            get {
                return ResourceManager.GetString("EnterTheDistanceTravelledInMmHere", resourceCulture);
            }
        }
        
        public static string EnterTheLFactor {
            get {
                return ResourceManager.GetString("EnterTheLFactor", resourceCulture);
            }
        }
        
        public static string EnterTime {
            get {
                return ResourceManager.GetString("EnterTime", resourceCulture);
            }
        }
        
        public static string EnterVIN {
            get {
                return ResourceManager.GetString("EnterVIN", resourceCulture);
            }
        }
        
        public static string EnterWFactor {
            get {
                return ResourceManager.GetString("EnterWFactor", resourceCulture);
            }
        }
        
        public static string EqualsPulsePerKm {
            get {
                return ResourceManager.GetString("EqualsPulsePerKm", resourceCulture);
            }
        }
        
        public static string ERROR {
            get {
                return ResourceManager.GetString("ERROR", resourceCulture);
            }
        }
        
        public static string Estonia {
            get {
                return ResourceManager.GetString("Estonia", resourceCulture);
            }
        }
        
        public static string Event15 {
            get {
                return ResourceManager.GetString("Event15", resourceCulture);
            }
        }
        
        public static string Events {
            get {
                return ResourceManager.GetString("Events", resourceCulture);
            }
        }
        
        public static string EventsAndFaultsTREP {
            get {
                return ResourceManager.GetString("EventsAndFaultsTREP", resourceCulture);
            }
        }
        
        public static string ExistingWFactor {
            get {
                return ResourceManager.GetString("ExistingWFactor", resourceCulture);
            }
        }
        
        public static string ExitENTER {
            get {
                return ResourceManager.GetString("ExitENTER", resourceCulture);
            }
        }
        
        public static string ExpectedDistanceEqualsKm {
            get {
                return ResourceManager.GetString("ExpectedDistanceEqualsKm", resourceCulture);
            }
        }
        
        public static string ExpertParameters {
            get {
                return ResourceManager.GetString("ExpertParameters", resourceCulture);
            }
        }
        
        public static string EXPIRED {
            get {
                return ResourceManager.GetString("EXPIRED", resourceCulture);
            }
        }
        
        public static string ExtendedData {
            get {
                return ResourceManager.GetString("ExtendedData", resourceCulture);
            }
        }
        
        public static string ExtendedSerialNumber {
            get {
                return ResourceManager.GetString("ExtendedSerialNumber", resourceCulture);
            }
        }
        
        public static string ExtendedTest {
            get {
                return ResourceManager.GetString("ExtendedTest", resourceCulture);
            }
        }
        
        public static string External {
            get {
                return ResourceManager.GetString("External", resourceCulture);
            }
        }
        
        public static string ExternalNoDetection {
            get {
                return ResourceManager.GetString("ExternalNoDetection", resourceCulture);
            }
        }
        
        public static string ExtLFactor {
            get {
                return ResourceManager.GetString("ExtLFactor", resourceCulture);
            }
        }
        
        public static string Factor {
            get {
                return ResourceManager.GetString("Factor", resourceCulture);
            }
        }
        
        public static string FactorEqualsMm {
            get {
                return ResourceManager.GetString("FactorEqualsMm", resourceCulture);
            }
        }
        
        public static string FactorMismatch {
            get {
                return ResourceManager.GetString("FactorMismatch", resourceCulture);
            }
        }
        
        public static string FactorUnstable {
            get {
                return ResourceManager.GetString("FactorUnstable", resourceCulture);
            }
        }
        
        public static string Failed {
            get {
                return ResourceManager.GetString("Failed", resourceCulture);
            }
        }
        
        public static string FailedFetchingUpdate {
            get {
                return ResourceManager.GetString("FailedFetchingUpdate", resourceCulture);
            }
        }
        
        public static string FailedToImportNFiles {
            get {
                return ResourceManager.GetString("FailedToImportNFiles", resourceCulture);
            }
        }
        
        public static string FailedToSaveUserConfig {
            get {
                return ResourceManager.GetString("FailedToSaveUserConfig", resourceCulture);
            }
        }
        
        public static string FailedToUnpairNDevices {
            get {
                return ResourceManager.GetString("FailedToUnpairNDevices", resourceCulture);
            }
        }
        
        public static string FastExtended {
            get {
                return ResourceManager.GetString("FastExtended", resourceCulture);
            }
        }
        
        public static string FaxNumber {
            get {
                return ResourceManager.GetString("FaxNumber", resourceCulture);
            }
        }
        
        public static string FieldFlash {
            get {
                return ResourceManager.GetString("FieldFlash", resourceCulture);
            }
        }
        
        public static string FileName {
            get {
                return ResourceManager.GetString("FileName", resourceCulture);
            }
        }
        
        public static string FileTransferFailed {
            get {
                return ResourceManager.GetString("FileTransferFailed", resourceCulture);
            }
        }
        
        public static string FileValidation {
            get {
                return ResourceManager.GetString("FileValidation", resourceCulture);
            }
        }
        
        public static string FilterByCANType {
            get {
                return ResourceManager.GetString("FilterByCANType", resourceCulture);
            }
        }
        
        public static string FilterOnSpeedSensorSignalPinB3 {
            get {
                return ResourceManager.GetString("FilterOnSpeedSensorSignalPinB3", resourceCulture);
            }
        }
        
        public static string FinalLFactor {
            get {
                return ResourceManager.GetString("FinalLFactor", resourceCulture);
            }
        }
        
        public static string FinalOdometer {
            get {
                return ResourceManager.GetString("FinalOdometer", resourceCulture);
            }
        }
        
        public static string FinalOdometerDistanceTravelledKm {
            get {
                return ResourceManager.GetString("FinalOdometerDistanceTravelledKm", resourceCulture);
            }
        }
        
        public static string FinishMm {
            get {
                return ResourceManager.GetString("FinishMm", resourceCulture);
            }
        }
        
        public static string Finland {
            get {
                return ResourceManager.GetString("Finland", resourceCulture);
            }
        }
        
        public static string Finnish {
            get {
                return ResourceManager.GetString("Finnish", resourceCulture);
            }
        }
        
        public static string FirmwareExpired {
            get {
                return ResourceManager.GetString("FirmwareExpired", resourceCulture);
            }
        }
        
        public static string FirmwareVersion {
            get {
                return ResourceManager.GetString("FirmwareVersion", resourceCulture);
            }
        }
        
        public static string FirstPulseIsReceivedStop {
            get {
                return ResourceManager.GetString("FirstPulseIsReceivedStop", resourceCulture);
            }
        }
        
        public static string FitTestChartsAndCloseDrawerCheck {
            get {
                return ResourceManager.GetString("FitTestChartsAndCloseDrawerCheck", resourceCulture);
            }
        }
        
        public static string FIXEDDIST1 {
            get {
                return ResourceManager.GetString("FIXEDDIST1", resourceCulture);
            }
        }
        
        public static string FIXEDDIST2 {
            get {
                return ResourceManager.GetString("FIXEDDIST2", resourceCulture);
            }
        }
        
        public static string FixedDistance1M {
            get {
                return ResourceManager.GetString("FixedDistance1M", resourceCulture);
            }
        }
        
        public static string FixedDistanceLength {
            get {
                return ResourceManager.GetString("FixedDistanceLength", resourceCulture);
            }
        }
        
        public static string FixedDistanceRunTolerance {
            get {
                return ResourceManager.GetString("FixedDistanceRunTolerance", resourceCulture);
            }
        }
        
        public static string FixedDistanceSoftwareVersion {
            get {
                return ResourceManager.GetString("FixedDistanceSoftwareVersion", resourceCulture);
            }
        }
        
        public static string FixedDistanceToleranceError {
            get {
                return ResourceManager.GetString("FixedDistanceToleranceError", resourceCulture);
            }
        }
        
        public static string FixedDistLeng {
            get {
                return ResourceManager.GetString("FixedDistLeng", resourceCulture);
            }
        }
        
        public static string Flags {
            get {
                return ResourceManager.GetString("Flags", resourceCulture);
            }
        }
        
        public static string FlashFirmware {
            get {
                return ResourceManager.GetString("FlashFirmware", resourceCulture);
            }
        }
        
        public static string FolderAlreadyContainsFiles {
            get {
                return ResourceManager.GetString("FolderAlreadyContainsFiles", resourceCulture);
            }
        }
        
        public static string ForFurtherInformationOnDTCCodePress {
            get {
                return ResourceManager.GetString("ForFurtherInformationOnDTCCodePress", resourceCulture);
            }
        }
        
        public static string ForSecs {
            get {
                return ResourceManager.GetString("ForSecs", resourceCulture);
            }
        }
        
        public static string Forward {
            get {
                return ResourceManager.GetString("Forward", resourceCulture);
            }
        }
        
        public static string France {
            get {
                return ResourceManager.GetString("France", resourceCulture);
            }
        }
        
        public static string FrenchRRWPCWarning {
            get {
                return ResourceManager.GetString("FrenchRRWPCWarning", resourceCulture);
            }
        }
        
        public static string FrequencyTest {
            get {
                return ResourceManager.GetString("FrequencyTest", resourceCulture);
            }
        }
        
        public static string FrontConnector {
            get {
                return ResourceManager.GetString("FrontConnector", resourceCulture);
            }
        }
        
        public static string FrontWheelDrive {
            get {
                return ResourceManager.GetString("FrontWheelDrive", resourceCulture);
            }
        }
        
        public static string FrontWheelDriveCalibration {
            get {
                return ResourceManager.GetString("FrontWheelDriveCalibration", resourceCulture);
            }
        }
        
        public static string Function {
            get {
                return ResourceManager.GetString("Function", resourceCulture);
            }
        }
        
        public static string Functions {
            get {
                return ResourceManager.GetString("Functions", resourceCulture);
            }
        }
        
        public static string GearboxType {
            get {
                return ResourceManager.GetString("GearboxType", resourceCulture);
            }
        }
        
        public static string GeneralReject {
            get {
                return ResourceManager.GetString("GeneralReject", resourceCulture);
            }
        }
        
        public static string GeolocationCANMode {
            get {
                return ResourceManager.GetString("GeolocationCANMode", resourceCulture);
            }
        }
        
        public static string GeolocationCANType {
            get {
                return ResourceManager.GetString("GeolocationCANType", resourceCulture);
            }
        }
        
        public static string GeolocCanModeBasic {
            get {
                return ResourceManager.GetString("GeolocCanModeBasic", resourceCulture);
            }
        }
        
        public static string GeolocCanModeGeneric {
            get {
                return ResourceManager.GetString("GeolocCanModeGeneric", resourceCulture);
            }
        }
        
        public static string GeolocCanModeIntense {
            get {
                return ResourceManager.GetString("GeolocCanModeIntense", resourceCulture);
            }
        }
        
        public static string Germany {
            get {
                return ResourceManager.GetString("Germany", resourceCulture);
            }
        }
        
        public static string GettingChallenge {
            get {
                return ResourceManager.GetString("GettingChallenge", resourceCulture);
            }
        }
        
        public static string GettingUpgrade {
            get {
                return ResourceManager.GetString("GettingUpgrade", resourceCulture);
            }
        }
        
        public static string GNSSAntennaChoice {
            get {
                return ResourceManager.GetString("GNSSAntennaChoice", resourceCulture);
            }
        }
        
        public static string GNSSDistance {
            get {
                return ResourceManager.GetString("GNSSDistance", resourceCulture);
            }
        }
        
        public static string GNSSFixDisclaimer {
            get {
                return ResourceManager.GetString("GNSSFixDisclaimer", resourceCulture);
            }
        }
        
        public static string GNSSSpeedQualityLimit {
            get {
                return ResourceManager.GetString("GNSSSpeedQualityLimit", resourceCulture);
            }
        }
        
        public static string Good {
            get {
                return ResourceManager.GetString("Good", resourceCulture);
            }
        }
        
        public static string Goods {
            get {
                return ResourceManager.GetString("Goods", resourceCulture);
            }
        }
        
        public static string GreaterThanPercentEqualsTestFailed {
            get {
                return ResourceManager.GetString("GreaterThanPercentEqualsTestFailed", resourceCulture);
            }
        }
        
        public static string Greece {
            get {
                return ResourceManager.GetString("Greece", resourceCulture);
            }
        }
        
        public static string Hardware {
            get {
                return ResourceManager.GetString("Hardware", resourceCulture);
            }
        }
        
        public static string HardwareNumber {
            get {
                return ResourceManager.GetString("HardwareNumber", resourceCulture);
            }
        }
        
        public static string HardwareOK {
            get {
                return ResourceManager.GetString("HardwareOK", resourceCulture);
            }
        }
    }
}
