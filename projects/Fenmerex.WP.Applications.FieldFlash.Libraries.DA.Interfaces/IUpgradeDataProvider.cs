using Fenmerex.WP.Applications.FieldFlash.Libraries.DA.Interfaces.DataTypes;

namespace Fenmerex.WP.Applications.FieldFlash.Libraries.DA.Interfaces
{
    /// <summary>
    /// Calls the upgrade service for a VU update (written from UpgradeDataProvider, part 195, and VUUpdateModel, 187).
    /// </summary>
    public interface IUpgradeDataProvider
    {
        (IUpdateInfo updateInfo, string revupId) RequestUpgradeInfo(IUpdateInfo updateInfo);

        string VUPInfoRequest(string ecuSerialNumber, string rupId, byte[] challenge);

        (string, byte[], bool) VUPInfoPayloadRequest(string requestId);

        byte[] VUPRequest(IUpdateInfo currentUpdateInfo, IUpdateInfo nextUpdateInfo, string vupId);

        void ActivityReport(IUpdateInfo updateInfo, int activity, string vupId, string failMessage);
    }
}
