namespace Fenmerex.WP.Common.Services.Libraries.KLine.Messaging
{
    // The diagnostic session types that StartKlineSession sends, under the names the Programmer's data
    // providers (part 134) use. Declared in no part; the values are those of part 023's
    // ParameterValues.ActiveDiagnosticSession (0x01 default, 0x02 programming, 0x03 extended), and the
    // session the BL comms helpers open before security access and writes is 2.

    public enum KlineSessionTypes : byte
    {
        SessionTypeDefault = 0x01,
        SessionTypeManufacturerExtended = 0x03,
    }

    public enum KlineSession : byte
    {
        NormalSession = 0x01,
        RoutineControlSessionOpen = 0x02,
    }

    public enum KlineSessions : byte
    {
        extendedDiagnosticSession = 0x03,
    }

    /// <summary>The same sessions as byte constants, the form ReadModifyActiaParameters passes them in.</summary>
    public static class KlineDiagnosticSessionTypes
    {
        public const byte initSession2 = 0x02;
        public const byte StopSession = 0x01;
    }

    /// <summary>
    /// The positive-response service ids a write is checked against (serviceIdentifier): 0x6E for a
    /// digital write, 0x7B for an analogue one, as part 051's TachoParametersKLineProvider gives them.
    /// </summary>
    public enum KlineMessageConstRdbi : byte
    {
        RdbiPosRespRoutineControlNoSessionRestore = 0x6E,
        RdbiPosRespRoutineControlSessionRestore = 0x7B,
    }
}
