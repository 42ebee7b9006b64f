/*
 * Declares a provider that runs a VU update through three calls (perform, verify and deploy), each
 * taking an activity callback, a cancellation token and optional progress and completion handlers.
 * It exposes update info and a running flag, can cancel an update, and is disposable.
 */
using System.ComponentModel;
using Fenmerex.WP.Applications.FieldFlash.Libraries.DA.Interfaces.DataTypes;

namespace Fenmerex.WP.Applications.FieldFlash.Libraries.DA.Interfaces
{
    /// <summary>
    /// Flashes a VU firmware update over UDS (written from VUUpdateProvider, part 195, and VUUpdateModel, 187).
    /// </summary>
    public interface IVUUpdateProvider : IDisposable
    {
        IUpdateInfo UpdateInfo { get; }

        bool UpdateRunning { get; }

        /// <summary>
        /// Only perform takes obtainVUP, which maps a byte array and the token to a dictionary of
        /// named byte arrays.
        /// </summary>
        void PerformVUUpdate(Func<byte[], CancellationToken, Dictionary<string, byte[]>> obtainVUP, Action<string?, int, CancellationToken> reportActivity, CancellationToken cancellationToken, ProgressChangedEventHandler progressHandler = null, RunWorkerCompletedEventHandler continueWith = null);

        void VerifyVUUpdate(Action<string?, int, CancellationToken> reportActivity, CancellationToken cancellationToken, ProgressChangedEventHandler progressHandler = null, RunWorkerCompletedEventHandler continueWith = null);

        void DeployVUUpdate(Action<string?, int, CancellationToken> reportActivity, CancellationToken cancellationToken, ProgressChangedEventHandler progressHandler = null, RunWorkerCompletedEventHandler continueWith = null);

        void CancelUpdate();
    }
}
