namespace Fenmerex.WP.Common.Services.Libraries.KLine.Messaging
{
    // The diagnostic session types that StartKlineSession sends, under the names the Programmer's data
    // providers (part 134) use. Declared in no part; StartKlineSession sends each value as a
    // KlineMessage.KlineMessageTypes: 0x02 the programming session, 0x03 the adjustment (extended)
    // session, 0x04 the standard (default) session. 0x01 is the stop message, which is not a session:
    // the link itself is stopped by StopKlineComms.

    public enum KlineSessionTypes : byte
    {
        SessionTypeDefault = 0x04,
        SessionTypeManufacturerExtended = 0x03,
    }

    public enum KlineSession : byte
    {
        NormalSession = 0x04,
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
        public const byte StopSession = 0x04;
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
