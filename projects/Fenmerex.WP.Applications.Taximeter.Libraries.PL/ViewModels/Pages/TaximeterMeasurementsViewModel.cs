/*
 * Drives a taximeter measurement page that compares distances read from a rolling road against up
 * to six reference distances, one grid row per tariff. The model's state picks the current row.
 * Distance and time messages from the event aggregator overwrite currentDistance and currentTime
 * and refresh that row live. CaptureButton freezes the reading, scores it against the row's
 * reference and tolerance, and moves the state on. Captured values build up in parallel lists in
 * run order, which the pass check and the printed report read back by tariff index. When
 * CaptureButton finds the state that ends the test, it sets Done, stops the capture threads and
 * shows the print command, with the print button shown only if every recorded result passed.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Drawing.Printing;
using System.Windows;
using System.Windows.Media;
using Caliburn.Micro;
using Fenmerex.WP.Applications.Taximeter.BL.Interfaces.Models;
using Fenmerex.WP.Applications.Taximeter.BL.Interfaces.Models.Enums;
using Fenmerex.WP.Applications.Taximeter.BL.Interfaces.Models.Messages;
using Fenmerex.WP.Applications.Taximeter.Libraries.PL.Interfaces.ViewModel;
using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
using Fenmerex.WP.Common.Utils;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.UI.ViewContexts.Enums;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.ViewModels.Pages.Generic;
using Fenmerex.WP.Resources.Properties;
using PrintDocument = System.Drawing.Printing.PrintDocument;
using PrintPageEventArgs = System.Drawing.Printing.PrintPageEventArgs;
using Font = System.Drawing.Font;

namespace Fenmerex.WP.Applications.Taximeter.Libraries.PL.ViewModels.Pages
{
    /// <summary>
    /// Implements IHandle for both rolling road message types, so the single EA.Subscribe(this) in
    /// the constructor routes distance and time readings to the two HandleAsync overloads below.
    /// </summary>
    public class TaximeterMeasurementsViewModel : PageViewModel, ITaximeterMeasurementsViewModel, IHandle<IRollingRoadTimeMessage>, IHandle<IRollingRoadDistanceMessage>
    {
        #region variables

        /// <summary>
        /// The model owns the state machine, the reference distances, tolerances and tariff count,
        /// and the capture threads; this class reads those values and advances
        /// CurrentTaximeterState itself after each capture.
        /// </summary>
        private readonly ITaximeterModel myModel;
        /// <summary>
        /// These string fields hold text already formatted for display, including the unit suffix,
        /// so the view binds them directly; the numbers used in calculations are kept separately in
        /// the lists and doubles below.
        /// </summary>
        private string totalDistanceSet;
        private string totalDistanceTravelled;
        private string totalTime;
        private string distance1Set;
        private string distance1;
        private string time1;
        private string result1;
        private string distance2Set;
        private string distance2;
        private string time2;
        private string result2;
        private string distance3Set;
        private string distance3;
        private string time3;
        private string result3;
        private string distance4Set;
        private string distance4;
        private string time4;
        private string result4;
        private string distance5Set;
        private string distance5;
        private string time5;
        private string result5;
        private string distance6Set;
        private string distance6;
        private string time6;
        private string result6;
        private string printMessage;

        /// <summary>
        /// This is overwritten by each distance message and set to the last captured value after a
        /// capture.
        /// </summary>
        private double currentDistance; //reset to 0 for next run
        /// <summary>
        /// Holds the latest time reading in milliseconds, taken from IRollingRoadTimeMessage and
        /// formatted by TimeToString.
        /// </summary>
        private long currentTime; //reset to 0 for next run

        /// <summary>
        /// These lists hold one entry per captured run, in tariff order.
        /// </summary>
        private List<double> allDistancesSet;
        /// <summary>
        /// allDistances and allTimes gain an entry on each capture, while allDistancesSet is filled
        /// once at load with all six references whatever the tariff count, so its index i is the
        /// reference of tariff i + 1.
        /// </summary>
        private List<double> allDistances;
        private List<long> allTimes;
        /// <summary>
        /// allResults is filled by CalculateRunResult and read by the pass check; errorResults is
        /// filled by DisplayRunResult and read when printing. Both grow only when a capture happens
        /// in a reference state.
        /// </summary>
        private List<bool> allResults;
        private List<double> errorResults;

        /// <summary>
        /// myTotalDistanceTravelled is set on each capture to the latest run's distance, and
        /// myTotalDistanceSet is set at load to one reference distance; the printed total error
        /// divides the first by the second.
        /// </summary>
        private double myTotalDistanceTravelled;
        private double myTotalDistanceSet;

        /// <summary>
        /// The default value of Visibility is Visible, so every row shows until PopulateGrid hides
        /// the unused ones.
        /// </summary>
        private Visibility tariff1Visibility;
        private Visibility tariff2Visibility;
        private Visibility tariff3Visibility;
        private Visibility tariff4Visibility;
        private Visibility tariff5Visibility;
        private Visibility tariff6Visibility;

        /// <summary>
        /// Before the final capture only the capture command shows; CaptureButton swaps these once
        /// the state reaches Done.
        /// </summary>
        private Visibility captureCommandVisibility = Visibility.Visible;
        private Visibility printCommandVisibility = Visibility.Hidden;
        private Visibility printButtonVisibility = Visibility.Hidden;

        /// <summary>
        /// The brushes stay null until the matching row gets its first result.
        /// </summary>
        private Brush result1Colour;
        private Brush result2Colour;
        private Brush result3Colour;
        private Brush result4Colour;
        private Brush result5Colour;
        private Brush result6Colour;

        #endregion

        #region constructors

        public TaximeterMeasurementsViewModel(ITaximeterModel model)
        {
            // The field is assigned before the null check, but nothing dereferences it until the
            // check has passed, so a null model still ends in ArgumentNullException.
            myModel = model;

            if (model == null) throw new ArgumentNullException("model");

            HomeButtonAction = EnumHomeButtonAction.Back_Cancel;
            Description = myModel.Description;
            CanNext = false;

            allDistancesSet = new List<double>();
            allDistances = new List<double>();
            allTimes = new List<long>();
            allResults = new List<bool>();
            errorResults = new List<double>();

            //first state should be reference 1 - tell model to update the MCU accordingly and not worry about rolling road speed
            myModel.CurrentTaximeterState = EnumTaximeterState.Reference1;

            //starts listening for messages
            EA.Subscribe(this);
        }

        #endregion

        #region View Load

        protected override void OnViewLoaded(object view)
        {
            // A zero formatted with F2 gives 0.00, and the 000 prefix turns it into 0000.00, the
            // same four-digit form DistanceToString gives for values under 10.
            const double nullValue = 0;

            // The grid visibility follows NumberOfTariffs. Any value outside 1 to 6 leaves every
            // row at its default visibility.
            PopulateGrid();

            //reference
            Distance1Set = myModel.Distance1.ToString("F2") + WPResources.M;
            Distance1 = ("000" + nullValue.ToString("F2") + WPResources.M);
            // 00:00:000 is what TimeToString(0, true) returns, so the placeholder matches the
            // format of later readings.
            Time1 = ("00:00:000");

            Distance2Set = myModel.Distance2.ToString("F2") + WPResources.M;
            Distance2 = ("000" + nullValue.ToString("F2") + WPResources.M);
            Time2 = ("00:00:000");

            Distance3Set = myModel.Distance3.ToString("F2") + WPResources.M;
            Distance3 = ("000" + nullValue.ToString("F2") + WPResources.M);
            Time3 = ("00:00:000");

            Distance4Set = myModel.Distance4.ToString("F2") + WPResources.M;
            Distance4 = ("000" + nullValue.ToString("F2") + WPResources.M);
            Time4 = ("00:00:000");

            Distance5Set = myModel.Distance5.ToString("F2") + WPResources.M;
            Distance5 = ("000" + nullValue.ToString("F2") + WPResources.M);
            Time5 = ("00:00:000");

            Distance6Set = myModel.Distance6.ToString("F2") + WPResources.M;
            Distance6 = ("000" + nullValue.ToString("F2") + WPResources.M);
            Time6 = ("00:00:000");

            //all distances set for summary purposes
            allDistancesSet.Add(myModel.Distance1);
            allDistancesSet.Add(myModel.Distance2);
            allDistancesSet.Add(myModel.Distance3);
            allDistancesSet.Add(myModel.Distance4);
            allDistancesSet.Add(myModel.Distance5);
            allDistancesSet.Add(myModel.Distance6);

            //Total distance set
            switch (myModel.NumberOfTariffs)
            {
                // The total reference is the reference of the highest tariff in use, not a sum of
                // references; with three tariffs it is Distance3. A tariff count outside 1 to 6
                // leaves it at 0.
                case 1: myTotalDistanceSet = myModel.Distance1; break;
                case 2: myTotalDistanceSet = myModel.Distance2; break;
                case 3: myTotalDistanceSet = myModel.Distance3; break;
                case 4: myTotalDistanceSet = myModel.Distance4; break;
                case 5: myTotalDistanceSet = myModel.Distance5; break;
                case 6: myTotalDistanceSet = myModel.Distance6; break;
            }

            // TotalDistanceSet is built here with F2 and the unit, so it has no leading zeros,
            // unlike the travelled total built by DistanceToString; 850 shows as 850.00 rather
            // than 0850.00.
            TotalDistanceSet = myTotalDistanceSet.ToString("F2") + WPResources.M;
            TotalDistanceTravelled = ("000" + nullValue.ToString("F2") + WPResources.M);
            TotalTime = ("00:00:000");

            // This prompt stays in place unless the final capture finds a failed run, which
            // replaces it with the failure message.
            PrintMessage = WPResources.WPPressToPrintOrHomeToExit;

            //start realtime updates
            myModel.StartRealTimeCaptureThreads();
        }

        protected override Task OnDeactivateAsync(bool close, CancellationToken cancellationToken)
        {
            // Communications are released before unsubscribing, and both happen on every
            // deactivation.
            myModel.InterfaceCommsDisposal();
            //stop listening for messages
            EA.Unsubscribe(this);
            return base.OnDeactivateAsync(close, cancellationToken);
        }

        #endregion

        #region properties

        /// <summary>
        /// Each setter raises NotifyOfPropertyChange after storing the value, with no comparison to
        /// the old value, so every assignment raises a change notification.
        /// </summary>
        public string TotalDistanceSet
        {
            get { return totalDistanceSet; }
            set { totalDistanceSet = value; NotifyOfPropertyChange(() => TotalDistanceSet); }
        }

        public string TotalDistanceTravelled
        {
            get { return totalDistanceTravelled; }
            set { totalDistanceTravelled = value; NotifyOfPropertyChange(() => TotalDistanceTravelled); }
        }

        public string TotalTime
        {
            get { return totalTime; }
            set { totalTime = value; NotifyOfPropertyChange(() => TotalTime); }
        }

        /// <summary>
        /// Distance1 to Distance6 and Time1 to Time6 are overwritten live by the message handlers
        /// while their row is the current state, and stay fixed once the state moves past it.
        /// </summary>
        public string Distance1
        {
            get { return distance1; }
            set { distance1 = value; NotifyOfPropertyChange(() => Distance1); }
        }

        public string Time1
        {
            get { return time1; }
            set { time1 = value; NotifyOfPropertyChange(() => Time1); }
        }

        public string Distance2
        {
            get { return distance2; }
            set { distance2 = value; NotifyOfPropertyChange(() => Distance2); }
        }

        public string Time2
        {
            get { return time2; }
            set { time2 = value; NotifyOfPropertyChange(() => Time2); }
        }

        public string Distance3
        {
            get { return distance3; }
            set { distance3 = value; NotifyOfPropertyChange(() => Distance3); }
        }

        public string Time3
        {
            get { return time3; }
            set { time3 = value; NotifyOfPropertyChange(() => Time3); }
        }

        public string Distance4
        {
            get { return distance4; }
            set { distance4 = value; NotifyOfPropertyChange(() => Distance4); }
        }

        public string Time4
        {
            get { return time4; }
            set { time4 = value; NotifyOfPropertyChange(() => Time4); }
        }

        public string Distance5
        {
            get { return distance5; }
            set { distance5 = value; NotifyOfPropertyChange(() => Distance5); }
        }

        public string Time5
        {
            get { return time5; }
            set { time5 = value; NotifyOfPropertyChange(() => Time5); }
        }

        public string Distance6
        {
            get { return distance6; }
            set { distance6 = value; NotifyOfPropertyChange(() => Distance6); }
        }

        public string Time6
        {
            get { return time6; }
            set { time6 = value; NotifyOfPropertyChange(() => Time6); }
        }

        /// <summary>
        /// The DistanceNSet properties show the reference distances and are set only in
        /// OnViewLoaded.
        /// </summary>
        public string Distance1Set
        {
            get { return distance1Set; }
            set { distance1Set = value; NotifyOfPropertyChange(() => Distance1Set); }
        }

        public string Distance2Set
        {
            get { return distance2Set; }
            set { distance2Set = value; NotifyOfPropertyChange(() => Distance2Set); }
        }

        public string Distance3Set
        {
            get { return distance3Set; }
            set { distance3Set = value; NotifyOfPropertyChange(() => Distance3Set); }
        }

        public string Distance4Set
        {
            get { return distance4Set; }
            set { distance4Set = value; NotifyOfPropertyChange(() => Distance4Set); }
        }

        public string Distance5Set
        {
            get { return distance5Set; }
            set { distance5Set = value; NotifyOfPropertyChange(() => Distance5Set); }
        }

        public string Distance6Set
        {
            get { return distance6Set; }
            set { distance6Set = value; NotifyOfPropertyChange(() => Distance6Set); }
        }

        /// <summary>
        /// Bound to the six grid rows; PopulateGrid sets all six together from the tariff count.
        /// </summary>
        public Visibility Tariff1Visibility
        {
            get { return tariff1Visibility; }
            set { tariff1Visibility = value; NotifyOfPropertyChange(() => Tariff1Visibility); }
        }

        public Visibility Tariff2Visibility
        {
            get { return tariff2Visibility; }
            set { tariff2Visibility = value; NotifyOfPropertyChange(() => Tariff2Visibility); }
        }

        public Visibility Tariff3Visibility
        {
            get { return tariff3Visibility; }
            set { tariff3Visibility = value; NotifyOfPropertyChange(() => Tariff3Visibility); }
        }

        public Visibility Tariff4Visibility
        {
            get { return tariff4Visibility; }
            set { tariff4Visibility = value; NotifyOfPropertyChange(() => Tariff4Visibility); }
        }

        public Visibility Tariff5Visibility
        {
            get { return tariff5Visibility; }
            set { tariff5Visibility = value; NotifyOfPropertyChange(() => Tariff5Visibility); }
        }

        public Visibility Tariff6Visibility
        {
            get { return tariff6Visibility; }
            set { tariff6Visibility = value; NotifyOfPropertyChange(() => Tariff6Visibility); }
        }

        /// <summary>
        /// Result1 to Result6 carry the percentage error and the pass or fail label from
        /// DisplayRunResult.
        /// </summary>
        public string Result1
        {
            get { return result1; }
            set { result1 = value; NotifyOfPropertyChange(() => Result1); }
        }

        public string Result2
        {
            get { return result2; }
            set { result2 = value; NotifyOfPropertyChange(() => Result2); }
        }

        public string Result3
        {
            get { return result3; }
            set { result3 = value; NotifyOfPropertyChange(() => Result3); }
        }

        public string Result4
        {
            get { return result4; }
            set { result4 = value; NotifyOfPropertyChange(() => Result4); }
        }

        public string Result5
        {
            get { return result5; }
            set { result5 = value; NotifyOfPropertyChange(() => Result5); }
        }

        public string Result6
        {
            get { return result6; }
            set { result6 = value; NotifyOfPropertyChange(() => Result6); }
        }

        public string PrintMessage
        {
            get { return printMessage; }
            set { printMessage = value; NotifyOfPropertyChange(() => PrintMessage); }
        }

        /// <summary>
        /// CaptureCommandVisibility becomes Collapsed and PrintCommandVisibility becomes Visible
        /// together at the end of the last capture, while PrintButtonVisibility also needs every
        /// run to have passed.
        /// </summary>
        public Visibility CaptureCommandVisibility
        {
            get { return captureCommandVisibility; }
            set { captureCommandVisibility = value; NotifyOfPropertyChange(() => CaptureCommandVisibility); }
        }

        public Visibility PrintCommandVisibility
        {
            get { return printCommandVisibility; }
            set { printCommandVisibility = value; NotifyOfPropertyChange(() => PrintCommandVisibility); }
        }

        public Visibility PrintButtonVisibility
        {
            get { return printButtonVisibility; }
            set { printButtonVisibility = value; NotifyOfPropertyChange(() => PrintButtonVisibility); }
        }

        /// <summary>
        /// UpdateUIResult sets these to Brushes.Green for a pass and Brushes.Red for a fail.
        /// </summary>
        public Brush Result1Colour
        {
            get { return result1Colour; }
            set { result1Colour = value; NotifyOfPropertyChange(() => Result1Colour); }
        }

        public Brush Result2Colour
        {
            get { return result2Colour; }
            set { result2Colour = value; NotifyOfPropertyChange(() => Result2Colour); }
        }

        public Brush Result3Colour
        {
            get { return result3Colour; }
            set { result3Colour = value; NotifyOfPropertyChange(() => Result3Colour); }
        }

        public Brush Result4Colour
        {
            get { return result4Colour; }
            set { result4Colour = value; NotifyOfPropertyChange(() => Result4Colour); }
        }

        public Brush Result5Colour
        {
            get { return result5Colour; }
            set { result5Colour = value; NotifyOfPropertyChange(() => Result5Colour); }
        }

        public Brush Result6Colour
        {
            get { return result6Colour; }
            set { result6Colour = value; NotifyOfPropertyChange(() => Result6Colour); }
        }

        #endregion

        #region Public buttons

        /// <summary>
        /// Calls the same model start method as OnViewLoaded; this class keeps no running flag, so
        /// the model decides what a repeated start does.
        /// </summary>
        public void StartButton()
        {
            //so manual/auto can be changed 
            myModel.StartRealTimeCaptureThreads();
        }

        /// <summary>
        /// Rows 1 to N are Visible and the rest Hidden, which in WPF keeps their layout space; for
        /// example, with four tariffs rows five and six are invisible but still take up space.
        /// </summary>
        private void PopulateGrid()
        {
            switch (myModel.NumberOfTariffs)
            {
                case 1: SetTariffVisibility(Visibility.Visible, Visibility.Hidden, Visibility.Hidden, Visibility.Hidden, Visibility.Hidden, Visibility.Hidden); break;
                case 2: SetTariffVisibility(Visibility.Visible, Visibility.Visible, Visibility.Hidden, Visibility.Hidden, Visibility.Hidden, Visibility.Hidden); break;
                case 3: SetTariffVisibility(Visibility.Visible, Visibility.Visible, Visibility.Visible, Visibility.Hidden, Visibility.Hidden, Visibility.Hidden); break;
                case 4: SetTariffVisibility(Visibility.Visible, Visibility.Visible, Visibility.Visible, Visibility.Visible, Visibility.Hidden, Visibility.Hidden); break;
                case 5: SetTariffVisibility(Visibility.Visible, Visibility.Visible, Visibility.Visible, Visibility.Visible, Visibility.Visible, Visibility.Hidden); break;
                case 6: SetTariffVisibility(Visibility.Visible, Visibility.Visible, Visibility.Visible, Visibility.Visible, Visibility.Visible, Visibility.Visible); break;
            }
        }

        /// <summary>
        /// Assigns all six row properties in one call, so no row keeps a value from an earlier
        /// tariff count.
        /// </summary>
        private void SetTariffVisibility(Visibility vis1,
                                                Visibility vis2 = Visibility.Hidden,
                                                Visibility vis3 = Visibility.Hidden,
                                                Visibility vis4 = Visibility.Hidden,
                                                Visibility vis5 = Visibility.Hidden,
                                                Visibility vis6 = Visibility.Hidden)
        {
            Tariff1Visibility = vis1;
            Tariff2Visibility = vis2;
            Tariff3Visibility = vis3;
            Tariff4Visibility = vis4;
            Tariff5Visibility = vis5;
            Tariff6Visibility = vis6;
        }

        /// <summary>
        /// Each press records one run for the current state. It stores the readings, fills that
        /// state's row with distance, time and result, updates the totals, and then either advances
        /// to the next state or, after the last one, finishes the test.
        /// </summary>
        public void CaptureButton()
        {
            //stop updating UI first
            myModel.PauseRealTimeUpdates();

            //store the current distance and time to calculate stuff
            allDistances.Add(currentDistance);
            // Both lists grow on every press, even in a state with no grid row, so their length
            // counts presses rather than scored runs.
            allTimes.Add(currentTime);

            // These calls pick the grid row from the current state, so they must run before the
            // state is advanced below.
            UpdateUIDistance();
            UpdateUITime();
            UpdateUIResult();

            //reset
            currentDistance = 0;
            currentTime = 0;

            // This leaves currentDistance set to the last captured run, which is the one just
            // added. The total shown is therefore the latest reading, not a sum of the runs.
            foreach (double i in allDistances)
            {
                currentDistance = i;
            }

            // In the same way, currentTime is left at the last captured time.
            foreach (long i in allTimes)
            {
                currentTime = i;
            }

            //update distance and time totals
            myTotalDistanceTravelled = currentDistance;
            // DistanceToString adds the unit here; for example, a last run of 1003.456 displays as
            // 1003.46 followed by the unit.
            TotalDistanceTravelled = DistanceToString(currentDistance);
            // With valueOnly true, TimeToString gives bare mm:ss:mmm text, matching the per-row
            // times.
            TotalTime = TimeToString(currentTime, true);

            //check and update state
            if ((byte)myModel.CurrentTaximeterState == myModel.NumberOfTariffs + 2)
            {
                // The state's underlying numeric value is compared with NumberOfTariffs + 2, so
                // the enum numbering decides which state is the last capture; with three tariffs
                // the test ends when the state value is 5.
                myModel.CurrentTaximeterState = EnumTaximeterState.Done;

                //restart to update the rolling road
                myModel.RestartRealTimeUpdates();
                // The pause taken at the start of the press is undone in both branches; only this
                // branch then stops the capture threads started in OnViewLoaded.
                myModel.StopRealTimeCaptureThreads();

                // The print button appears only if every captured run passed. Otherwise the
                // message tells the user to exit.
                if (allResults.TrueForAll(x => x))
                {
                    // List.TrueForAll returns true for an empty list, so if no reference state was
                    // ever scored the print button still appears.
                    PrintButtonVisibility = Visibility.Visible;
                }
                else
                {
                    PrintMessage = WPResources.TestFailed + ". " + WPResources.WPPressHomeToExit;
                }

                // Collapsed removes the capture command from the layout entirely, unlike the
                // Hidden used for the tariff rows.
                CaptureCommandVisibility = Visibility.Collapsed;
                PrintCommandVisibility = Visibility.Visible;
            }
            else
            {
                //next state - wait for next start
                myModel.RestartRealTimeUpdates();
                // Adding 1 moves to the next numeric enum value, so the reference states must be
                // numbered consecutively for each press to land on the next row.
                myModel.CurrentTaximeterState = myModel.CurrentTaximeterState + 1;
            }
        }

        public void PrintButton()
        {
            // A new PrintDocument is created on each press, so the PrintPage handler is attached
            // once per document and never builds up.
            var printDoc = new PrintDocument();

            // Printing is skipped without any message when no valid printer is configured.
            if (printDoc.PrinterSettings.IsValid == false) return;

            printDoc.PrintPage += DocOnPrintPage;
            // Print raises PrintPage, and DocOnPrintPage builds the whole report in that handler.
            printDoc.Print();
        }

        private void DocOnPrintPage(object sender, PrintPageEventArgs ppea)
        {
            //Date and Time
            var dateAndTime = DateTime.Now;
            // The date and time parts are plain integer strings without zero padding, so minute 7
            // prints as 7, not 07.
            var day = dateAndTime.Day.ToString();
            var month = dateAndTime.Month.ToString();
            var year = dateAndTime.Year.ToString();
            var hour = dateAndTime.Hour.ToString();
            var mins = dateAndTime.Minute.ToString();
            var secs = dateAndTime.Second.ToString();

            // The current time is read for each printed page, so the report shows the time of
            // printing rather than the time of capture.
            var stringPrinter = new StringPrinter(ppea.MarginBounds, ppea.Graphics, new System.Drawing.Font("Arial", 12), 5, 225);

            byte i = 0;
            double totalDialError;
            string totalDialErrorString;

            // Remove keeps the text before the first space in TestPassed, so that resource must
            // contain a space. Without one, IndexOf returns -1 and Remove throws.
            var index = WPResources.TestPassed.IndexOf(" ");
            // The heading joins three resources and takes only the first word of TestPassed.
            stringPrinter.WriteLine(WPResources.WPFenmerex + " - " + WPResources.TestPassed.Remove(index) + " " + WPResources.Taximeter);
            stringPrinter.WriteLine(string.Empty);

            stringPrinter.WriteLine(WPResources.WPDate + ": " + year + "/" + month + "/" + day);
            stringPrinter.WriteLine(WPResources.WPTime + ": " + hour + ":" + mins + ":" + secs);

            stringPrinter.WriteLine(WPResources.WPVRNShort + ": " + myModel.Vrn);
            stringPrinter.WriteLine(WPResources.WPTaximeterSerialNumber + ": " + myModel.TaximeterSerialNumber);

            // F1 rounds to one decimal; for example, a factor of 12.34 prints as 12.3%.
            stringPrinter.WriteLine(WPResources.CorrectionFactor + ": " + myModel.LFactorCorrectionFactor.ToString("F1") + "%");
            // CorrectedLFactor uses its default ToString, so its number of decimals is not fixed
            // the way the line above is.
            stringPrinter.WriteLine("L = " + myModel.CorrectedLFactor + " " + WPResources.Mm);

            stringPrinter.WriteLine(string.Empty);

            // IndexOf runs again on the same resource, so index gets the same value as before.
            index = WPResources.TestPassed.IndexOf(" ");
            stringPrinter.WriteLine(WPResources.TestPassed.Remove(index) + " " + WPResources.WPResult + ":");

            // The loop indexes allDistancesSet, allDistances and errorResults by tariff number. It
            // needs one captured run per tariff, which holds once the state has reached Done and
            // the print button has been shown.
            for (i = 0; i < myModel.NumberOfTariffs; i++)
            {
                stringPrinter.WriteLine(string.Empty);

                // valueOnly true drops the unit from DistanceToString, and the unit is then
                // appended here, giving the same text as the default; for example, a reference of
                // 1000 gives 1000.00 and the unit.
                var printstring = "D" + (i + 1) + " - " + WPResources.WPReferenceValue + " = " + DistanceToString(allDistancesSet[i], true) + WPResources.M;
                stringPrinter.WriteLine(printstring);

                printstring = "R" + (i + 1) + " - " + WPResources.WPTestValue + " = " + DistanceToString(allDistances[i], true) + WPResources.M;
                stringPrinter.WriteLine(printstring);

                // errorResults[i] is the signed error from DisplayRunResult for tariff i + 1; F1
                // gives, for example, -1.0 for a run of 990 against 1000, which is placed into the
                // PercentageError format.
                stringPrinter.WriteLine(string.Format(WPResources.PercentageError, errorResults[i].ToString("F1")));
            }

            stringPrinter.WriteLine(string.Empty);
            // TotalDistanceTravelled already carries the unit, because DistanceToString added it
            // during the last capture.
            stringPrinter.WriteLine(WPResources.WPTotalDistanceTravelled + " = " + TotalDistanceTravelled);
            // With a total reference of 0 this division gives infinity or NaN, and no exception is
            // thrown. For example, 1005 travelled against 1000 set gives 0.5.
            totalDialError = ((myTotalDistanceTravelled / myTotalDistanceSet) - 1) * 100;
            // Unlike the per-row error, this compares only the last run with the highest tariff's
            // reference, because both totals hold single readings.
            totalDialErrorString = totalDialError.ToString("F1");
            stringPrinter.WriteLine(string.Format(WPResources.PercentageError, totalDialErrorString));
            // TotalTime holds the last captured run's time as mm:ss:mmm.
            stringPrinter.WriteLine(WPResources.TotalTimeofTest + " = " + TotalTime);

            // The report always fits on a single page.
            ppea.HasMorePages = false;
        }

        #endregion

        #region utils
        //convert to required format for printing and UI - value only required for printing
        private string DistanceToString(double distance, bool valueOnly = false)
        {
            var s = string.Empty;
            var distanceString = string.Empty;

            // Zeros are prefixed so the whole part shows at least four digits: 5.5 gives 0005.50,
            // 42.1 gives 0042.10 and 1234.5 gives 1234.50. Values of 1000 or more get no padding.
            if (distance < 10)
            {
                distanceString = ("000" + distance.ToString("F2"));
            }
            else if (distance < 100)
            {
                distanceString = ("00" + distance.ToString("F2"));
            }
            else if (distance < 1000)
            {
                distanceString = ("0" + distance.ToString("F2"));
            }
            else
            {
                distanceString = distance.ToString("F2");
            }

            // With valueOnly false the unit resource is appended, as the grid and totals need;
            // printing passes true and adds the unit itself.
            if (valueOnly == false)
            {
                s = distanceString + WPResources.M;
            }
            else
            {
                s = distanceString;
            }

            return s;
        }

        /// <summary>
        /// The input time is in milliseconds and is formatted as mm:ss:mmm. For example, 125034
        /// becomes "02:05:034". The minutes wrap at 60, so whole hours are not shown.
        /// </summary>
        private string TimeToString(long time, bool valueOnly = false)
        {
            var s = string.Empty;

            //mills
            string timeMills;
            // time % 1000 is the milliseconds part, padded to three digits; for example, 7 gives
            // 007 and 45 gives 045.
            if ((time % 1000) < 10)
            {
                timeMills = "00" + (time % 1000);
            }
            else if ((time % 1000) < 100)
            {
                timeMills = "0" + (time % 1000);
            }
            else
            {
                timeMills = (time % 1000).ToString();
            }

            //secs
            string timeSecs;

            // (time % 60000) / 1000 is the whole seconds within the current minute, padded to two
            // digits.
            if (((time % 60000) / 1000) < 10)
            {
                timeSecs = "0" + ((time % 60000) / 1000);
            }
            else
            {
                timeSecs = ((time % 60000) / 1000).ToString();
            }

            //minutes
            string timeMins;

            // 60000 * 60 is one hour in milliseconds, so this gives the minutes within the hour;
            // 3,660,000 ms shows 01 minutes, and the hour is dropped.
            if (((time % (60000 * 60)) / 60000) < 10)
            {
                timeMins = "0" + ((time % (60000 * 60)) / 60000);
            }
            else
            {
                timeMins = ((time % (60000 * 60)) / 60000).ToString();
            }

            // With valueOnly false the text is placed into the TimeEquals resource format instead
            // of being returned bare.
            if (valueOnly == false)
            {
                s = string.Format(WPResources.TimeEquals, timeMins + ":" + timeSecs + ":" + timeMills);
            }
            else
            {
                s = timeMins + ":" + timeSecs + ":" + timeMills;
            }

            return s;
        }
        #endregion

        #region Calculate results
        /// <summary>
        /// Pass means the travelled distance is within plus or minus the error percentage of the
        /// reference, and both bounds count as a pass. For example, a reference of 1000 with error
        /// 2 accepts 980 to 1020. Each call appends exactly one entry to allResults, so it must run
        /// once per capture.
        /// </summary>
        private bool CalculateRunResult(double distSet, double distTravelled, double error)
        {
            bool result;
            // pErr and nErr are the upper and lower limits, found by scaling the reference up and
            // down by the tolerance percentage. A negative error makes nErr larger than pErr, so
            // no distance can pass.
            var pErr = distSet * (1 + (error / 100));
            var nErr = distSet * (1 - (error / 100));

            if ((distTravelled <= pErr) && (distTravelled >= nErr))
            {
                result = true;
            }
            else
            {
                result = false;
            }

            //add result to summary
            allResults.Add(result);
            return result;
        }

        private string DisplayRunResult(double distSet, double distTravelled, bool result)
        {
            var tResult = string.Empty;
            // This is the signed percentage deviation. For example, 1010 travelled against 1000
            // set gives 1.0%, and 990 gives -1.0%. A reference of 0 gives infinity or NaN. Each
            // call appends one entry to errorResults, and that entry is indexed by tariff when
            // printing.
            var tError = ((distTravelled / distSet) - 1) * 100;

            // Both labels use the 0.0 format, one decimal place, followed by a percent sign; for
            // example, an error of 1.04 shows as 1.0% and then the pass label.
            if (result)
            {
                tResult = tError.ToString("0.0") + "% " + WPResources.WPPass;
            }
            else
            {
                tResult = tError.ToString("0.0") + "% " + WPResources.WPFail;
            }

            //update summary
            errorResults.Add(tError);
            return tResult;
        }
        #endregion

        #region UI Updates
        //update the UI with the distance travelled at the state machine state
        private void UpdateUIDistance()
        {
            // States other than Reference1 to Reference6 match no case, so in Done the distance
            // messages change no row.
            switch (myModel.CurrentTaximeterState)
            {
                case EnumTaximeterState.Reference1:
                    Distance1 = DistanceToString(currentDistance);
                    break;

                case EnumTaximeterState.Reference2:
                    Distance2 = DistanceToString(currentDistance);
                    break;

                case EnumTaximeterState.Reference3:
                    Distance3 = DistanceToString(currentDistance);
                    break;

                case EnumTaximeterState.Reference4:
                    Distance4 = DistanceToString(currentDistance);
                    break;

                case EnumTaximeterState.Reference5:
                    Distance5 = DistanceToString(currentDistance);
                    break;

                case EnumTaximeterState.Reference6:
                    Distance6 = DistanceToString(currentDistance);
                    break;
            }
        }

        //update the UI with the time at the state machine state
        private void UpdateUITime()
        {
            // valueOnly is true, so the rows show bare mm:ss:mmm text without the TimeEquals
            // wrapper.
            switch (myModel.CurrentTaximeterState)
            {
                case EnumTaximeterState.Reference1:
                    Time1 = TimeToString(currentTime, true);
                    break;

                case EnumTaximeterState.Reference2:
                    Time2 = TimeToString(currentTime, true);
                    break;

                case EnumTaximeterState.Reference3:
                    Time3 = TimeToString(currentTime, true);
                    break;

                case EnumTaximeterState.Reference4:
                    Time4 = TimeToString(currentTime, true);
                    break;

                case EnumTaximeterState.Reference5:
                    Time5 = TimeToString(currentTime, true);
                    break;

                case EnumTaximeterState.Reference6:
                    Time6 = TimeToString(currentTime, true);
                    break;
            }
        }

        //updates the pass/fail colour of the UI and the percentage error
        private void UpdateUIResult()
        {
            // Only reference states produce a result. In any other state nothing is added to the
            // summaries.
            bool runResult;

            // Each case scores against that row's own reference and tolerance, then colours and
            // labels the row; CalculateRunResult runs first because its result feeds both the
            // brush and DisplayRunResult.
            switch (myModel.CurrentTaximeterState)
            {
                case EnumTaximeterState.Reference1:
                    runResult = CalculateRunResult(myModel.Distance1, currentDistance, myModel.Error1);
                    Result1Colour = runResult ? Brushes.Green : Brushes.Red;
                    Result1 = DisplayRunResult(myModel.Distance1, currentDistance, runResult);
                    break;

                case EnumTaximeterState.Reference2:
                    runResult = CalculateRunResult(myModel.Distance2, currentDistance, myModel.Error2);
                    Result2Colour = runResult ? Brushes.Green : Brushes.Red;
                    Result2 = DisplayRunResult(myModel.Distance2, currentDistance, runResult);
                    break;

                case EnumTaximeterState.Reference3:
                    runResult = CalculateRunResult(myModel.Distance3, currentDistance, myModel.Error3);
                    Result3Colour = runResult ? Brushes.Green : Brushes.Red;
                    Result3 = DisplayRunResult(myModel.Distance3, currentDistance, runResult);
                    break;

                case EnumTaximeterState.Reference4:
                    runResult = CalculateRunResult(myModel.Distance4, currentDistance, myModel.Error4);
                    Result4Colour = runResult ? Brushes.Green : Brushes.Red;
                    Result4 = DisplayRunResult(myModel.Distance4, currentDistance, runResult);
                    break;

                case EnumTaximeterState.Reference5:
                    runResult = CalculateRunResult(myModel.Distance5, currentDistance, myModel.Error5);
                    Result5Colour = runResult ? Brushes.Green : Brushes.Red;
                    Result5 = DisplayRunResult(myModel.Distance5, currentDistance, runResult);
                    break;

                case EnumTaximeterState.Reference6:
                    runResult = CalculateRunResult(myModel.Distance6, currentDistance, myModel.Error6);
                    Result6Colour = runResult ? Brushes.Green : Brushes.Red;
                    Result6 = DisplayRunResult(myModel.Distance6, currentDistance, runResult);
                    break;
            }
        }
        #endregion

        #region Caliburn Messages
        /// <summary>
        /// This handler receives live readings from the rolling road. It updates the row of the
        /// current state until a capture freezes it.
        /// </summary>
        public Task HandleAsync(IRollingRoadDistanceMessage message, CancellationToken cancellationToken)
        {
            // The value replaces the previous reading rather than adding to it, so the row shows
            // whatever the rolling road last reported.
            currentDistance = message.Distance;
            UpdateUIDistance();
            return Task.CompletedTask;
        }

        /// <summary>
        /// This handler receives live time readings in milliseconds and updates the row of the
        /// current state.
        /// </summary>
        public Task HandleAsync(IRollingRoadTimeMessage message, CancellationToken cancellationToken)
        {
            // As with distance, the reading replaces the previous one, and only the current
            // state's row is refreshed.
            currentTime = message.Time;
            UpdateUITime();
            return Task.CompletedTask;
        }

        #endregion
    }
}
