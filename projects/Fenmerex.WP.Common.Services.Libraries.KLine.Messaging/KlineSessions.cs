namespace Fenmerex.WP.Common.Services.Libraries.KLine.Messaging
{
    // The diagnostic session types that StartKlineSession sends, under the names the Programmer's data
    // providers (part 134) use. Declared in no part; StartKlineSession sends each value as the
    // KlineMessage.KlineMessageTypes it names: the programming session, the adjustment (extended)
    // session, the standard (default) session. The stop message is not a session: the link itself is
    // stopped by StopKlineComms.

    public enum KlineSessionTypes : byte
    {
        SessionTypeDefault = (byte)KlineMessage.KlineMessageTypes.KLINE_STANDARD_MESSAGE,
        SessionTypeManufacturerExtended = (byte)KlineMessage.KlineMessageTypes.KLINE_ADJUST_MESSAGE,
    }

    public enum KlineSession : byte
    {
        NormalSession = (byte)KlineMessage.KlineMessageTypes.KLINE_STANDARD_MESSAGE,
        RoutineControlSessionOpen = (byte)KlineMessage.KlineMessageTypes.KLINE_PROG_MESSAGE,
    }

    public enum KlineSessions : byte
    {
        extendedDiagnosticSession = (byte)KlineMessage.KlineMessageTypes.KLINE_ADJUST_MESSAGE,
    }

    /// <summary>The same sessions as byte constants, the form ReadModifyActiaParameters passes them in.</summary>
    public static class KlineDiagnosticSessionTypes
    {
        public const byte initSession2 = (byte)KlineMessage.KlineMessageTypes.KLINE_PROG_MESSAGE;
        public const byte StopSession = (byte)KlineMessage.KlineMessageTypes.KLINE_STANDARD_MESSAGE;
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
