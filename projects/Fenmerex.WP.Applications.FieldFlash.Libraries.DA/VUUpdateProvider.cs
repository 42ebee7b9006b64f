/*
 * Drives a VU update over UDS on CAN in three stages, each started on its own: start (get a
 * challenge, fetch and upload the update files, then start and poll verification), verify (poll a
 * verification already started) and deploy (run the deploy routine and check that the software or
 * map identifiers changed). Each public entry point sets the stage number, a linked cancellation
 * token and the activity callback, then runs the matching DoWork handler on a BackgroundWorker.
 * The handlers share the comms port, the UDS provider and the last reply through fields, and each
 * handler closes and releases them in its finally block. Progress goes out through ReportProgress
 * with an UpgradeState. Errors reach VUUpdateRunWorkerCompleted, which frees the state and passes
 * them to the host.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Fenmerex.WP.Applications.FieldFlash.Libraries.DA.DataTypes;
using Fenmerex.WP.Applications.FieldFlash.Libraries.DA.Interfaces;
using Fenmerex.WP.Applications.FieldFlash.Libraries.DA.Interfaces.DataTypes;
using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
using Fenmerex.WP.Common.Services.Libraries.IFBoardComms;
using Fenmerex.WP.Common.Services.Libraries.ResourceDisposal;
using Fenmerex.WP.Common.Services.Libraries.UDS;
using Fenmerex.WP.Common.Services.Libraries.UDSOnCAN;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Common.XCut.Messages;
using Fenmerex.WP.Common.XCut.SyleliaExceptions;
using Fenmerex.WP.Resources.Properties;
using Fenmerex.WP.Frameworks.WizardFrameworkNet6.Libraries.Messages;
using Trace = System.Diagnostics.Trace;

namespace Fenmerex.WP.Applications.FieldFlash.Libraries.DA;

/// <summary>
/// Holds one BackgroundWorker at a time. A new stage builds a new worker only after the previous
/// one has completed and been set to null.
/// </summary>
public class VUUpdateProvider : CommsDisposableObject, IVUUpdateProvider
{
    #region fields

    /// <summary>
    /// Set by each entry point. It is called with a message and the number 1 after the file
    /// transfer, and with the number 2 on verification failures and on deploy results. The message
    /// is null or empty on success paths.
    /// </summary>
    private Action<string?, int, CancellationToken> ReportActivity;
    private IInterfaceComms interfaceComms;
    private IUDSOnCAN udsOnCANProvider;
    /// <summary>
    /// Last UDS reply, shared so the polling loops and the status parsing after them read the same
    /// message.
    /// </summary>
    private UDSMessage response;
    /// <summary>
    /// Comes from a source linked to the caller's token, so either the caller or CancelUpdate can
    /// cancel the work. Both fields are replaced on every entry point call.
    /// </summary>
    private CancellationToken cancellationToken;
    private CancellationTokenSource cancelSource;

    private BackgroundWorker updateVU;
    /// <summary>
    /// Supplied by PerformVUUpdate. It takes the VU challenge and must return the file contents
    /// under the keys held in session and vup; the default returns an empty dictionary.
    /// </summary>
    private Func<byte[], CancellationToken, Dictionary<string, byte[]>> ObtainVUP = (_, _) => new();
    /// <summary>
    /// Nonzero while a DoWork handler runs; a long so it can be set and read with Interlocked from
    /// the worker and from other threads.
    /// </summary>
    private long updateRunning;

    /// <summary>
    ///     0 - Start Update <br/>
    ///     1 - Verify Update <br/>
    ///     2 - Deploy Update <br/>
    /// </summary>
    private byte updateStep;
    /// <summary>
    /// Static, so each new instance overwrites the value that every instance passes to the error
    /// display.
    /// </summary>
    private static string fingerprint = string.Empty;

    /// <summary>
    /// Used both as file names in the VU delete and add file requests and as keys into the fetched
    /// dictionary.
    /// </summary>
    private const string session = "session";
    private const string vup = "vup";

    /// <summary>
    /// Routine identifiers for StartRoutineControl and RequestRoutineResult. The init, verify-files
    /// and deploy ones drive the three stages.
    /// </summary>
    private const UInt16 RC_RI_UPG_INIT_UPGRADE = 0xF196;
    private const UInt16 RC_RI_UPG_VERIFY_FILES = 0xF197;
    private const UInt16 RC_RI_UPG_VERIFY_PARAM = 0xF198;
    private const UInt16 RC_RI_UPG_DEPLOY = 0xF199;

    #endregion

    /// <summary>
    /// Requests the port on first use. The field keeps it until a handler's finally block, the
    /// completion handler or disposal releases it and sets the field back to null.
    /// </summary>
    private IInterfaceComms InterfaceComms => interfaceComms ??= CommsAllocationManager.RequestComPort(this);

    /// <summary>
    /// An empty UpdateInfo until a deploy succeeds, then the values read back from the VU.
    /// </summary>
    public IUpdateInfo UpdateInfo { get; private set; } = new UpdateInfo();

    /// <summary>
    /// Disposal polls this until it turns false.
    /// </summary>
    public bool UpdateRunning => Interlocked.Read(ref updateRunning) != 0;

    public VUUpdateProvider(string fingerprint)
    {
        VUUpdateProvider.fingerprint = fingerprint;
    }

    #region Public Methods
    /// <summary>
    /// Starts stage 0. Null handlers are replaced with no-op delegates so the worker events can
    /// always be wired. Returns once the worker is started; results arrive through progressHandler
    /// and continueWith.
    /// </summary>
    public void PerformVUUpdate(Func<byte[], CancellationToken, Dictionary<string, byte[]>> obtainVUP, Action<string?, int, CancellationToken> reportActivity, CancellationToken cancellationToken, ProgressChangedEventHandler progressHandler = null, RunWorkerCompletedEventHandler continueWith = null)
    {
        cancelSource = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken);
        this.cancellationToken = cancelSource.Token;

        updateStep = 0;

        ObtainVUP = obtainVUP;

        ReportActivity = reportActivity;

        if (continueWith == null)
        {
            continueWith = (_, _) => { };
        }
        if (progressHandler == null)
        {
            progressHandler = (_, _) => { };
        }

        ConfigureBackgroundWorker(progressHandler, continueWith);

        RunVUUpdateThread();
    }

    /// <summary>
    /// Starts stage 1 against a VU whose verification was started earlier, so no file fetcher is
    /// needed.
    /// </summary>
    public void VerifyVUUpdate(Action<string?, int, CancellationToken> reportActivity, CancellationToken cancellationToken, ProgressChangedEventHandler progressHandler = null, RunWorkerCompletedEventHandler continueWith = null)
    {
        cancelSource = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken);
        this.cancellationToken = cancelSource.Token;

        updateStep = 1;

        ReportActivity = reportActivity;

        if (continueWith == null)
        {
            continueWith = (_, _) => { };
        }
        if (progressHandler == null)
        {
            progressHandler = (_, _) => { };
        }

        ConfigureBackgroundWorker(progressHandler, continueWith);

        RunVUUpdateThread();
    }

    /// <summary>
    /// Starts stage 2, following the same pattern as the other entry points.
    /// </summary>
    public void DeployVUUpdate(Action<string?, int, CancellationToken> reportActivity, CancellationToken cancellationToken, ProgressChangedEventHandler progressHandler = null, RunWorkerCompletedEventHandler continueWith = null)
    {
        cancelSource = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken);
        this.cancellationToken = cancelSource.Token;

        updateStep = 2;

        ReportActivity = reportActivity;

        if (continueWith == null)
        {
            continueWith = (_, _) => { };
        }
        if (progressHandler == null)
        {
            progressHandler = (_, _) => { };
        }

        ConfigureBackgroundWorker(progressHandler, continueWith);

        RunVUUpdateThread();
    }

    /// <summary>
    /// The DoWork handlers stop at their next token check. A cancel that reaches a handler as
    /// OperationCanceledException ends the stage without an error.
    /// </summary>
    public void CancelUpdate()
    {
        updateVU?.CancelAsync();
        cancelSource?.Cancel();
    }
    #endregion

    #region Private Methods
    /// <summary>
    /// Builds a worker only when none exists and picks its DoWork handler from updateStep at that
    /// moment. Because the completion handler nulls updateVU, the next call builds a worker for its
    /// own step. An updateStep outside 0 to 2 throws here, on the calling thread.
    /// </summary>
    private void ConfigureBackgroundWorker(ProgressChangedEventHandler progressHandler, RunWorkerCompletedEventHandler continueWith)
    {
        if (updateVU == null)
        {
            updateVU = new BackgroundWorker
            {
                WorkerSupportsCancellation = true
            };

            updateVU.WorkerReportsProgress = true;
            updateVU.WorkerSupportsCancellation = true;
            updateVU.DoWork += updateStep switch
            {
                0 => VUUpdateDoWork,
                1 => VUVerifyDoWork,
                2 => VUDeployDoWork,
                _ => throw new ArgumentOutOfRangeException(nameof(updateStep))
            };

            // continueWith is subscribed after VUUpdateRunWorkerCompleted, so the caller's
            // handler runs once the worker and comms state have been released and nulled.
            updateVU.RunWorkerCompleted += VUUpdateRunWorkerCompleted;
            updateVU.RunWorkerCompleted += continueWith;

            updateVU.ProgressChanged += progressHandler;
        }
    }

    /// <summary>
    /// A worker that is still busy keeps running, and the call does nothing.
    /// </summary>
    private void RunVUUpdateThread()
    {
        if (updateVU.IsBusy != true)
        {
            updateVU.RunWorkerAsync();
        }
    }

    /// <summary>
    /// Uses a CANLib channel when one is found (anything but -1). Otherwise it wraps the serial
    /// interface comms, switching on fast serial when asked. Only the start stage asks for fast
    /// serial, and that stage's finally block turns it off again.
    /// </summary>
    private IUDSOnCAN GetUDSOnCAN(bool fastSerial = false)
    {
        int canLibChannel = UDSOnCANLib.GetCANLibChannel();

        if (canLibChannel != -1)
        {
            return new UDSOnCANLib(UDSOnCANLib.GetCANLibChannel());
        }
        else
        {
            if (fastSerial)
            {
                InterfaceComms.FastSerial = true;
            }
            return new UDSOnCAN(InterfaceComms, true);
        }
    }

    /// <summary>
    /// The order matters. The link, the diagnostic session and the secure session must be open
    /// before InitUpdate; the challenge must exist before the files are fetched; and the files must
    /// be uploaded before verification starts.
    /// </summary>
    private void VUUpdateDoWork(object sender, DoWorkEventArgs e)
    {
        Interlocked.Exchange(ref updateRunning, 1);

        try
        {
            interfaceComms ??= CommsAllocationManager.RequestComPort(this);

            udsOnCANProvider = GetUDSOnCAN(true);
            // The same addressing is used in all three stages.
            udsOnCANProvider.DestinationAddress = 0xEE;
            udsOnCANProvider.SourceAddress = 0xF1;

            cancellationToken.ThrowIfCancellationRequested();

            OpenUDS();

            udsOnCANProvider.OpenDiagnosticSession(0x41);

            udsOnCANProvider.OpenSecureSession(0x1, null, 0x2);

            var challenge = InitUpdate();

            updateVU.ReportProgress(0, UpgradeState.GettingUpdate);

            Dictionary<string, byte[]> files;
            try
            {
                // A missing session or vup key raises later in TransferUpdateFiles, which wraps it
                // as a file transfer failure.
                files = ObtainVUP.Invoke(challenge, cancellationToken);
            }
            catch (Exception exp)
            {
                // An inner SyleliaException keeps its own user-facing text; any other failure
                // gets the generic fetch message.
                if (exp.InnerException is SyleliaException innerExp)
                {
                    throw new SyleliaException("Failed to fetch update files!", innerExp, innerExp.FriendlyDescription, innerExp.SuggestedResolution, EnumErrorCode.EC_Common_HWO_Exception);
                }

                throw new SyleliaException("Failed to fetch update files!", exp, WPResources.FailedFetchingUpdate, WPResources.TryAgainContactSupport, EnumErrorCode.EC_Common_HWO_Exception);
            }

            cancellationToken.ThrowIfCancellationRequested();

            TransferUpdateFiles(files);

            StartVerification();

            // A fixed 2 second pause between starting verification and the first poll cycle.
            Task.Delay(2000).Wait();

            CheckVerification();
        }
        catch (OperationCanceledException)
        { }
        finally
        {
            // Runs on success, error and cancel. The catch above swallows only cancels that arrive
            // unwrapped, so those reach the completion handler as a normal finish.
            udsOnCANProvider?.CloseDiagnosticSession();
            udsOnCANProvider?.Dispose();

            interfaceComms.FastSerial = false;
            if (interfaceComms != null)
            {
                CommsAllocationManager.ReleaseComPort(this);
                interfaceComms = null;
            }

            Interlocked.Exchange(ref updateRunning, 0);
        }
    }

    /// <summary>
    /// Makes up to five attempts. Each one deletes both VU files, starts the init routine and polls
    /// its result once a second while byte 4 of the reply is 0x2. The bare catch also takes
    /// cancels, so a cancelled token uses up the remaining attempts before the last exception is
    /// rethrown.
    /// </summary>
    private byte[] InitUpdate()
    {
        try
        {
            updateVU.ReportProgress(0, UpgradeState.GettingChallenge);

            byte[] challenge;

            int maxTries = 5;
            while (maxTries-- > 0)
            {
                try
                {
                    udsOnCANProvider.DeleteFileRequest(session);
                    udsOnCANProvider.DeleteFileRequest(vup);

                    response = udsOnCANProvider.StartRoutineControl(RC_RI_UPG_INIT_UPGRADE);

                    do
                    {
                        cancellationToken.ThrowIfCancellationRequested();

                        response = udsOnCANProvider.RequestRoutineResult(RC_RI_UPG_INIT_UPGRADE);

                        Task.Delay(1000).Wait();
                    } while (response.Data[4] == 0x2);

                    break;
                }
                catch
                {
                    // maxTries reaches 0 only during the fifth attempt, so failures on attempts
                    // one to four lead to a retry.
                    if (maxTries <= 0)
                    {
                        throw;
                    }
                }
            }

            // Bytes 3 and 4 arrive high byte first and are reversed for BitConverter, e.g. 0x12,
            // 0x34 reads as 0x1234 on a little-endian host.
            UInt16 upgradeStatus = BitConverter.ToUInt16(response.Data[3..5].Reverse().ToArray());
            if (upgradeStatus != 0x0000)
            {
                throw new SyleliaException($"Unexpected upgrade status - [0x{upgradeStatus:X4}]!",
                    WPResources.UnexpectedUpgradeStatus, WPResources.TryRestartingTheVU, EnumErrorCode.EC_Common_HWO_Exception, new SyleliaAppExtendedExceptionInfo());
            }

            challenge = response.Data[5..21]; // 16 bytes

            Trace.WriteLine("VU issued challenge [" + BitConverter.ToString(challenge) + "]");

            return challenge;
        }
        catch (Exception exp)
        {
            // Every failure here, including a cancel, is wrapped in a SyleliaException, so
            // cancellation during the challenge shows as an error, not a silent stop.
            throw new SyleliaException("Initiating VU ugrade failed!", exp,
                WPResources.CouldNotStartUgrade, WPResources.TryAgainContactSupport, EnumErrorCode.EC_Common_HWO_Exception);
        }
    }

    /// <summary>
    /// Uploads session first, then vup, each as an add file request, a block transfer and a
    /// transfer exit. Any failure, a cancel included, becomes a SyleliaException. The finally block
    /// always reports activity with 1, passing null on success or the truncated exception text.
    /// </summary>
    private void TransferUpdateFiles(Dictionary<string, byte[]> files)
    {
        string? activityMessage = null;

        try
        {
            UInt64 length = (UInt64)files[session].Length;

            udsOnCANProvider.AddFileRequest(session, 0x00, length, out int maxBlockSize);

            // Blocks are two bytes smaller than the size the VU returns, e.g. 258 gives 256-byte
            // blocks. Each percentage is reported as UploadingUpdate.
            udsOnCANProvider.TransferData(files[session],
                cancellationToken, percent => updateVU.ReportProgress(percent, UpgradeState.UploadingUpdate), (ushort)(maxBlockSize - 2));

            cancellationToken.ThrowIfCancellationRequested();

            udsOnCANProvider.TransferExitRequest();

            length = (UInt64)files[vup].Length;
            var vupFile = files[vup];
            Trace.WriteLine("Size: " + vupFile.Length);

            var start = DateTime.Now;
            Trace.WriteLine("Start time: " + start);

            udsOnCANProvider.AddFileRequest(vup, 0x00, (UInt64)vupFile.Length, out maxBlockSize);

            udsOnCANProvider.TransferData(vupFile,
                cancellationToken, percent => updateVU.ReportProgress(percent, UpgradeState.UploadingUpdate), (ushort)(maxBlockSize - 2));

            cancellationToken.ThrowIfCancellationRequested();

            Trace.WriteLine("End time: " + DateTime.Now);
            var totalTime = DateTime.Now - start;
            Trace.WriteLine("Data transfer time: " + totalTime.TotalMinutes);

            udsOnCANProvider.TransferExitRequest();
        }
        catch (Exception exp)
        {
            // Nested messages are flattened by ProcessExceptionMessage, then capped at 2048
            // characters.
            activityMessage = ProcessExceptionMessage(exp, "");
            activityMessage = Truncate("Failed file transfer: " + activityMessage, 2048);

            throw new SyleliaException("File transfer failed!", exp,
                WPResources.FileTransferFailed, WPResources.TryAgainContactSupport, EnumErrorCode.EC_Common_HWO_Exception);
        }
        finally
        {
            ReportActivity(activityMessage, 1, cancellationToken);
        }
    }

    /// <summary>
    /// Only negative responses are reported and wrapped here; other exceptions pass through
    /// unchanged.
    /// </summary>
    private void StartVerification()
    {
        try
        {
            updateVU.ReportProgress(0, UpgradeState.VerifyingAndProgamming);

            udsOnCANProvider.StartRoutineControl(RC_RI_UPG_VERIFY_FILES);
        }
        catch (NegativeResponseException exp)
        {
            // Capped at 255 characters, where the other failure messages use 2048.
            var activityMessage = Truncate("Failed starting verification: " + ProcessExceptionMessage(exp, ""), 255);
            ReportActivity(activityMessage, 2, cancellationToken);

            throw new SyleliaException("Starting verification failed!", exp,
                WPResources.CouldNotStartVerification, WPResources.TryAgainContactSupport, EnumErrorCode.EC_Common_HWO_Exception);
        }
    }

    /// <summary>
    /// Waits 3 seconds before each poll, so even a finished verification takes at least one 3
    /// second cycle. A cancel passes through as OperationCanceledException and is swallowed by the
    /// calling DoWork handler. Only negative responses are reported and wrapped here.
    /// </summary>
    private void CheckVerification()
    {
        try
        {
            updateVU.ReportProgress(0, UpgradeState.VerifyingAndProgamming);

            do
            {
                Task.Delay(3000).Wait();

                cancellationToken.ThrowIfCancellationRequested();

                response = udsOnCANProvider.RequestRoutineResult(RC_RI_UPG_VERIFY_FILES);
            } while (response.Data[3] == 1); // Verifying or programming are still ongoing

            Trace.WriteLine("Verification end time: " + DateTime.Now);

            updateVU.ReportProgress(0, UpgradeState.Finished);
        }
        catch (NegativeResponseException exp)
        {
            var activityMessage = Truncate("Verification Failed: " + ProcessExceptionMessage(exp, ""), 2048);
            ReportActivity(activityMessage, 2, cancellationToken);

            throw new SyleliaException("Verification failed!", exp,
                WPResources.VerificationFailed, WPResources.TryAgainContactSupport, EnumErrorCode.EC_Common_HWO_Exception);
        }
    }

    /// <summary>
    /// Opens the link without fast serial, then probes the verify routine result once. A negative
    /// response to that probe raises the no-verification error before any polling starts.
    /// </summary>
    private void VUVerifyDoWork(object sender, DoWorkEventArgs e)
    {
        Interlocked.Exchange(ref updateRunning, 1);

        try
        {
            interfaceComms ??= CommsAllocationManager.RequestComPort(this);

            udsOnCANProvider = GetUDSOnCAN();
            udsOnCANProvider.DestinationAddress = 0xEE;
            udsOnCANProvider.SourceAddress = 0xF1;

            cancellationToken.ThrowIfCancellationRequested();

            updateVU.ReportProgress(0, UpgradeState.VerifyingAndProgamming);

            OpenUDS();

            udsOnCANProvider.OpenDiagnosticSession(0x41);

            udsOnCANProvider.OpenSecureSession(0x1, null, 0x2);

            try
            {
                response = udsOnCANProvider.RequestRoutineResult(RC_RI_UPG_VERIFY_FILES); // See if Verify was done previously
            }
            catch (NegativeResponseException exp)
            {
                throw new SyleliaException("No verification ongoing!", exp,
                    WPResources.NoVerificationDoneOrOngoing, WPResources.CheckForUpdates, EnumErrorCode.EC_Common_HWO_Exception);
            }

            CheckVerification();

            updateVU.ReportProgress(0, UpgradeState.Finished);
        }
        catch (OperationCanceledException)
        { }
        finally
        {
            udsOnCANProvider?.CloseDiagnosticSession();
            udsOnCANProvider?.Dispose();

            if (interfaceComms != null)
            {
                CommsAllocationManager.ReleaseComPort(this);
                interfaceComms = null;
            }

            Interlocked.Exchange(ref updateRunning, 0);
        }
    }

    /// <summary>
    /// Sets up the link the same way as the verify stage, then hands the work to DeployUpdate.
    /// </summary>
    private void VUDeployDoWork(object sender, DoWorkEventArgs e)
    {
        Interlocked.Exchange(ref updateRunning, 1);

        try
        {
            interfaceComms ??= CommsAllocationManager.RequestComPort(this);

            udsOnCANProvider = GetUDSOnCAN();
            udsOnCANProvider.DestinationAddress = 0xEE;
            udsOnCANProvider.SourceAddress = 0xF1;

            cancellationToken.ThrowIfCancellationRequested();

            OpenUDS();

            udsOnCANProvider.OpenDiagnosticSession(0x41);

            udsOnCANProvider.OpenSecureSession(0x1, null, 0x2);

            DeployUpdate();

            updateVU.ReportProgress(0, UpgradeState.Finished);
        }
        catch (OperationCanceledException)
        { }
        finally
        {
            udsOnCANProvider?.CloseDiagnosticSession();
            udsOnCANProvider?.Dispose();

            if (interfaceComms != null)
            {
                CommsAllocationManager.ReleaseComPort(this);
                interfaceComms = null;
            }

            Interlocked.Exchange(ref updateRunning, 0);
        }
    }

    /// <summary>
    /// Reads the identifiers at 0xF194 and 0xFE7D before and after deployment, dropping the first
    /// two bytes of each reply before decoding.
    /// </summary>
    private void DeployUpdate()
    {
        try
        {
            updateVU.ReportProgress(0, UpgradeState.Deploying);

            var swidBefore = Encoding.ASCII.GetString(udsOnCANProvider.ReadDataByIdentifier(0xF194).Data[2..]);
            var MapIDBefore = Encoding.ASCII.GetString(udsOnCANProvider.ReadDataByIdentifier(0xFE7D).Data[2..]);

            UInt16? deploymentStatus = null;
            // Any exception from starting the routine is swallowed. deploymentStatus then stays
            // null and the status check is skipped. The diagnostic session is closed either way
            // before the wait.
            try
            {
                response = udsOnCANProvider.StartRoutineControl(RC_RI_UPG_DEPLOY);

                deploymentStatus = BitConverter.ToUInt16(response.Data[3..5].Reverse().ToArray());
            }
            catch { }
            finally
            {
                udsOnCANProvider.CloseDiagnosticSession();
            }

            if (deploymentStatus.HasValue)
            {
                HandleDeploymentStatus(deploymentStatus.Value);
            }

            // Waits 45 seconds, then reopens a session with 0x01 and reads the identifiers again.
            Task.Delay(45000).Wait();

            try
            {
                udsOnCANProvider.OpenDiagnosticSession(0x01);
            }
            catch
            {
                // on slow serial we might fail once.
                udsOnCANProvider.OpenDiagnosticSession(0x01);
            }

            var swidAfter = Encoding.ASCII.GetString(udsOnCANProvider.ReadDataByIdentifier(0xF194).Data[2..]);
            var MapIDAfter = Encoding.ASCII.GetString(udsOnCANProvider.ReadDataByIdentifier(0xFE7D).Data[2..]);

            Trace.WriteLine("Old SWID: " + swidBefore);
            Trace.WriteLine("Old MapID: " + MapIDBefore);

            Trace.WriteLine("\nNew SWID: " + swidAfter);
            Trace.WriteLine("New MapID: " + MapIDAfter);

            // Fails only when both identifiers are unchanged, so a new software id with the same
            // map id passes.
            if (swidAfter == swidBefore && MapIDAfter == MapIDBefore)
            {
                throw new SyleliaException("Software and map did not update", WPResources.DeploymentFailed, WPResources.TryAgainContactSupport, EnumErrorCode.EC_Common_HWO_Exception);
            }

            // Reached only after the identifier check passes, so this empty message comes only
            // from a completed deploy.
            ReportActivity(String.Empty, 2, cancellationToken);

            // The serial is the first four bytes after the two dropped ones, read as a UInt32 in
            // host byte order and padded to ten digits, e.g. 12345 gives 0000012345. Ten digits
            // fit any UInt32.
            UpdateInfo = new UpdateInfo
            {
                ECUSerialNumber = BitConverter.ToUInt32(udsOnCANProvider.ReadDataByIdentifier(0xF9D4).Data[2..]).ToString().PadLeft(10, '0'),
                SoftwareId = Encoding.ASCII.GetString(udsOnCANProvider.ReadDataByIdentifier(0xF194).Data[2..]).Trim(),
                MapId = Encoding.ASCII.GetString(udsOnCANProvider.ReadDataByIdentifier(0xFE7D).Data[2..]).Trim(),
                TypeApprovalRevision = Encoding.ASCII.GetString(udsOnCANProvider.ReadDataByIdentifier(0xFE85).Data[2..]).Trim(),
                HardwareNumber = Encoding.ASCII.GetString(udsOnCANProvider.ReadDataByIdentifier(0xF192).Data[2..]).Trim(),
                HardwareVersion = Encoding.ASCII.GetString(udsOnCANProvider.ReadDataByIdentifier(0xF193).Data[2..]).Trim(),
                HardwareId = Encoding.ASCII.GetString(udsOnCANProvider.ReadDataByIdentifier(0xFE86).Data[2..]).Trim(),
            };

            // Some manufacturers put null characters into the hardware id; replace them with '0'.
            UpdateInfo.HardwareId = UpdateInfo.HardwareId.Replace('\0', '0');
        }
        catch (NegativeResponseException exp)
        {
            // Negative responses are wrapped as a deployment failure. SyleliaExceptions from the
            // status check or the identifier comparison are reported and rethrown unchanged. Other
            // exception types leave without an activity report.
            var activityMessage = Truncate("Deployment Failed: " + ProcessExceptionMessage(exp, ""), 2048);
            ReportActivity(activityMessage, 2, cancellationToken);

            throw new SyleliaException("Deployment failed!", exp,
                WPResources.DeploymentFailed, WPResources.TryAgainContactSupport, EnumErrorCode.EC_Common_HWO_Exception);

        }
        catch (SyleliaException exp)
        {
            var activityMessage = Truncate("Deployment Failed: " + ProcessExceptionMessage(exp, ""), 2048);
            ReportActivity(activityMessage, 2, cancellationToken);

            throw;
        }
    }

    /// <summary>
    /// Tries 250 kbit first and reads 0xF18C as a probe. Any failure switches to 125 kbit and
    /// probes once more; a second failure propagates to the DoWork handler.
    /// </summary>
    private void OpenUDS()
    {
        try
        {
            udsOnCANProvider.BaudRateType = IUDSOnCAN.EnumBaudRate.BR_250Kbit;
            udsOnCANProvider.ApplyCANSettings();

            udsOnCANProvider.ReadDataByIdentifier(0xF18C);
        }
        catch
        {
            udsOnCANProvider.BaudRateType = IUDSOnCAN.EnumBaudRate.BR_125Kbit;
            udsOnCANProvider.ApplyCANSettings();

            udsOnCANProvider.ReadDataByIdentifier(0xF18C);
        }
    }

    /// <summary>
    /// Status 0 passes. Statuses 1 to 5 each raise their own user message and resolution. Any other
    /// value raises a generic error showing the status in hex, e.g. 0x0010 shows as [0x0010].
    /// </summary>
    private static void HandleDeploymentStatus(UInt16 deploymentStatus)
    {
        switch (deploymentStatus)
        {
            case 0x00: break;
            case 0x01:
                throw new SyleliaException("Deployment Failed: No upgrade available",
                    WPResources.NoUpgradeAvailable, WPResources.PleaseContactFenmerexWorkshopSupport, EnumErrorCode.EC_Common_HWO_Exception, new SyleliaAppExtendedExceptionInfo());
            case 0x02:
                throw new SyleliaException("Deployment Failed: Vehicle in motion",
                    WPResources.VehicleInMotion, WPResources.StopTheVehicle, EnumErrorCode.EC_Common_HWO_Exception, new SyleliaAppExtendedExceptionInfo());
            case 0x03:
                throw new SyleliaException("Deployment Failed: Illegal mode of operation",
                    WPResources.IllegalModeOfOperation, WPResources.PleaseContactFenmerexWorkshopSupport, EnumErrorCode.EC_Common_HWO_Exception, new SyleliaAppExtendedExceptionInfo());
            case 0x04:
                throw new SyleliaException("Deployment Failed: Verification/programming in progress",
                    WPResources.VerificationOngoing, WPResources.WaitForVerificationToFinish, EnumErrorCode.EC_Common_HWO_Exception, new SyleliaAppExtendedExceptionInfo());
            case 0x05:
                throw new SyleliaException("Deployment Failed: Calibration ongoing",
                    WPResources.VUInCalibration, WPResources.ReinsertCardAndTryAgain, EnumErrorCode.EC_Common_HWO_Exception, new SyleliaAppExtendedExceptionInfo());
            default:
                throw new SyleliaException($"Deployment Failed: Unexpected deployment status - [0x{deploymentStatus:X4}]!",
                    WPResources.UnexpectedDeploymentStatus, WPResources.PleaseContactFenmerexWorkshopSupport, EnumErrorCode.EC_Common_HWO_Exception, new SyleliaAppExtendedExceptionInfo());
        }
    }

    /// <summary>
    /// Runs after the DoWork handler has ended. It clears the running flag and releases the port if
    /// either is still set, disposes the worker and routes any error. It then nulls updateVU so the
    /// next entry point builds a new worker. A stage that ended through a swallowed cancel arrives
    /// here with no error.
    /// </summary>
    private void VUUpdateRunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
    {
        Interlocked.Exchange(ref updateRunning, 0);

        if (interfaceComms != null)
        {
            CommsAllocationManager.ReleaseComPort(this);
            interfaceComms = null;
        }

        if (e.Error != null)
        {
            BackgroundWorker workerThread = sender as BackgroundWorker;

            // dispose the background worker thread.
            DisposeThread(workerThread);

            // Hardware errors are logged and shown to the user here; all other errors are
            // published as threading exceptions, which the host logs and shows.
            if (e.Error is not SyleliaException syleliaException || syleliaException.ErrorCode != EnumErrorCode.EC_Common_HWO_Exception)
            {
                EA.Publish(new ThreadingExceptionMessage(this, e.Error));
            }
            else
            {
                // HandleUnhandledException completes synchronously, so Wait returns at once.
                HandleUnhandledException(e.Error).Wait();
            }
        }
        else
        {
            DisposeThread(sender as BackgroundWorker);
        }

        updateVU = null;
    }
    #endregion

    #region Methods that were previously in other applications - FieldFlash, Wizard, or Utilities
    /// Copied this from ApplicationBootstrapper.HandleUnhandledException to reduce dependencies in the DA layer.
    private static async Task HandleUnhandledException(Exception exp)
    {
        // Get inner exception (This unseals the TargetInvocationException from wizard framework
        while (exp is TargetInvocationException && exp.InnerException != null)
            exp = exp.InnerException;

        // Traces the innermost exception, then publishes it through EA with this app code, the
        // shared fingerprint and a log folder.
        Trace.TraceInformation($"FieldFlash::ApplicationBootstrapper::HandleUnhandledException : {exp.GetType()} : {exp.Message}");

        EA.Publish(new DisplayExceptionToUserMessage(exp, EnumAppCode.App_Optimo_FieldFlash, fingerprint, "C:\\Your Documents\\OptimoErrorLogs\\"));
        await Task.CompletedTask;
    }

    /// <summary>
    /// Cancels a worker that is still busy, then disposes it. When called from the completion
    /// handler, the worker has normally already finished.
    /// </summary>
    private static void DisposeThread(BackgroundWorker workerThread)
    {
        if (workerThread.IsBusy)
        {
            workerThread.CancelAsync();
        }
        workerThread.Dispose();
    }
    /// <summary>
    /// Blocks, polling once a second, until no stage is running, then turns fast serial off and
    /// releases the port if one is still held.
    /// </summary>
    protected override void DisposeOfManagedObjects()
    {
        while (UpdateRunning)
        {
            Task.Delay(1000).Wait();
        }

        if (interfaceComms != null)
        {
            interfaceComms.FastSerial = false;
            CommsAllocationManager.ReleaseComPort(this);
            interfaceComms = null;
        }
    }
    /// <summary>
    /// Does the same wait and release as DisposeOfManagedObjects, whatever disposeManagedObjects
    /// is.
    /// </summary>
    protected override void Dispose(bool disposeManagedObjects)
    {
        while (UpdateRunning)
        {
            Task.Delay(1000).Wait();
        }

        if (interfaceComms != null)
        {
            interfaceComms.FastSerial = false;
            CommsAllocationManager.ReleaseComPort(this);
            interfaceComms = null;
        }
    }

    /// <summary>
    /// Wraps each message in brackets, indented one tab per nesting level. It recurses into each
    /// inner exception of an AggregateException, or else into the single InnerException. E.g. A
    /// with inner B gives "[\n\tA\n\t[\n\t\tB\n\t]\n]".
    /// </summary>
    private static string ProcessExceptionMessage(Exception exception, string padding = "")
    {
        if (exception == null)
            return string.Empty;

        var errorMessage = padding + "[\n" + padding + "\t" + exception.Message;

        if (exception is AggregateException aggregateException && aggregateException.InnerExceptions != null)
        {
            foreach (var exp in aggregateException.InnerExceptions)
            {
                errorMessage += "\n" + ProcessExceptionMessage(exp, padding + "\t");
            }
        }
        else if (exception.InnerException != null)
        {
            errorMessage += "\n" + ProcessExceptionMessage(exception.InnerException, padding + "\t");
        }

        return errorMessage + "\n" + padding + "]";
    }
    /// <summary>
    /// Null and empty strings come back unchanged; anything else is cut to its first maxLength
    /// characters, e.g. ("abcdef", 4) gives "abcd".
    /// </summary>
    public static string Truncate(string value, int maxLength)
    {
        if (String.IsNullOrEmpty(value)) return value;
        return value.Substring(0, Math.Min(value.Length, maxLength));
    }
    #endregion
}
