using Fenmerex.WP.Common.XCut.Enum;

namespace Fenmerex.WP.Common.Services.Libraries.UDS
{
    /// <summary>
    /// A UDS negative response (0x7F, requested service, negative response code).
    /// ErrorCode is the negative response code, e.g. 0x21 busy-repeat-request or 0x78 response pending.
    /// </summary>
    public class NegativeResponseException : UDSException
    {
        public NegativeResponseException(byte requestSID, byte responseCode)
            : base($"UDS negative response 0x{responseCode:X2} to service 0x{requestSID:X2}",
                   EnumErrorCode.EcuResponseFailure)
        {
            RequestSID = requestSID;
            ErrorCode = responseCode;
        }

        public byte RequestSID { get; }

        public new byte ErrorCode { get; }
    }
}
