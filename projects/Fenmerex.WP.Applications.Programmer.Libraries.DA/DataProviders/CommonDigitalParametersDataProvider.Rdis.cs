namespace Fenmerex.WP.Applications.Programmer.Libraries.DA.DataProviders
{
    /// <summary>
    /// The digital RDIs that CommonSE5000ParametersDataProvider.AdditionalTachoParameters.cs reads and keys its value lists by.
    /// The numbers are the ones the code gives these parameters: the RDI description map of part 085
    /// (ResourceMaps) and the digital_RDI_* identifiers of part 155; the printer drawer is read from the
    /// RDI FormatPrinterDrawerState reads.
    /// </summary>
    public partial class CommonDigitalParametersDataProvider
    {
        public const int ChassisidentRAMValue = 256;
        public const int NumberOfTeethOnphonicwheelRAMValue = 63770;
        public const int D4PinFunctionsGeneralWarningOutputRAMValueIndex = 64776;
        public const int D7PinEnabledKlineRearRAMValueIndex = 64785;
        public const int RpmfactorC3RAMValue = 64797;
        public const int PriorityLevelOfTxUSDTFramesRAMValue = 64812;
        public const int D1D2RegistrationValueIndex = 64816;
        public const int EngineSpeedRegistrationValueIndex = 64817;
        public const int VehicleSpeedRegistrationValueIndex = 64820;
        public const int D5pinenabledOverSpeedOutputRAMValueIndex = 64823;
        public const int QuitRemoteCommandRAMValue = 64839;
        public const int PrinterDrawerRAMValue = 64839;
        public const int IdentifierversionRAMValue = 64849;
        public const int C1pinenabledRAMValueIndex = 64887;
        public const int SpeedMeanFilterEnableValueIndex = 64911;
        public const int SpeedMeanFilterCustomRAMValue = 64912;
    }
}
