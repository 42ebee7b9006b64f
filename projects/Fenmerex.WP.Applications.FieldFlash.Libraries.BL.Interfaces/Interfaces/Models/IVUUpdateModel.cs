/*
 * Contract for a VU update run in three phases, perform, verify and deploy, each taking a
 * cancellation token and optional progress and completion handlers. It also reads the current
 * update information, requests the next update with its id, and offers Cancel and an UpdateRunning
 * flag.
 */
using System.ComponentModel;
using Fenmerex.WP.Applications.FieldFlash.Libraries.DA.Interfaces.DataTypes;

namespace Fenmerex.WP.Applications.FieldFlash.Libraries.BL.Interfaces.Models
{
    public interface IVUUpdateModel
    {
        void PerformVUUpdate(CancellationToken cancellationToken, ProgressChangedEventHandler? progressHandler = null, RunWorkerCompletedEventHandler? continueWith = null);
        void VerifyVUUpdate(CancellationToken cancellationToken, ProgressChangedEventHandler? progressHandler = null, RunWorkerCompletedEventHandler? continueWith = null);
        void DeployVUUpdate(CancellationToken cancellationToken, ProgressChangedEventHandler? progressHandler = null, RunWorkerCompletedEventHandler? continueWith = null);
        void Cancel();
        bool UpdateRunning { get; }
        IUpdateInfo? CurrentUpdate { get; set; }
        IUpdateInfo? GetUpdateInfoCAN();
        (IUpdateInfo updateInfo, string revupId) GetNewUpdateInfo();
    }
}
