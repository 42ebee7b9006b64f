/*
 * Drives a VU update through the update provider, handing it GenVUP to answer the challenge and
 * ReportActivity to report activities through the upgrade data provider. GetNewUpdateInfo has to
 * run after CurrentUpdate is set and before PerformVUUpdate, because it stores the next update and
 * the id that GenVUP sends. GenVUP in turn stores the vup id that every later activity report
 * carries.
 */
using System.ComponentModel;
using System.Diagnostics;
using Fenmerex.WP.Applications.FieldFlash.Libraries.BL.Interfaces.Models;
using Fenmerex.WP.Applications.FieldFlash.Libraries.DA;
using Fenmerex.WP.Applications.FieldFlash.Libraries.DA.Interfaces;
using Fenmerex.WP.Applications.FieldFlash.Libraries.DA.Interfaces.DataTypes;
namespace Fenmerex.WP.Applications.FieldFlash.Libraries.BL.Models;
public class VUUpdateModel : IVUUpdateModel
{
    private readonly IVUUpdateProvider updateProvider;
    private readonly IUpgradeDataProvider upgradeDataProvider;
    private IUpdateInfo nextUpdate;
    /// <summary>
    /// Dictionary keys under which GenVUP returns the session bytes and the VUP payload.
    /// </summary>
    private const string session = "session";
    private const string vup = "vup";
    /// <summary>
    /// rupId is set by GetNewUpdateInfo and vupId by GenVUP, and ReportActivity sends whatever
    /// vupId holds at that moment.
    /// </summary>
    private string rupId = string.Empty;
    private string vupId = string.Empty;

    public VUUpdateModel(IVUUpdateProvider updateProvider, IUpgradeDataProvider upgradeDataProvider)
    {
        this.updateProvider = updateProvider;
        this.upgradeDataProvider = upgradeDataProvider;
    }
    public void PerformVUUpdate(CancellationToken cancellationToken, ProgressChangedEventHandler? progressHandler = null, RunWorkerCompletedEventHandler? continueWith = null) =>
        updateProvider.PerformVUUpdate((challenge, token) => GenVUP(challenge, token), (failMessage, activity, token) => ReportActivity(failMessage, activity, token), cancellationToken, progressHandler, continueWith);

    public void VerifyVUUpdate(CancellationToken cancellationToken, ProgressChangedEventHandler? progressHandler = null, RunWorkerCompletedEventHandler? continueWith = null) =>
        updateProvider.VerifyVUUpdate((failMessage, activity, token) => ReportActivity(failMessage, activity, token), cancellationToken, progressHandler, continueWith);

    public void DeployVUUpdate(CancellationToken cancellationToken, ProgressChangedEventHandler? progressHandler = null, RunWorkerCompletedEventHandler? continueWith = null)
        => updateProvider.DeployVUUpdate((failMessage, activity, token) => ReportActivity(failMessage, activity, token), cancellationToken, progressHandler, continueWith);


    public bool UpdateRunning { get => updateProvider.UpdateRunning; }

    public IUpdateInfo CurrentUpdate { get; set; }


    public IUpdateInfo GetUpdateInfoCAN() => updateProvider.UpdateInfo;


    public (IUpdateInfo updateInfo, string revupId) GetNewUpdateInfo()
    {
        // CurrentUpdate is passed to the request, and the returned update and id are kept in
        // fields for GenVUP.
        var result = upgradeDataProvider.RequestUpgradeInfo(CurrentUpdate);
        nextUpdate = result.updateInfo;
        rupId = result.revupId;
        return result;

    }

    /// <summary>
    /// Answers the challenge by registering a VUP info request, polling until its payload is ready,
    /// then fetching the VUP itself, and returns session and payload under their keys.
    /// </summary>
    private Dictionary<string, byte[]> GenVUP(byte[] challenge, CancellationToken cancellationToken)
    {
        var requestContent = new Dictionary<string, byte[]>();
        // This local shadows the session key constant, which is why the key is written as
        // VUUpdateModel.session below.
        byte[] session = Array.Empty<byte>();
        var requestId = upgradeDataProvider.VUPInfoRequest(nextUpdate.ECUSerialNumber, rupId, challenge);
        Trace.WriteLine("Got VUP Info request id: " + requestId);
        bool okay = false;
        // Polls every 5 seconds until the provider reports the payload ready; for example, two
        // not-ready answers and then a ready one mean three requests and about 10 seconds of
        // waiting.
        while (!okay)
        {

            (vupId, session, okay) = upgradeDataProvider.VUPInfoPayloadRequest(requestId);
            if (!okay)
            {
                // Both the delay and the wait observe the token, so cancelling during the pause
                // ends it with an exception instead of reaching the check below.
                Task.Delay(5000, cancellationToken).Wait(cancellationToken);
            }
            // Cancellation noticed here returns the dictionary without either key, so the caller
            // receives an empty response.
            if (cancellationToken.IsCancellationRequested)
            {
                return requestContent;
            }

        }
        requestContent.Add(VUUpdateModel.session, session);
        // Needs the current and next update together with the vup id just obtained from polling.
        var vupPayload = upgradeDataProvider.VUPRequest(CurrentUpdate, nextUpdate, vupId);
        requestContent.Add(VUUpdateModel.vup, vupPayload);
        return requestContent;
    }
    /// <summary>
    /// Each report carries the current update and the vup id from the latest GenVUP.
    /// </summary>
    private void ReportActivity(string failMessage, int activity, CancellationToken cancellationToken) => upgradeDataProvider.ActivityReport(CurrentUpdate, activity, vupId, failMessage);

    /// <summary>
    /// Cancels by disposing the update provider, while the model keeps holding that same instance
    /// afterwards.
    /// </summary>
    public void Cancel() => updateProvider.Dispose();
}
