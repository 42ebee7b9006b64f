/*
 * Drives the tachograph configuration page. On activation it shows a wait state, then runs the
 * configuration model's Work on a BackgroundWorker for the current vehicle and tacho. Progress and
 * outcome do not come back through the worker; they arrive as event-aggregator messages, which
 * this class handles after subscribing in OnActivateAsync. Per-block result messages update the
 * progress text and collect the blocks that failed. The completion message either records the
 * tacho in the database or traces the failed blocks and shows an error. One
 * CancellationTokenSource, created on each activation, is shared by the worker, its error path and
 * deactivation.
 */
using Caliburn.Micro;
using Fenmerex.WP.Applications.SE5000CS.Libraries.BL.Interfaces.Models;
using Fenmerex.WP.Applications.SE5000CS.Libraries.BL.Messages;
using Fenmerex.WP.Applications.SE5000CS.Libraries.PL.Interfaces;
using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
using Fenmerex.WP.Common.XCut;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Common.XCut.Messages;
using Fenmerex.WP.Common.XCut.SyleliaExceptions;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.UI.ViewContexts.Enums;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.ViewModels.Pages.Generic;
using Fenmerex.WP.Resources.Properties;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;
using Fenmerex.WP.Common.Services.Libraries.SE5000ConfigurationFileParser;

namespace Fenmerex.WP.Applications.SE5000CS.Libraries.PL.ViewModels.Pages.MKIII
{
    public class ConfigureTachoViewModel : PageViewModel,
        IConfigureTachoViewModel, IHandle<SE5000CSConfigResultMessage>, IHandle<SE5000CSConfigCompleteMessage>
    {
        #region Properties

        #region Messages
        /// <summary>
        /// Status text shown to the user. Activation sets it, and the outcome text replaces it when
        /// the completion message arrives.
        /// </summary>
        private string _message;

        public string Message
        {
            get { return _message; }
            set
            {
                _message = value;
                NotifyOfPropertyChange(() => Message);
            }
        }

        #endregion Messages

        private string _tachoName;
        public string TachoName
        {
            get { return _tachoName; }
            set
            {
                _tachoName = value;
                NotifyOfPropertyChange(() => TachoName);
            }
        }

        /// <summary>
        /// Holds ItemVisible or ItemHidden as text. It starts visible and both completion branches
        /// set it hidden, so the wait state ends only when a completion message is handled.
        /// </summary>
        private string _showWait = ItemVisible;
        public string ShowWait
        {
            get
            {
                return _showWait;
            }
            set
            {
                _showWait = value;
                NotifyOfPropertyChange(() => ShowWait);
            }
        }

        /// <summary>
        /// Cleared on each activation and rewritten by every per-block result message.
        /// </summary>
        private string _progressMessage;
        public string ProgressMessage
        {
            get { return _progressMessage; }
            set
            {
                _progressMessage = value;
                NotifyOfPropertyChange(() => ProgressMessage);
            }
        }

        #endregion Properties

        #region Fields

        /// <summary>
        /// The one worker that runs the configuration. It is created in the constructor and
        /// disposed both on completion and on deactivation.
        /// </summary>
        private BackgroundWorker _configThread;

        /// <summary>
        /// Created anew on each activation and passed to the model's Work, so deactivation or a
        /// failure in DoWork can ask it to stop.
        /// </summary>
        private CancellationTokenSource _cancellationToken;

        #endregion Fields

        #region Constants

        private const string ItemVisible = "Visible";
        private const string ItemHidden = "Hidden";

        #endregion Constants

        #region Dependenices

        private readonly IConfigureTachoModel configureModel;

        private readonly ISE5000CSModel model;
        /// <summary>
        /// Blocks whose per-block result was false. The result handler fills it, and it is emptied
        /// only after the failure branch of the completion handler has traced them.
        /// </summary>
        private List<BlockData> _unsuccessfulRdiData = new List<BlockData>();

        #endregion Dependenices

        #region Constructors

        /// <summary>
        /// Both dependencies are required; a null one is wrapped in an ArgumentNullException inside
        /// a SyleliaException. Next stays disabled because the page reports the end of
        /// configuration through its message text.
        /// </summary>
        public ConfigureTachoViewModel(ISE5000CSModel model, IConfigureTachoModel configureModel)
        {
            if (configureModel == null) throw new SyleliaException("IConfigureTachoModel is NULL", new ArgumentNullException(nameof(configureModel)), EnumErrorCode.Unspecified);

            if (model == null) throw new SyleliaException("ISE5000CSModel is NULL", new ArgumentNullException(nameof(model)), EnumErrorCode.Unspecified);

            this.model = model;
            this.configureModel = configureModel;

            HomeButtonAction = EnumHomeButtonAction.Cancel;
            Description = WPResources.TachographConfiguration;
            CanNext = false;

            ConfigureBackgroundWorkers();
        }

        #endregion Constructors

        /// <summary>
        /// Subscribes before starting the worker, so no result or completion message published
        /// during Work is missed. It also builds a fresh token source before RunConfigThread,
        /// because DoWork reads it.
        /// </summary>
        protected override Task OnActivateAsync(CancellationToken cancellationToken)
        {
            EA.Subscribe(this);

            _cancellationToken = new CancellationTokenSource();

            ShowWait = ItemVisible;

            Message = WPResources.ToolIsCurrentlyCommunicatingWithTheTachograph;

            TachoName = model.CurrentTacho.TachoNameId;

            ProgressMessage = string.Empty;

            RunConfigThread();

            return base.OnActivateAsync(cancellationToken);
        }

        protected override Task OnDeactivateAsync(bool close, CancellationToken cancellationToken)
        {
            // Cancels only if not yet cancelled, since DoWork's catch may already have cancelled
            // the same source.
            if (!_cancellationToken.IsCancellationRequested)
                _cancellationToken.Cancel();

            DisposeThread(_configThread);


            return Task.CompletedTask;
        }

        public void ConfigureBackgroundWorkers()
        {
            ConfigureDetermineConfig();
        }

        private void ConfigureDetermineConfig()
        {
            if (_configThread == null)
                _configThread = new BackgroundWorker();

            _configThread.WorkerSupportsCancellation = true;
            _configThread.DoWork += DoWork;
            _configThread.RunWorkerCompleted += WorkerCompleted;
        }

        /// <summary>
        /// If the worker is still running from a previous start, this only requests cancellation
        /// and starts no new run. Otherwise it starts DoWork on a background thread.
        /// </summary>
        private void RunConfigThread()
        {
            if (_configThread == null)
                ConfigureDetermineConfig();

            if (_configThread.IsBusy)
                _configThread.CancelAsync();
            else
                _configThread.RunWorkerAsync();
        }

        /// <summary>
        /// Runs on the worker thread. Exceptions from Work are caught here, so they reach the user
        /// through a published ThreadingExceptionMessage rather than through e.Error. The token is
        /// cancelled first so anything still watching it stops.
        /// </summary>
        private void DoWork(object sender, DoWorkEventArgs e)
        {
            if (_configThread.CancellationPending)
            {
                e.Cancel = true;
            }
            else
            {
                try
                {
                    configureModel.Work(model.Vehicles.CurrentVehicleObject, model.CurrentTacho, _cancellationToken);
                }
                catch (Exception ex)
                {
                    _cancellationToken.Cancel();
                    EA.Publish(new ThreadingExceptionMessage(this, ex));
                }
            }
        }

        /// <summary>
        /// The token source is disposed only when the worker reports an error; the worker itself is
        /// disposed in every case.
        /// </summary>
        private void WorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Error != null)
            {
                _cancellationToken.Dispose();
            }

            BackgroundWorker bw = sender as BackgroundWorker;
            DisposeThread(bw);
        }

        /// <summary>
        /// Dispose the input BackgroundWorker thread
        /// </summary>
        /// <param name="workerThread"></param>
        private void DisposeThread(BackgroundWorker workerThread)
        {
            // CancelAsync only sets CancellationPending, which DoWork checks once before calling
            // Work, so a run already inside Work is not interrupted by it.
            if (workerThread.IsBusy)
                workerThread.CancelAsync();

            workerThread.Dispose();
        }

        #region SE5000CSConfigResultMessages

        /// <summary>
        /// Called once per block sent. Example: CurrentBlock 3 and TotalBlocks 10 give the
        /// SendingData text followed by " 3 / 10". A block with Result false is kept so it can be
        /// traced if the whole configuration fails.
        /// </summary>
        public Task HandleAsync(SE5000CSConfigResultMessage message, CancellationToken cancellationToken)
        {
            ProgressMessage = $"{WPResources.SendingData} {message.CurrentBlock} / {message.TotalBlocks}";

            if (!message.Result)
            {

                _unsuccessfulRdiData.Add(message.RdiData);
            }

            return Task.CompletedTask;
        }

        public Task HandleAsync(SE5000CSConfigCompleteMessage message, CancellationToken cancellationToken)
        {
            // On success the tacho is recorded against the current vehicle together with its
            // supplier hardware number.
            if (message.Result)
            {
                int vehicleId = model.Vehicles.CurrentVehicleObject.VehicleID;
                string systemSupplierHardwareNumber = model.CurrentTacho.SystemSupplierEcuHardwareNumber;

                // A serial that parses as an int goes to the int overload of UpdateDb; any other
                // serial is passed as the original string. For example, "12345" is passed as
                // 12345, while "A12345" or an empty serial takes the string overload.
                if (int.TryParse(model.CurrentTacho.EcuSerialNumber, out int serialNumberAsInt))
                {
                    configureModel.UpdateDb(vehicleId, serialNumberAsInt, systemSupplierHardwareNumber);
                }
                else
                {
                    configureModel.UpdateDb(vehicleId, model.CurrentTacho.EcuSerialNumber, systemSupplierHardwareNumber);
                }

                ShowWait = ItemHidden;

                Message = WPResources.ConfigurationComplete;
            }
            else
            {
                // The failed blocks are written to trace output and then cleared, so a later
                // attempt starts with an empty list.
                Trace.WriteLine("The following data was not sent to the Tacho: ");
                foreach (var data in _unsuccessfulRdiData)
                {
                    data.PrintRDIData();
                }
                _unsuccessfulRdiData.Clear();

                ShowWait = ItemHidden;

                // Only the DraritraPers model gets two extra resource lines after the failure
                // text, each on its own line.
                if (model.CurrentTacho.TachoId == EnumSupportedTachographModel.DraritraPers)
                {
                    Message = $"{WPResources.ConfigurationUnsuccessful}{Environment.NewLine}{WPResources.WPUniversalConfig}{Environment.NewLine}{WPResources.WPProblemPers}";
                }
                else
                {
                    Message = WPResources.ConfigurationUnsuccessful;
                }
            }

            return Task.CompletedTask;
        }

        #endregion SE5000CSConfigResultMessages
    }
}
