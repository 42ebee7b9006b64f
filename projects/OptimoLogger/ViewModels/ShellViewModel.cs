/*
 * Drives the main window: it loads the device serial, finds process steps by MEF composition over
 * its own assembly, and runs them in order on a BackgroundWorker when Go is pressed. Go reloads
 * the serial and disables the button, and unless a run is active it resets every step and starts
 * the worker. The worker points the rolling log file at a name built from the serial and the time,
 * runs each step by OrderNumber and reports progress after each one. Progress rebuilds the shown
 * list and colours from the step results, and completion sets the overall Result text and
 * re-enables Go. Step results live on the shared IProcess instances, which both threads read.
 */
using Caliburn.Micro;
using OptimoLogger.Interfaces;
using OptimoLogger.Logger;
using OptimoLogger.Models;
using OptimoLogger.Process;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.ComponentModel.Composition.Hosting;
using System.Configuration;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Media;
using System.ComponentModel.Composition;

namespace OptimoLogger.ViewModels
{
    /// <summary>
    /// Implementation of the ShellView
    /// </summary>
    public class ShellViewModel : Conductor<IScreen>, IViewModel
    {
        public string VersionNumber
        {
            get
            {
                // Read on every get; a missing VersionNumber key leaves the title with nothing
                // after the colon.
                return "Optimo OS Production Tool : " + ConfigurationManager.AppSettings.Get("VersionNumber");
            }
        }
        // MEF part
        [ImportMany(AllowRecomposition = true)]
        public ObservableCollection<Lazy<IProcess>> OptProcesses
        {
            // MEF fills this during composition in the constructor; until then the backing field
            // is null.
            get { return this._processes; }
            set
            {
                this._processes = value;
                // Notify all that the list changed.
                OnPropertyChanged(new PropertyChangedEventArgs("OptProcesses"));
            }
        }
        private ObservableCollection<Lazy<IProcess>> _processes = null;

        protected ShellModel OptimoDevice { get; set; }

        // UI Process List
        public ObservableCollection<ProcessListItem> ProcessList
        {
            // The whole collection is replaced rather than edited, and the setter notifies the
            // view of the new instance.
            get { return this._processList; }
            set
            {
                this._processList = value;
                OnPropertyChanged(new PropertyChangedEventArgs("ProcessList"));
            }
        }
        private ObservableCollection<ProcessListItem> _processList = null;

        // Enable/Disable Go button
        private bool canGo;

        // Enable/Disable Go button
        public bool CanGo
        {
            get
            {
                return canGo;
            }
            set
            {
                // Caliburn's naming convention ties this property to the Go action, so the Go
                // control is disabled while it is false.
                canGo = value;
                // Trigger refresh
                NotifyOfPropertyChange(() => CanGo);
            }
        }

        /// <summary>
        /// One worker for the shell's lifetime; the IsBusy check in Go stops a second run from
        /// overlapping the first.
        /// </summary>
        private readonly BackgroundWorker bw = new BackgroundWorker();
        private string serialNumber = "0000000000";

        // Serial Number
        public string SerialNumber
        {
            get
            {
                return serialNumber;
            }

            set
            {
                serialNumber = value;
            }
        }

        private string result = "";
        // Result of overall processes.
        public string Result
        {
            get { return result; }
            set
            {
                result = value;
                NotifyOfPropertyChange("Result");
            }
        }

        /// <summary>
        /// Stays white until the first progress report sets green or red.
        /// </summary>
        private SolidColorBrush resultColor = new SolidColorBrush(Colors.White);
        public SolidColorBrush ResultColor
        {
            get { return resultColor; }
            set
            {
                resultColor = value;
                NotifyOfPropertyChange("ResultColor");
            }
        }


        /// <summary>
        /// The serial is fetched here and again in ResetProcess, so the log file name uses the
        /// latest database value. If a run is active, the button stays disabled until that run
        /// completes and re-enables it.
        /// </summary>
        public void Go(object sender, RoutedEventArgs e)
        {
            GetOptimoSerialNumber();
            CanGo = false;
            if (!bw.IsBusy)
            {
                ResetProcess();
                bw.RunWorkerAsync();
            }

        }
        /// <summary>
        /// Initializes a new instance of the ShellViewModel class.
        /// Uses constructor injection for the ShellModel
        /// </summary>
        public ShellViewModel(ShellModel optimoDevice)
        {
            // Composition must come before ResetProcess below, which enumerates OptProcesses.
            MEfStuff();

            // Initialize background worker.
            bw.WorkerReportsProgress = true;
            bw.WorkerSupportsCancellation = true;
            // DoWork runs on a pool thread, while ProgressChanged and RunWorkerCompleted run on
            // the UI thread that started the worker.
            bw.DoWork += bw_DoWork;
            bw.ProgressChanged += bw_ProgressChanged;
            bw.RunWorkerCompleted += bw_RunWorkerCompleted;

            OptimoDevice = optimoDevice;
            CanGo = true;
            GetOptimoSerialNumber();

            ResetProcess();
        }

        private void GetOptimoSerialNumber()
        {
            try
            {
                // When Retrieve fails, for example because the database cannot be reached, a box
                // shows the message and the previous serial is kept.
                OptimoDevice.Retrieve();
                SerialNumber = OptimoDevice.SerialNumber;
            }
            catch (Exception ex)
            {
                MessageBox.Show(string.Format("Error : ShellViewModel : Constructor : {0}", ex.Message), "Error", MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
        // MEF Stuff
        public void MEfStuff()
        {
            // MEF some how breaks when restarting the app.
            // Plumbed straight through for it to work instead of it being part of the architecture.
            // Create catalog.
            AssemblyCatalog catalog = new AssemblyCatalog(typeof(ShellViewModel).Assembly);
            // Create composition container.
            CompositionContainer container = new CompositionContainer(catalog);
            // Compose parts.
            container.ComposeParts(this);
        }

        /// <summary>
        /// Change folder to save new log
        /// </summary>
        /// <param name="appenderName"></param>
        /// <param name="newFilename"></param>
        public static void ChangeFilePath(string appenderName, string newFilename)
        {
            // Only a FileAppender with exactly this name is redirected; ActivateOptions closes the
            // old file and opens the new path.
            log4net.Repository.ILoggerRepository repository = log4net.LogManager.GetRepository();
            foreach (log4net.Appender.IAppender appender in repository.GetAppenders())
            {
                if (appender.Name.CompareTo(appenderName) == 0 && appender is log4net.Appender.FileAppender)
                {
                    log4net.Appender.FileAppender fileAppender = (log4net.Appender.FileAppender)appender;
                    fileAppender.File = SaveLocation + @"\\Logs\\" + newFilename;
                    fileAppender.ActivateOptions();
                }
            }
        }

        private static readonly string SaveLocation = System.IO.Directory.GetCurrentDirectory() + "\\\\Logs\\\\";

        #region Start of Go Process

        private void bw_DoWork(object sender, DoWorkEventArgs e)
        {
            // ProcessList is reset on the UI thread in Go before the worker starts.
            BackgroundWorker worker = sender as BackgroundWorker;
            // Checked once before any step starts; steps already running are not interrupted.
            if (worker.CancellationPending)
            {
                e.Cancel = true;
            }
            else
            {
                // Can instantiate this because have defined the 
                // ILog interface in the Log4NetLogger constructor
                LogManager.GetLog = type => new Log4NetLogger(type);
                ILog log = LogManager.GetLog(typeof(LogManager));
                DateTime dt = DateTime.Now;

                // D4 and D2 zero-pad each part, e.g. hour 9, minute 5 and second 7 give 090507.
                string logDate = string.Format("{0:D4}{1:D2}{2:D2}_{3:D2}{4:D2}{5:D2}",
                                                dt.Year, dt.Month, dt.Day, dt.Hour, dt.Minute, dt.Second);
                // The name is serial, underscore, timestamp and .log, so two runs on the same
                // device in the same second write to one file.
                string newFile = string.Format("{0}_{1}{2}", SerialNumber, logDate, ".log");

                ChangeFilePath("MyRollingFileAppender", newFile); 


                log.Info("Start Process");
                // Order the processes
                IOrderedEnumerable<Lazy<IProcess>> processes = OptProcesses.OrderBy(x => x.Value.OrderNumber);
                // testing
                bool status = false;
                // status ends true if any step leaves its Result as FAIL; it becomes e.Result,
                // which completion reads as failure.
                foreach (Lazy<IProcess> proc in processes)
                {
                    // Success is judged by the Result string the step leaves, not by the returned
                    // bool.
                    proc.Value.DoProcess(log);

                    // Matches the FAIL value PluginBase defines for FAIL_RESULT.
                    if (proc.Value.Result == "FAIL")
                    {
                        status = true;
                    }

                    // The percentage is not read; each report triggers a full rebuild of the list
                    // on the UI thread.
                    worker.ReportProgress(1);
                }
                log.Info("End Process");
                e.Result = status;
            }
        }

        /// <summary>
        /// Clears every step's Result and rebuilds the list in order, so all rows show an empty
        /// result before a run.
        /// </summary>
        private void ResetProcess()
        {
            GetOptimoSerialNumber();
            foreach (Lazy<IProcess> process in OptProcesses)
            {
                // Reading Value creates any step that has not been created yet.
                process.Value.Result = string.Empty;
            }
            ProcessList = new ObservableCollection<ProcessListItem>();
            var processes = OptProcesses.OrderBy(x => x.Value.OrderNumber);
            // testing
            foreach (Lazy<IProcess> proc in processes)
            {
                ProcessList.Add(new ProcessListItem
                {
                    Title = proc.Value.Title,
                    Result = proc.Value.Result,
                    OrderNumber = proc.Value.OrderNumber
                });
            }
        }

        public Credentials GetFenmerexDetails()
        {
            return new Credentials("Fenmerex", "OPTIMO", "SERVICE_ACCOUNT_PASSWORD");
        }
        private void bw_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Cancelled)
            {
                Result = "Canceled!";
            }
            else if (e.Error != null)
            {
                // An exception thrown in DoWork arrives here; the app shows an error box and shuts
                // down, and CanGo stays false.
                string message = string.Format("Error", "Error()");
                MessageBox.Show(message, "Save", MessageBoxButton.OK, MessageBoxImage.Error);
                Application.Current.Shutdown();
            }
            else
            {
                CanGo = true;
                // A true result means at least one step failed, e.g. one FAIL among three steps
                // shows Failed!.
                Result = Equals(e.Result, true) ? "Failed!" : "Done!";
            }
        }

        /// <summary>
        /// Rebuilds the list from the current step results after each step: DONE is black, and any
        /// other value, including the empty result of a step not yet run, is red.
        /// </summary>
        private void bw_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            bool fail = false;
            ProcessList = new ObservableCollection<ProcessListItem>();
            var processes = OptProcesses.OrderBy(x => x.Value.OrderNumber);

            // testing
            
            SolidColorBrush color;
            foreach (Lazy<IProcess> proc in processes)
            {
               
                if (proc.Value.Result == "DONE")
                {
                    color = new SolidColorBrush(Colors.Black);
                }
                else
                {
                    color = new SolidColorBrush(Colors.Red);
                }

                ProcessList.Add(new ProcessListItem
                {
                    Title = proc.Value.Title,
                    Result = proc.Value.Result,
                    OrderNumber = proc.Value.OrderNumber,
                    ItemColor = color
                });
                
                // An empty, not-yet-run result is not FAIL, so partway through a run the overall
                // colour turns green, e.g. for the results DONE, empty, empty.
                if (proc.Value.Result == "FAIL")
                {
                    fail = true;
                }
                else
                {
                    // The overall colour turns green on any non-failing step and is set back to red
                    // below if any step failed.
                    ResultColor = new SolidColorBrush(Colors.Green);
                }
            }
            if (fail)
            {
                ResultColor = new SolidColorBrush(Colors.Red);
            }

        }
        #endregion End of Go Process
    }
}
