/*
 * Turns the update service's async calls into blocking ones for a unit update sequence: get the
 * proposed next software state, open a payload request with the unit's challenge, read its status
 * and session, download the payload and log the outcome. Values returned by earlier calls are the
 * inputs later ones take: the RUP id goes to VUPInfoRequest, its request id to
 * VUPInfoPayloadRequest, and the VUP id returned there to VUPRequest and ActivityReport.
 */
using Fenmerex.WP.Applications.FieldFlash.Libraries.DA.DataTypes;
using Fenmerex.WP.Applications.FieldFlash.Libraries.DA.Interfaces;
using Fenmerex.WP.Applications.FieldFlash.Libraries.DA.Interfaces.DataTypes;
using Fenmerex.WP.Common.Services.Libraries.ConnectedService;
using Fenmerex.WP.Common.Services.Libraries.ConnectedService.DataModels;

namespace Fenmerex.WP.Applications.FieldFlash.Libraries.DA
{
    public class UpgradeDataProvider : IUpgradeDataProvider
    {
        private UpgradeCentralService ucService = new();

        public (IUpdateInfo, string) RequestUpgradeInfo(IUpdateInfo updateInfo)
        {
            // NUL characters in the hardware id become the digit '0' before sending, so an id read
            // with embedded zero bytes still travels as a printable string.
            Smart2RUPRequest? request = new Smart2RUPRequest()
            {
                ECUSerialNumber = updateInfo.ECUSerialNumber,
                HardwareId = updateInfo.HardwareId.Replace('\0', '0'),
                HardwareNumber = updateInfo.HardwareNumber,
                HardwareVersion = updateInfo.HardwareVersion,
                MapId = updateInfo.MapId,
                SoftwareId = updateInfo.SoftwareId
            };

            IUpdateInfo result = new UpdateInfo();

            // Blocks until the service replies; a failure surfaces here as an AggregateException
            // thrown by Result.
            var rupResponse = ucService.VUUpdateRequestAsync(request).Result;

            // Hardware fields are copied from the input unchanged, while the software, map and
            // approval fields below come from the service's proposed next state.
            result.HardwareVersion = updateInfo.HardwareVersion;
            result.HardwareNumber = updateInfo.HardwareNumber;
            result.HardwareId = updateInfo.HardwareId;
            result.ECUSerialNumber = updateInfo.ECUSerialNumber;

            // A null response leaves the next-state fields and the returned RUP id as empty
            // strings rather than throwing.
            result.MapId = rupResponse?.NextMapId ?? string.Empty;
            result.SoftwareId = rupResponse?.NextSoftwareId ?? string.Empty;
            result.TypeApprovalRevision = rupResponse?.NextTypeApprovalRevision ?? string.Empty;

            return (result, rupResponse?.RUPId ?? string.Empty);
        }

        public string VUPInfoRequest(string ecuSerialNumber, string rupId, byte[] challenge)
        {
            Smart2VUPInfoResponse smart2VUPInfoResponse = new Smart2VUPInfoResponse();

            // Builds a 10-byte serial: on a little-endian host serial "1" gives bytes 01 00 00 00,
            // six zero bytes are appended, and reversing yields nine zeros then 01, a big-endian
            // number zero-padded on the left. A non-numeric serial makes Convert.ToInt32 throw
            // FormatException.
            var items = System.BitConverter.GetBytes(Convert.ToInt32(ecuSerialNumber)).ToList();
            items.AddRange(new byte[] { 0, 0, 0, 0, 0, 0 });
            items.Reverse();

            var request = new Smart2VUPInfoRequest()
            {
                ECUSerialNumber = Convert.ToBase64String(items.ToArray()),
                VUChallenge = Convert.ToBase64String(challenge),
                RUPId = rupId
            };

            Task.Run(async () => smart2VUPInfoResponse = await ucService.VUPInfoRequestAsync(request)).Wait();
            return smart2VUPInfoResponse.RequestId;
        }

        public (string, byte[], bool) VUPInfoPayloadRequest(string requestId)
        {
            Smart2VUPInfoPayloadResponse smart2VUPInfoPayloadResponse = new Smart2VUPInfoPayloadResponse();
            var request = new Smart2VUPInfoPayloadRequest()
            {
                RequestId = requestId,
            };

            Task.Run(async () => smart2VUPInfoPayloadResponse = await ucService.VUPInfoPayloadRequestAsync(request)).Wait();
            // A null session decodes to an empty array; the flag is true only when the status
            // reads "completed" in any letter case.
            return (smart2VUPInfoPayloadResponse.VUPId, Convert.FromBase64String(smart2VUPInfoPayloadResponse.VUSession ?? string.Empty), smart2VUPInfoPayloadResponse.Status.ToLower() == "completed");
        }

        public byte[] VUPRequest(IUpdateInfo currentUpdateInfo, IUpdateInfo nextUpdateInfo, string vupId)
        {
            Smart2VUPResponse smart2VUPResponse = new Smart2VUPResponse();
            var request = new Smart2VUPRequest()
            {
                HardwareId = currentUpdateInfo.HardwareId,
                HardwareNumber = currentUpdateInfo.HardwareNumber,
                HardwareVersion = currentUpdateInfo.HardwareVersion,
                SoftwareId = currentUpdateInfo.SoftwareId,
                MapId = currentUpdateInfo.MapId,
                VUPId = vupId
            };
            Task.Run(async () => smart2VUPResponse = await ucService.VUPRequestAsync(request)).Wait();
            // The payload arrives Base64-encoded and is returned as raw bytes.
            return Convert.FromBase64String(smart2VUPResponse.Payload);
        }

        public void ActivityReport(IUpdateInfo updateInfo, int activity, string vupId, string failMessage)
        {
            // The timestamp uses UTC and a 24-hour clock, so a report at 2:05:09 PM UTC carries
            // 14:05:09 after the year-month-day date.
            Smart2VUActivityRequest? request = new Smart2VUActivityRequest()
            {
                ECUSerialNumber = updateInfo.ECUSerialNumber,
                HardwareId = updateInfo.HardwareId,
                HardwareNumber = updateInfo.HardwareNumber,
                HardwareVersion = updateInfo.HardwareVersion,
                SoftwareId = updateInfo.SoftwareId,
                MapId = updateInfo.MapId,
                ActionDate = DateTime.UtcNow.ToString("yyyy-MM-dd HH:mm:ss"),
                VUPId = vupId,
                ActionType = activity,
                FailedMessage = failMessage
            };

            ucService.LogVUActivity(request);
        }

    }
}
