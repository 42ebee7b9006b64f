/*
 * Loads tachograph identification data on a BackgroundWorker when the page is populated, then
 * shows it as a paginated list of name and value rows through Options. Populate blocks navigation,
 * raises the busy indicator and starts the worker, which makes one model call. On completion, the
 * busy indicator is cleared, worker errors are rethrown, and data flagged with Error is reported
 * as a timeout. Otherwise the data is mapped into rows. Deactivation cancels and disposes the
 * worker.
 */
using System;
using System.ComponentModel;
using System.Threading;
using System.Threading.Tasks;
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Applications.Programmer.Libraries.PL.Interfaces;
using Fenmerex.WP.Common.Controls.MKIIIButtonLib.Models;
using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
using Fenmerex.WP.Common.Services.Libraries.DateTimeConversion;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Common.XCut.SyleliaExceptions;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.Messages;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.UI.ViewContexts;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.Messages;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.ViewModels.Pages.Generic;
using Fenmerex.WP.Resources;
using Fenmerex.WP.Resources.Properties;

namespace Fenmerex.WP.Applications.Programmer.Libraries.PL.ViewModels.Pages.MKIII
{
    public class TachographInformationViewModel : PageViewModel, ITachographInformationViewModel
    {
        #region Properties

        private readonly ITachographInformationModel _model;
        private ITachographInformation _tachographInformation;
        /// <summary>
        /// Backing list for Options; MapObjectToCollection replaces it whole rather than modifying
        /// it.
        /// </summary>
        private PaginatedObservableCollection<TachoParameterInfo> _parameterOptions = new PaginatedObservableCollection<TachoParameterInfo>();
        public PaginatedObservableCollection<TachoParameterInfo> Options
        {
            get { return _parameterOptions; }
            set
            {
                _parameterOptions = value;
                NotifyOfPropertyChange(() => Options);
            }
        }

        private BackgroundWorker _bgThreadLoad;
        /// <summary>
        /// Culture-specific separator from DateTimeConversion for key "S", substituted for the dots
        /// in the manufacturing date.
        /// </summary>
        private string _separator;
        #endregion

        public TachographInformationViewModel(
            ITachographInformationModel model,
            IPageViewContext pageViewContext
            )
        {
            _model = model;
            var dtHandler = new DateTimeConversion();
            _separator = dtHandler.GetValueForCulture("S");
            Description = WPResources.TACHOINFORMATION;
        }

        #region PageViewModel

        public override void Populate()
        {
            // Both navigation directions are blocked while loading, and ParentRefresh runs before
            // the worker starts.
            CanNext = false;
            CanPrevious = false;
            ParentRefresh();
            RunLoadBGThread();
        }

        protected override Task OnDeactivateAsync(bool close, CancellationToken cancellationToken)
        {
            // Cancels a load that is still running and disposes the worker when the page is left.
            DisposeThread(_bgThreadLoad);

            return base.OnDeactivateAsync(close, cancellationToken);
        }

        #endregion

        #region DoWork

        private void MapObjectToCollection()
        {
            if (_tachographInformation != null)
            {
                // Rewrites the date in place on the object returned by the model; for example
                // "dd.MM.yyyy" becomes "dd-MM-yyyy" when the separator is "-".
                _tachographInformation.EcuManufacturingDate = _tachographInformation.EcuManufacturingDate.Replace(".", _separator);
                _parameterOptions = ConvertToCollection(_tachographInformation);
                NotifyOfPropertyChange(() => Options);
            }
        }

        /// <summary>
        /// Builds eight fixed rows and then up to four optional ones. The first three optional rows
        /// are skipped when null, and the activation time is skipped when null or empty, giving 8
        /// to 12 rows.
        /// </summary>
        public PaginatedObservableCollection<TachoParameterInfo> ConvertToCollection(ITachographInformation tachographInformation)
        {
            var parameterOptions = new PaginatedObservableCollection<TachoParameterInfo>
            {
                new TachoParameterInfo {Name = WPResources.SystemSupplier, Value = tachographInformation.SystemSupplierIdentifier},
                new TachoParameterInfo {Name = WPResources.ManufacturingDate, Value = tachographInformation.EcuManufacturingDate},
                new TachoParameterInfo {Name = WPResources.WPSerialNum, Value = tachographInformation.EcuSerialNumber},
                new TachoParameterInfo {Name = WPResources.HardwareNumber, Value = tachographInformation.SystemSupplierEcuHardwareNumber},
                new TachoParameterInfo {Name = WPResources.HardwareVersion, Value = tachographInformation.SystemSupplierEcuHardwareVersionNumber},
                new TachoParameterInfo {Name = WPResources.SoftwareNumber, Value = tachographInformation.SystemSupplierEcuSoftwareNumber},
                new TachoParameterInfo {Name = WPResources.SoftwareVersion, Value = tachographInformation.SystemSupplierEcuSoftwareVersionNumber},
                new TachoParameterInfo {Name = WPResources.SystemName, Value = tachographInformation.SystemName}
            };

            if (tachographInformation.VuSerialNumber != null)
            {
                parameterOptions.Add(new TachoParameterInfo { Name = "VU " + WPResources.WPSerialNum, Value = tachographInformation.VuSerialNumber });
            }

            if (tachographInformation.DigitalMapVersionIdentifier != null)
            {
                parameterOptions.Add(new TachoParameterInfo { Name = WPResources.DigitalMapIdentifier, Value = tachographInformation.DigitalMapVersionIdentifier });
            }

            if (tachographInformation.TypeApprovalRevision != null)
            {
                parameterOptions.Add(new TachoParameterInfo { Name = WPResources.TypeApprovalRevision, Value = tachographInformation.TypeApprovalRevision });
            }

            if (!String.IsNullOrEmpty(tachographInformation.TimeOfActivation))
            {
                parameterOptions.Add(new TachoParameterInfo {Name = WPResources.TimeOfActivation, Value = tachographInformation.TimeOfActivation});
            }

            // The page size equals the row count, so every row fits on one page; the page index
            // comes from the model.
            parameterOptions.PageSize = parameterOptions.CountOriginal;
            parameterOptions.CurrentPage = _model.CurrentPage;
            return parameterOptions;
        }

        #endregion

        #region BackgroundWorkers

        /// <summary>
        /// Public hook that only wires the load worker; RunLoadBGThread also wires it when needed.
        /// </summary>
        public void ConfigureBackgroundWorkers()
        {
            ConfigureLoadBGThread();
        }

        private void ConfigureLoadBGThread()
        {
            // The worker is created once, and the load and completion handlers are attached on
            // each call.
            if (_bgThreadLoad == null)
                _bgThreadLoad = new BackgroundWorker();

            _bgThreadLoad.WorkerSupportsCancellation = true;
            _bgThreadLoad.DoWork += DoWork;
            _bgThreadLoad.RunWorkerCompleted += WorkerCompleted;
        }

        private void RunLoadBGThread()
        {
            // The busy indicator is raised first and is cleared in WorkerCompleted.
            EA.Publish(new WizardContentBusyIndicatorMessage(true, WPResources.PleaseWait, false));
            if (_bgThreadLoad == null)
                ConfigureLoadBGThread();

            if (_bgThreadLoad == null)
                throw new SyleliaException("Count not load data on background thread",
                    EnumErrorCode.ValidationExecutableNeither,
                    new SyleliaAppExtendedExceptionInfo { SupportingData = "Background worker is null" });

            // If a previous load is still running, it is only asked to cancel and no new load
            // starts on this call.
            if (_bgThreadLoad.IsBusy)
                _bgThreadLoad.CancelAsync();
            else
                _bgThreadLoad.RunWorkerAsync();
        }

        private void DoWork(object sender, DoWorkEventArgs e)
        {
            // Cancellation is checked once, before the blocking model call; once that call has
            // started, it runs to completion.
            if (_bgThreadLoad.CancellationPending)
            {
                e.Cancel = true;
            }
            else
                _tachographInformation = _model.ReturnTachographInformation();
        }

        private void WorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            EA.Publish(new WizardContentBusyIndicatorMessage(false));
            // Worker exceptions are rethrown on the completion thread before the worker is
            // disposed.
            if (e.Error != null)
                throw e.Error;

            var workerThread = sender as BackgroundWorker;
            DisposeThread(workerThread);

            // An Error flag on the returned data is reported as a read timeout, so only error-free
            // data reaches the mapping.
            if (_tachographInformation.Error)
            {
                throw new SyleliaCommunicationException("Data parameters not read - timed out", EnumErrorCode.Undefined, new SyleliaAppExtendedExceptionInfo());
            }

            MapObjectToCollection();
        }

        private void DisposeThread(BackgroundWorker workerThread)
        {
            // Cancellation is requested only for a running worker before it is disposed.
            if (workerThread.IsBusy) workerThread.CancelAsync();
            workerThread.Dispose();
        }

        #endregion

    }
}
