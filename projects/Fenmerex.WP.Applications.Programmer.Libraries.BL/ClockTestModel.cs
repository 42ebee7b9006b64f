using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using Fenmerex.WP.Applications.Programmer.Libraries.BL.Models.Messages;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataProviders;
using Fenmerex.WP.Common.Attributes;
using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
using Fenmerex.WP.Common.Services.Contracts.KLine.Parameters.Legal;
using Fenmerex.WP.Common.XCut.DTO;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Common.XCut.EventArgs;
using Fenmerex.WP.Common.XCut.Messages;
using Fenmerex.WP.Common.XCut.SyleliaExceptions;
using System.Timers;
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models;
using Fenmerex.WP.Resources.Properties;
using Fenmerex.MkIII.Applications.Programmer.DA.Interfaces.DataProviders;
using System.Linq.Expressions;
using System.Globalization;

namespace Fenmerex.WP.Applications.Programmer.Libraries.BL.Models
{
    /// <summary>
    /// Model that holds the functionality and data for the ClockTest application.
    /// </summary>
    /// <seealso cref="Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models.IClockTestModel" />
    public class ClockTestModel : IClockTestModel
    {
        #region === CONSTANT ===

        /// <summary>
        /// The timer interval used for the system synchronisation timer.
        /// </summary>
        private const int SYNCHRONISATION_INTERVAL = 5000;

        #endregion

        #region === EVENT ===

        /// <summary>
        /// Occurs when the DateTimes are retrieved.
        /// </summary>
        public event EventHandler<ClockTestTimeEventArgs> TimesRetrieved;
        /// <summary>
        /// Occurs when [synchronise time].
        /// </summary>
        public event EventHandler<ClockTestSyncTimeEventArgs> SynchroniseTime;
        /// <summary>
        /// Occurs when [time sent tacho].
        /// </summary>
        public event EventHandler TimeSentTacho;
        /// <summary>
        /// Occurs when [send time to tacho event].
        /// </summary>
        public event EventHandler<ClockTestSendCurrentTimeEventArgs> SendTimeToTachoEvent;

        #endregion

        #region === PROPERTIES ===

        /// <summary>
        /// Gets or sets a value indicating whether the model is busy.
        /// </summary>
        /// <value>
        ///  <c>true</c> if the model is busy; otherwise, <c>false</c>.
        /// </value>
        public bool ModelIsBusy { get; set; }

        /// <summary>
        /// The culture info used in the Wizards.
        /// </summary>
        private readonly CultureInfo _ci = Thread.CurrentThread.CurrentCulture;

        /// <summary>
        /// The background worker for getting the Optimo and Tacho times.
        /// </summary>
        private BackgroundWorker _getDateTimes;

        /// <summary>
        /// The background worker for changing the local time.
        /// </summary>
        private BackgroundWorker _editLocalTime;

        /// <summary>
        /// The background worker for sending the Optimo time to the Tacho.
        /// </summary>
        private BackgroundWorker _sendTimeToTacho;

        /// <summary>
        /// The list holding the Tacho DateTime wrappers.
        /// </summary>
        private List<DateTimeWrapper> _tachoTimes;
        /// <summary>
        /// Gets or sets the optimo time read from the Micro.
        /// </summary>
        /// <value>
        /// The optimo time.
        /// </value>
        private DateTimeWrapper _optimoTime;
        /// <summary>
        /// Gets or sets the Tacho UTC.
        /// </summary>
        /// <value>
        /// The tacho UTC.
        /// </value>
        private DateTimeWrapper _tachoUTC;
        /// <summary>
        /// Gets or sets the Tacho local.
        /// </summary>
        /// <value>
        /// The tacho local.
        /// </value>
        private DateTimeWrapper _tachoLocal;
        /// <summary>
        /// Holds the cancellation token.
        /// </summary>
        private CancellationTokenSource _cancellationToken;

        /// <summary>
        /// Gets or sets the sent time.
        /// </summary>
        /// <value>
        /// The sent time.
        /// </value>
        private ClockTestSendCurrentTimeEventArgs _sentTime;

        /// <summary>
        /// Data Provider for the Clock Test.
        /// </summary>
        private readonly IClockTestDataProvider _dataProvider;

        /// <summary>
        /// Data Provider for the Settings reads and writes.
        /// </summary>
        private readonly ISettingsDataProvider _settingsDataProvider;

        /// <summary>
        /// Gets or sets the system synchronisation timer.
        /// </summary>
        /// <value>
        /// The system synchronisation timer.
        /// </value>
        private System.Timers.Timer _systemSynchronisationTimer;

        /// <summary>
        /// Gets or sets a value indicating whether this instance is edit increment.
        /// </summary>
        /// <value>
        ///  <c>true</c> if this instance is edit increment; otherwise, <c>false</c>.
        /// </value>
        private bool _isEditIncrement;

        /// <summary>
        /// Gets the current tacho.
        /// </summary>
        private readonly ITachoType _currentTacho;
        /// <summary>
        /// Data Provider for the TachoTypes reads and writes.
        /// </summary>
        private readonly ITachoDataProvider _tachoDataProvider;

        #endregion

        #region === METHODS ===

        #region Initialise

        /// <summary>
        /// Initializes a new instance of the <see cref="ClockTestModel" /> class.
        /// </summary>
        /// <param name="dataProvider">The data provider.</param>
        /// <param name="tachoDataProvider">The tacho data provider.</param>
        /// <param name="settingsDataProvider">The settings data provider.</param>
        /// <exception cref="ArgumentNullException">
        /// </exception>
        public ClockTestModel(IClockTestDataProvider dataProvider, ITachoDataProvider tachoDataProvider, ISettingsDataProvider settingsDataProvider)
        {
            // Each provider is checked before any field is set, so a half-built model is never
            // left behind; the settings provider is needed at once to read the current tachograph.
            if (dataProvider == null)
                throw new ArgumentNullException("dataProvider");
            if (tachoDataProvider == null)
                throw new ArgumentNullException("tachoDataProvider");
            if (settingsDataProvider == null)
                throw new ArgumentNullException("settingsDataProvider");

            _dataProvider = dataProvider;
            _tachoDataProvider = tachoDataProvider;
            _settingsDataProvider = settingsDataProvider;

            // The tachograph is read once here and kept for the life of the model, so a later
            // change to the setting does not reach this instance.
            _currentTacho = _settingsDataProvider.CurrentTacograph;

            // One token source is shared by every tachograph call; each completed handler sets it
            // to null and the next call creates a fresh one.
            _cancellationToken = new CancellationTokenSource();
        }

        /// <summary>
        /// Gets the current tacho type.
        /// </summary>
        /// <returns></returns>
        public ITachoType GetCurrentTachoType()
        {
            return _currentTacho;
        }

        #endregion
        #region DevRunData

        /// <summary>
        /// Gets the optimo date time.
        /// </summary>
        /// <returns></returns>
        internal DateTimeWrapper GetOptimoDateTime()
        {
            return _dataProvider.GetOptimoDateTime();
        }

        /// <summary>
        /// Gets all the date times associated with the connected Tacho.
        /// </summary>
        /// <returns></returns>
        private List<DateTimeWrapper> GetDateTimes()
        {
            // The field is nulled after each successful run, so it is rebuilt here; cancelling an
            // old source does not affect this new one.
            if (_cancellationToken == null)
                _cancellationToken = new CancellationTokenSource();

            return _dataProvider.GetDateTimes(_currentTacho, _cancellationToken);
        }

        /// <summary>
        /// Sends the time to the currently connected Gen2 or Gen2v2 Tacho.
        /// </summary>
        /// <returns></returns>
        /// <exception cref="SyleliaException">
        /// </exception>
        private ClockTestSendCurrentTimeEventArgs SendTimeToTacho()
        {
            if (_cancellationToken == null)
                _cancellationToken = new CancellationTokenSource();

            string day;

            try
            {
                // The date is built by hand as dd.MM.yyyy from UTC, so it does not follow the
                // thread culture; for example the 3rd of July 2024 becomes "03.07.2024".
                DateTime utcTime = DateTime.UtcNow;
                day = utcTime.Date.Day.ToString().PadLeft(2, '0') + "."
                      + utcTime.Date.Month.ToString().PadLeft(2, '0') + "." + utcTime.Year;
            }
            catch (FormatException exception)
            {
                throw new SyleliaException(WPResources.ApplicationErr, exception,
                    EnumErrorCode.ERRORCODE_108, new SyleliaAppExtendedExceptionInfo());
            }

            // This needs a prior successful time read, because _optimoTime is only set by the
            // get-date-times worker; the tool's time string is joined to the UTC date with one
            // space.
            return _dataProvider.SendTimeToTacho(_optimoTime.Time + " " + day, _currentTacho, _cancellationToken);
        }

        /// <summary>
        /// Edits the local tacho time either up/back by one unit.
        /// </summary>
        /// <param name="isIncrement">if set to <c>true</c> [is increment].</param>
        private void EditLocalTachoTime(bool isIncrement)
        {
            // Same rule as the other calls: the field may have been nulled by an earlier completed
            // handler.
            if (_cancellationToken == null)
                _cancellationToken = new CancellationTokenSource();

            _dataProvider.EditLocalTachoTime(_currentTacho, isIncrement, _cancellationToken);
        }
        #endregion

        #region Background Worker

        /// <summary>
        /// Configures the threads.
        /// </summary>
        public void ConfigureThreads()
        {
            ConfigureGetDateTimeBackgroundWorker();

            ConfigureEditDateTimeBackgroundWorker();

            ConfigureSendTimeBackgroundWorker();
        }

        /// <summary>
        /// Configures the synchronisation timer.
        /// </summary>
        public void ConfigureSynchronisationTimer()
        {
            // The interval is in milliseconds, so the tool's time is reported every five seconds
            // while the timer runs.
            _systemSynchronisationTimer = new System.Timers.Timer { Interval = SYNCHRONISATION_INTERVAL };

            _systemSynchronisationTimer.Elapsed += SystemSynchronisationTimerElapsed;
        }

        #endregion

        #region GetDateTimes

        /// <summary>
        /// Configures the get date time background worker.
        /// </summary>
        private void ConfigureGetDateTimeBackgroundWorker()
        {
            if (_getDateTimes == null)
            {
                // Each worker is created only once and reused; DisposeThread disposes it but does
                // not null the field, so the same instance is started again next time.
                _getDateTimes = new BackgroundWorker { WorkerSupportsCancellation = true };
                _getDateTimes.DoWork += GetDateTimesDoWork;
                _getDateTimes.RunWorkerCompleted += GetDateTimesWorkerCompleted;
            }
        }

        /// <summary>
        /// Runs the get date times thread.
        /// </summary>
        public void RunGetDateTimesThread()
        {
            try
            {
                if (_getDateTimes == null)
                    ConfigureGetDateTimeBackgroundWorker();

                if (_getDateTimes != null)
                {
                    // A call while the worker is still running only requests cancellation and does
                    // not queue a second run; the caller has to call again once it has finished.
                    if (_getDateTimes.IsBusy)
                        _getDateTimes.CancelAsync();
                    else
                        _getDateTimes.RunWorkerAsync();
                }
            }
            catch (Exception threadException)
            {
                EA.Publish(new ThreadingExceptionMessage(this, threadException));
            }
        }

        /// <summary>
        /// Gets the date times.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="DoWorkEventArgs" /> instance containing the event data.</param>
        internal void GetDateTimesDoWork(object sender, DoWorkEventArgs e)
        {
            ModelIsBusy = true;

            // Worker threads do not take the culture of the thread that created the model, so the
            // captured culture is applied before any text is formatted.
            Thread.CurrentThread.CurrentUICulture = _ci;
            Thread.CurrentThread.CurrentCulture = _ci;

            // Cancellation is checked before each slow read, so a cancel asked for between the two
            // reads stops before the tachograph is read.
            if (_getDateTimes.CancellationPending)
            {
                ModelIsBusy = false;
                e.Cancel = true;
            }
            else
            {
                _optimoTime = GetOptimoDateTime();

                if (_getDateTimes.CancellationPending)
                {
                    ModelIsBusy = false;
                    e.Cancel = true;
                }
                else
                    _tachoTimes = GetDateTimes();
            }
        }

        /// <summary>
        /// Gets the date times worker completed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="RunWorkerCompletedEventArgs" /> instance containing the event data.</param>
        private void GetDateTimesWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // The error is thrown again on the completion thread after clean-up, so ModelIsBusy is
            // cleared before the exception leaves this handler.
            if (e.Error != null)
            {
                var backgroundWorker = sender as BackgroundWorker;

                DisposeThread(backgroundWorker);

                ModelIsBusy = false;

                throw e.Error;
            }
            var worker = sender as BackgroundWorker;
            DisposeThread(worker);

            ModelIsBusy = false;

            if (!e.Cancelled)
            {
                if (_tachoTimes != null)
                {
                    // With at least two entries the first entry is taken as UTC and the second as
                    // local; a shorter list keeps the earlier values.
                    if (_tachoTimes.Count > 1)
                    {
                        _tachoUTC = _tachoTimes[0];
                        _tachoLocal = _tachoTimes[1];
                    }
                }
                // The shared token source is released after a run that was not cancelled;
                // CancelThreadWork releases a cancelled one.
                _cancellationToken = null;

                // Values from the last successful read are reported, so if the list was null or
                // empty the earlier UTC and local times are sent again.
                if (TimesRetrieved != null)
                    TimesRetrieved(this, new ClockTestTimeEventArgs(_optimoTime, _tachoUTC, _tachoLocal));
            }
        }

        #endregion

        #region EditLocalTime

        /// <summary>
        /// Configures the edit date time background worker.
        /// </summary>
        private void ConfigureEditDateTimeBackgroundWorker()
        {
            if (_editLocalTime == null)
            {
                _editLocalTime = new BackgroundWorker { WorkerSupportsCancellation = true };
                _editLocalTime.DoWork += EditLocalTimeDoWork;
                _editLocalTime.RunWorkerCompleted += EditLocalTimeWorkerCompleted;
            }
        }

        /// <summary>
        /// Runs the edit local time thread.
        /// </summary>
        /// <param name="isIncrement">if set to <c>true</c> [is increment].</param>
        public void RunEditLocalTimeThread(bool isIncrement)
        {
            try
            {
                // The direction is stored in a field because DoWork takes no argument; a call that
                // only cancels a busy worker still overwrites it.
                _isEditIncrement = isIncrement;

                if (_editLocalTime == null)
                    ConfigureEditDateTimeBackgroundWorker();

                if (_editLocalTime != null)
                {
                    if (_editLocalTime.IsBusy)
                        _editLocalTime.CancelAsync();
                    else
                        _editLocalTime.RunWorkerAsync();
                }
            }
            catch (Exception threadException)
            {
                EA.Publish(new ThreadingExceptionMessage(this, threadException));
            }
        }

        /// <summary>
        /// Edits the local time worker.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="DoWorkEventArgs" /> instance containing the event data.</param>
        private void EditLocalTimeDoWork(object sender, DoWorkEventArgs e)
        {
            ModelIsBusy = true;

            Thread.CurrentThread.CurrentUICulture = _ci;
            Thread.CurrentThread.CurrentCulture = _ci;

            if (_editLocalTime.CancellationPending)
            {
                ModelIsBusy = false;
                e.Cancel = true;
            }
            else
                EditLocalTachoTime(_isEditIncrement);
        }

        /// <summary>
        /// Edits the local time worker completed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="RunWorkerCompletedEventArgs" /> instance containing the event data.</param>
        private void EditLocalTimeWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Error != null)
            {
                var backgroundWorker = sender as BackgroundWorker;

                DisposeThread(backgroundWorker);

                ModelIsBusy = false;

                throw e.Error;
            }
            var worker = sender as BackgroundWorker;
            DisposeThread(worker);

            ModelIsBusy = false;

            if (!e.Cancelled)
            {
                _cancellationToken = null;

                // The event args are null; listeners learn only that the edit finished, not the
                // new time.
                if (TimeSentTacho != null)
                    TimeSentTacho(this, null);
            }
        }

        #endregion

        #region SendTimeToTacho

        /// <summary>
        /// Runs the send time to tacho thread.
        /// </summary>
        public void RunSendTimeToTachoThread()
        {
            try
            {
                if (_sendTimeToTacho == null)
                    ConfigureSendTimeBackgroundWorker();

                if (_sendTimeToTacho != null)
                {
                    if (_sendTimeToTacho.IsBusy)
                        _sendTimeToTacho.CancelAsync();
                    else
                        _sendTimeToTacho.RunWorkerAsync();
                }
            }
            catch (Exception threadException)
            {
                EA.Publish(new ThreadingExceptionMessage(this, threadException));
            }
        }

        /// <summary>
        /// Configures the send time background worker.
        /// </summary>
        private void ConfigureSendTimeBackgroundWorker()
        {
            if (_sendTimeToTacho == null)
            {
                _sendTimeToTacho = new BackgroundWorker { WorkerSupportsCancellation = true };
                _sendTimeToTacho.DoWork += DoWork;
                _sendTimeToTacho.RunWorkerCompleted += WorkerCompleted;
            }
        }

        /// <summary>
        /// Cancels the thread work.
        /// </summary>
        public void CancelThreadWork()
        {
            // Cancels any tachograph call still running; after a completed run the field is null,
            // so there is nothing to cancel.
            if (_cancellationToken != null)
            {
                if (!_cancellationToken.Token.IsCancellationRequested)
                    _cancellationToken.Cancel();
                _cancellationToken = null;
            }
        }
        /// <summary>
        /// Sends the time to tacho worker.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="args">The <see cref="DoWorkEventArgs" /> instance containing the event data.</param>
        private void DoWork(object sender, DoWorkEventArgs args)
        {
            Thread.CurrentThread.CurrentUICulture = _ci;
            Thread.CurrentThread.CurrentCulture = _ci;

            ModelIsBusy = true;

            // A pending cancel skips the send without setting e.Cancel, so the completed handler
            // treats the run as finished and raises the event with the earlier _sentTime.
            if (!_sendTimeToTacho.CancellationPending)
            {
                _sentTime = SendTimeToTacho();
            }
        }

        /// <summary>
        /// Sends the time to tacho worker completed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="RunWorkerCompletedEventArgs" /> instance containing the event data.</param>
        public void WorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Here the worker is disposed and the busy flag cleared before the error check, so
            // both happen whether the run failed or not.
            var worker = sender as BackgroundWorker;
            DisposeThread(worker);

            ModelIsBusy = false;

            if (e.Error != null) 
            { 
                throw e.Error; 
            }

            if (!e.Cancelled)
            {
                _cancellationToken = null;

                if (SendTimeToTachoEvent != null)
                    SendTimeToTachoEvent(this, _sentTime);
            }
        }

        #endregion

        #region DisposeThread

        /// <summary>
        /// Disposes the thread.
        /// </summary>
        /// <param name="worker">The worker.</param>
        private void DisposeThread(BackgroundWorker worker)
        {
            // Cancelling only sets a flag the DoWork methods check; work already under way is not
            // interrupted.
            if (worker.IsBusy)
                worker.CancelAsync();

            worker.Dispose();
        }

        /// <summary>
        /// Disposes all threads.
        /// </summary>
        public void DisposeThreads()
        {
            if (_getDateTimes != null)
                DisposeThread(_getDateTimes);

            if (_editLocalTime != null)
                DisposeThread(_editLocalTime);

            if (_sendTimeToTacho != null)
                DisposeThread(_sendTimeToTacho);

            ModelIsBusy = false;
        }

        #endregion

        #region SystemSynchronisation

        /// <summary>
        /// Stops the synchronisation timer.
        /// </summary>
        public void StopSynchronisationTimer()
        {
            _systemSynchronisationTimer.Stop();
        }

        /// <summary>
        /// Starts the synchronisation timer.
        /// </summary>
        public void StartSynchronisationTimer()
        {
            // Starting the timer does not raise Elapsed at once, so the handler is called here to
            // report the time straight away instead of after five seconds.
            _systemSynchronisationTimer.Start();

            Thread.CurrentThread.CurrentUICulture = _ci;
            Thread.CurrentThread.CurrentCulture = _ci;

            SystemSynchronisationTimerElapsed(null, null);
        }

        /// <summary>
        /// Handles the Elapsed event of the SystemSynchronisationTimer control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="ElapsedEventArgs" /> instance containing the event data.</param>
        private void SystemSynchronisationTimerElapsed(object sender, ElapsedEventArgs e)
        {
            // The timer raises Elapsed on a thread-pool thread, so the culture is set again each
            // time the timer fires.
            Thread.CurrentThread.CurrentUICulture = _ci;
            Thread.CurrentThread.CurrentCulture = _ci;

            // The sender is null, and the tool's time is read on every tick, even when no step is
            // running.
            if (SynchroniseTime != null)
                SynchroniseTime(null, new ClockTestSyncTimeEventArgs(GetOptimoDateTime()));
        }

        #endregion
        #region General

        /// <summary>
        /// Configures the interface COMMS.
        /// </summary>
        public void ConfigureComms()
        {
            _dataProvider.ConfigureComms();
        }

        /// <summary>
        /// Closes the interface COMMS.
        /// </summary>
        public void CloseInterfaceComms()
        {
            _dataProvider.CloseInterfaceComms();
        }

        #endregion

        #region Wizard

        /// <summary>
        /// Gets the wizards.
        /// </summary>
        /// <returns></returns>
        private IEnumerable<ITypeAttributePair<ClockTestAttribute>> GetWizards()
        {
            return WizardLocater.GetWizardsWithAttribute<ClockTestAttribute>(null);
        }

        /// <summary>
        /// Navigates to the next Wizard in the set of Wizards.
        /// </summary>
        /// <param name="wizardName">Name of the wizard.</param>
        public void NextWizard(string wizardName)
        {
            // Iterate through the collection of wizards looking for the ThisWizardName equal to wizard name
            var wizards = GetWizards();
            // Iterate through the collection of wizards, finding the wizard that has the name equal the wizard name,
            // then selecting the next wizard using the TargetType of the Collection
            foreach (var wizard in wizards.Where(wizard => wizard.Attribute.Name == wizardName))
            {
                // Every wizard whose attribute name matches is followed, so duplicate names would
                // publish more than one navigation message.
                NavigateToNextWizard(wizard.TargetType);
            }
        }

        /// <summary>
        /// Navigates to next wizard.
        /// </summary>
        /// <param name="wizardType">Type of the wizard.</param>
        private void NavigateToNextWizard(Type wizardType)
        {
            // The next step is chosen by the tachograph type stored in the database and by the
            // country setting, not by _currentTacho.
            if (wizardType == null)
                return;

            // Locate the new wizard based upon the Tacho Type detected in the connected Tacho and the country.
            var newWizardType = WizardLocater.LocateFor(wizardType, _tachoDataProvider.GetTachoTypeFromDB(), _settingsDataProvider.CurrentCountry.Description);

            // Publish the where the route should go to.
            EA.Publish(new ClockTestChainNextWizardMessage(newWizardType, true));
        }

        #endregion

        #endregion
    }
}
