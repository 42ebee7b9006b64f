// Codes the uidebug stubs (part 161) name and no part declares. Each value is the one the Programmer's own
// providers and commands (parts 001, 134) use at the same place.

namespace Fenmerex.WP.Applications.ProgrammerTest.Stubs.BL.Models
{
    /// <summary>The 2400's driver speed control byte: 0 lets either driver's duty be set, 1 only driver 1's.</summary>
    public enum CarModeDuty : byte
    {
        Normal = 0,
        Optional = 1,
    }

    /// <summary>The status the bench test's clock read returns when the clock could not be read.</summary>
    public enum EnumOperationStatus : byte
    {
        Erred = 2,
    }
}

namespace Fenmerex.WP.Applications.ProgrammerTest.Stubs.DA.DataProviders
{
    /// <summary>The response identifier a CAN parameter write is checked against: digital 0x6E, analogue 0x7B.</summary>
    public enum InterfaceMessageRDITypeMajor : byte
    {
        RemoteDownLoad = 0x6E,
        TestAndCalibrate = 0x7B,
    }

    /// <summary>
    /// Customer types 4 and 71, whose installation date is written with the default response length, and the
    /// ISO software builds (1324/1381 0x00, 2200/2400 0x37; the 2500's 0x4B stands as 75) that may change the
    /// customer type.
    /// </summary>
    public enum EnumTachographCustomerOptionCodes : byte
    {
        THORSMES = 0x04,
        THORRentech = 0x47,
        Intercard = 0x00,
        AustroControl = 0x37,
    }

    /// <summary>The tachograph names (ITachoType.TachoNameId) the stubs switch on.</summary>
    public static class TachographType
    {
        public static class System
        {
            public const string SE5000 = "SE5000";
        }
    }
}

namespace Fenmerex.WP.Applications.Programmer.Libraries.DA.TachoParameters
{
    using static Fenmerex.WP.Common.Services.Libraries.KLine.KlineMessage;

    /// <summary>The 1381's output-parameter identifiers, the keys of their value lists.</summary>
    public static class KlineSender_1381
    {
        public const int RdiKlineC1pinfunctionsSpeedometerOutput = (int)KlineDigitalRDITypes.C1PinFunctionLen;
        public const int RdiKlineD4pinfunctionsGeneralWarningOutput = (int)KlineDigitalRDITypes.D4PinFunctionLen;
        public const int RdiKlineD5pinenabledOverSpeedOutput = (int)KlineDigitalRDITypes.D5PinFunctionLen;
        public const int RdiKlineD6pinfunctionsSpeedPulseOutput = (int)KlineDigitalRDITypes.D6PinFunctionLen;
        public const int RdiKlineD7pinenabledKLineRear = (int)KlineDigitalRDITypes.D7PinFunctionLen;
        public const int RdiKlineFilterOnSpeedSensorSignalPinB3 = (int)KlineDigitalRDITypes.FilterPinB3Len;
        public const int RdiKlinePinD6 = unchecked((ushort)KlineDigitalRDITypes.PinD6Len);
        public const int RdiKlineRevsInputC3PerCAN = (int)KlineDigitalRDITypes.RevsInputLen;
        public const int RdiKlineKLineSerialDataOutput = (int)KlineDigitalRDITypes.SerialDataOutputLen;
        public const int RdiKlineVImpulse = (int)KlineDigitalRDITypes.D6VImpulseLen;
    }
}
