/*
 * Drives a wizard page that checks a tachograph's GNSS position against a reference ("Optimo")
 * position on a map. Populate loads saved GNSS settings and either reuses a confirmed Optimo
 * position or offers a setup stage, fed by Google geocoding results or by manual entry. Confirming
 * the position either captures the browser map to a PNG after a configured delay or uses a bundled
 * grid image. DisplayTachoLocationOnMap then turns the map's lat/lng bounds into metres per pixel,
 * places the tacho pin and two circles on the view's canvas, and passes or fails the test by
 * whether the circles overlap. Confirming the result writes an XML record and leaves via a
 * simulated Home press.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows;
using System.Windows.Shapes;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Fenmerex.WP.Applications.GNSS.BL;
using Fenmerex.WP.Applications.GNSS.Services.GoogleMaps.Data.GeocodingAPIData;
using Fenmerex.WP.Applications.GNSS.UI.Views;
using System.ComponentModel;
using System.Configuration;
using Fenmerex.WP.Common.Utils;
using Fenmerex.WP.Applications.GNSS.UI.Converters;
using Fenmerex.WP.Applications.GNSS.Services.GoogleMaps.Data.GeolocationAPIData;
using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.PL;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.UI.ViewContexts;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.UI.ViewContexts.Enums;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.Messages;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.ViewModels.Pages;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.ViewModels.Pages.Generic;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataProviders;
using Fenmerex.WP.Frameworks.ApplicationFramework.Libraries.Host;
using Fenmerex.WP.Resources;
using Fenmerex.WP.Themes;
using DataCaptureForThirdParty;
using System.Windows.Forms;
using System.Drawing;
using Path = System.IO.Path;
using Point = System.Drawing.Point;
using PointF = System.Drawing.PointF;

namespace Fenmerex.WP.Applications.GNSS.PL.ViewModels
{
    /// <summary>
    /// View model for the GNSS location test page. Populate must run before OnViewLoaded, because
    /// OnViewLoaded reads _gnssSettings, which Populate loads.
    /// </summary>
    public sealed class GnssLocationTestViewModel : PageViewModel, IDisposable
    {
        #region PRIVATE MEMBERS

        /// <summary>
        /// Supplies GNSS settings, geocoding results and tacho coordinates, and takes the confirmed
        /// Optimo location and map info to save.
        /// </summary>
        private readonly GnssModel _model;
        private readonly ITachoType _tachoType;
        /// <summary>
        /// Set in OnViewLoaded; every method that touches the map canvas, circles or browser needs
        /// this to be set first.
        /// </summary>
        private GnssLocationTestView _gnssLocationTestView;
        /// <summary>
        /// Loaded in Populate and loaded again in DisplayTachoLocationOnMap, so the map bounds come
        /// from the latest saved values.
        /// </summary>
        private GnssSettings _gnssSettings;
        private string _applicationDirectory;
        /// <summary>
        /// Folder under the GNSSTestFilesPath app setting where the captured map PNG is written and
        /// read back.
        /// </summary>
        private string _mapImageDirectoryPath;
        /// <summary>
        /// Chooses between the manual and the Google Maps setup paths. SetTachoPanelVisibility and
        /// UpdateOptimoLocation set it, and ConfirmOptimoLocation branches on it.
        /// </summary>
        private bool _isManualLocationEntry;
        /// <summary>
        /// Supplies the device screen dimensions that are saved with a manually entered location.
        /// </summary>
        private DevicePhysicalScreenSize _physicalScreen;

        /// <summary>
        /// Copied from the saved settings in Populate; when true, SetTachoPanelVisibility skips the
        /// setup panels and goes straight to the map.
        /// </summary>
        public bool OptimoLocationConfirmed;

        private bool onlineSetupEnable;        
        private Visibility _setupPanelVisiblity;
        private Visibility _googleMapsSetupVisiblity;
        private Visibility _manualSetupVisiblity;
        private Visibility _mapPanelVisiblity;        
        private Visibility _tachoLocationPanelVisiblity;
        private string _mapImage;
        private GeoLocation _optimoLocation;
        private GeoLocation _workshopLocation;
        /// <summary>
        /// Rating from the model's LocationsCompared event; SetAccuracyRatingColour turns it into a
        /// colour band and pass/fail flags.
        /// </summary>
        private int _locationMatchAccuracyRating;
        private SolidColorBrush _locationMatchAccuracyRatingColour;
        private bool _isSuccess;
        private bool _isFail;
        private Visibility _isFailVisibility;
        private Visibility _isSuccessVisibility;
        private string _testResultText;
        private string _setupPanelInstructionsLabel;
        private string _actionButtonLabel;
        private ObservableCollection<OptimoLocationSourceOption> _listOfOptimoLocationSources;

        #endregion PRIVATE MEMBERS

        #region CONSTRUCTOR

        /// <summary>
        /// The tacho type is read from the database once, at construction time.
        /// </summary>
        public GnssLocationTestViewModel(GnssModel model, IPageViewContext pageViewContext, ITachoDataProvider tachoDataProvider)
        {
            _model = model;
            _tachoType = tachoDataProvider.GetTachoTypeFromDB();
            Description = pageViewContext.Description;
        }

        #endregion CONSTRUCTOR

        #region IScreen'ONLY PUBLIC METHODS

        /// <summary>
        /// Resets the page each time it is populated: it locks wizard navigation and the Home
        /// button until a result is confirmed, then loads settings and decides which panels to
        /// show.
        /// </summary>
        public override void Populate()
        {
            Trace.WriteLine($"{nameof(GnssLocationTestViewModel)} > Populate()");
            CanNext = false;
            CanPrevious = false;
            HomeButtonAction = EnumHomeButtonAction.Suppress;
            _physicalScreen = new DevicePhysicalScreenSize();

            _gnssSettings = _model.GetGnssSettings();
            _applicationDirectory = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            // Throws if the GNSSTestFilesPath setting is missing, because Path.Combine rejects a
            // null argument.
            _mapImageDirectoryPath = Path.Combine(ConfigurationManager.AppSettings["GNSSTestFilesPath"], "UI\\Images\\");
            MapImage = Path.Combine(_mapImageDirectoryPath, "MapViewer.png");

            // Rating updates arrive through this handler after the model compares locations.
            _model.LocationsCompared += LocationsCompared;
            
            // Starts at 25, which SetAccuracyRatingColour puts in the red band below 34, so the
            // page shows a failing state until a real comparison arrives.
            LocationMatchAccuracyRating = 25;
            SetAccuracyRatingColour(25);

            // Tacho location from db...
            _model.GetTachoLocation();

            // Must be set before SetTachoPanelVisibility, which branches on it.
            OptimoLocationConfirmed = _gnssSettings.OptimoLocationConfirmedByUser;

            SetTachoPanelVisibility();

            OnlineSetupEnable = true;

            // The Optimo pin option starts checked, so GetSelectedLocationOption finds a checked
            // item unless the view unchecks both options.
            ListOfOptimoLocationSources = new ObservableCollection<OptimoLocationSourceOption>
            {
                new OptimoLocationSourceOption(Utils.Translate("WPOptimoRedPin"), true, OptimoLocationSources.Optimo),
                new OptimoLocationSourceOption(Utils.Translate("WPWorkshopPurplePin"), false,
                    OptimoLocationSources.WorkshopAddress)
            };
        }

        /// <summary>
        /// Shows only the map and tacho panels and hides every setup panel; both the
        /// confirmed-on-load path and the manual completion path use it.
        /// </summary>
        private void setPanelVisibilityForOptimoLocationConfirmed()
        {
            GoogleMapsSetupPanelVisiblity = Visibility.Collapsed;
            ManualSetupPanelVisiblity = Visibility.Collapsed;
            SetupPanelVisiblity = Visibility.Collapsed;
            MapPanelVisiblity = Visibility.Visible;
            TachoLocationPanelVisiblity = Visibility.Visible;
        }

        /// <summary>
        /// Changes the sync direction on the existing GeoLocation and then raises the change
        /// itself, because changing a property inside the object does not fire OptimoLocation's
        /// setter. OptimoLocation must not be null.
        /// </summary>
        public void SetDMStoDDSync()
        {
            OptimoLocation.CoordSyncDirection = GeoCoordSyncDirection.DMStoDD;
            NotifyOfPropertyChange(() => OptimoLocation);
        }

        public void SetDDtoDMSSync()
        {
            OptimoLocation.CoordSyncDirection = GeoCoordSyncDirection.DDtoDMS;
            NotifyOfPropertyChange(() => OptimoLocation);
        }

        /// <summary>
        /// Decides what the page shows. A confirmed location goes to the map. Otherwise the code
        /// picks Google Maps setup when either geocoded position is valid and manual entry was not
        /// requested, or manual setup when neither applies.
        /// </summary>
        private void SetTachoPanelVisibility()
        {
            if (OptimoLocationConfirmed | _isManualLocationEntry)
            {
                // Object initializer assignments run in the order written, so the sync direction
                // is DDtoDMS while Lat, Lng and Accuracy are assigned; the next line then switches
                // it to DMStoDD.
                OptimoLocation = new GeoLocation() { CoordSyncDirection = GeoCoordSyncDirection.DDtoDMS, Lat = _gnssSettings.OptimoLat, Lng = _gnssSettings.OptimoLng, Accuracy = (decimal)_gnssSettings.OptimoAccuracy };
                OptimoLocation.CoordSyncDirection = GeoCoordSyncDirection.DMStoDD;
            }
            if (OptimoLocationConfirmed)
            {
                setPanelVisibilityForOptimoLocationConfirmed();
            }
            else
            {
                // Manual entry starts the workshop at 0,0 with zero accuracy instead of calling
                // the geocoding APIs.
                if (_isManualLocationEntry)
                {
                    WorkshopLocation = new GeoLocation() { Lat = 0, Lng = 0, Accuracy = 0 };
                }
                else
                {
                    // ... else get Optimo and Workshop positions from Geocoding API
                    _model.GetOptimoLocationInformationFromGoogleApIs();

                    // ... pass results to Views data-bound props
                    OptimoLocation = _model.OptimoGeoLocationApiResult;
                    WorkshopLocation = _model.WorkshopGeoCodingApiResult;
                }
                SetupPanelVisiblity = Visibility.Visible;

                // Both sides of the single & are evaluated. When manual entry was already
                // requested, the manual panel is chosen even if a geocoded position is valid.
                if ((OptimoLocation.IsValid || WorkshopLocation.IsValid) & !_isManualLocationEntry)
                {
                    // ... Optimo or Workshop position from Google Maps can be shown, so ...
                    ManualSetupPanelVisiblity = Visibility.Collapsed;
                    GoogleMapsSetupPanelVisiblity = Visibility.Visible;
                    // These assignments keep the flag in line with the panel shown, so
                    // ConfirmOptimoLocation later takes the matching branch.
                    _isManualLocationEntry = false;
                }
                else
                {
                    // ... else no GeoLocation is available, so ...
                    GoogleMapsSetupPanelVisiblity = Visibility.Collapsed;
                    ManualSetupPanelVisiblity = Visibility.Visible;
                    _isManualLocationEntry = true;
                }

                // During setup the map and tacho panels stay hidden until ConfirmOptimoLocation
                // reveals them.
                TachoLocationPanelVisiblity = Visibility.Collapsed;
                MapPanelVisiblity = Visibility.Collapsed;

                SetupPanelInstructionsLabel = Utils.Translate("WPChooseOptimoLocationSource");
                ActionButtonLabel = Utils.Translate("WPConfirmOptimoLocation");

                CanCancel = true; // allow use to cancel page and revert to previous correct saved settings
            }

            // Work-around for GUI label refresh issue
            ParentRefresh();
        }

        /// <summary>
        /// Turns off the wizard busy indicator before the base activation runs.
        /// </summary>
        protected override System.Threading.Tasks.Task OnActivateAsync(CancellationToken cancellationToken)
        {
            EA.Publish(new WizardContentBusyIndicatorMessage(false));
            return base.OnActivateAsync(cancellationToken);
        }

        /// <summary>
        /// The view must be a GnssLocationTestView, or the cast throws.
        /// </summary>
        protected override void OnViewLoaded(object view)
        {
            base.OnViewLoaded(view);

            _gnssLocationTestView = (GnssLocationTestView)view;
            // With a confirmed location the map image already exists on disk, so the method draws
            // straight away; otherwise it loads the Google Maps page for setup.
            if (_gnssSettings.OptimoLocationConfirmedByUser) // ... if the gnss settings are read from the database, skip the mandatory optimo setup stage.
            {
                DisplayTachoLocationOnMap();
            }
            else
            {
                var messageTimings = (MessageTimings)IoC.Get(typeof(MessageTimings));
                // The Google API key is stored encrypted in app settings and is decrypted with a
                // value from the MessageTimings instance taken from the IoC container.
                var apiKey = SymmetricEncryption.Decrypt(ConfigurationManager.AppSettings["EncryptedGoogleApiKey"],
                        messageTimings.SendMessageTime);
                _gnssLocationTestView.LoadGoogleMapsApi(apiKey);
            }
            Trace.WriteLine($"{nameof(GnssLocationTestViewModel)} > OnViewLoaded()");
        }

        #endregion IScreen'ONLY PUBLIC METHODS

        #region DATA-BOUND PROPERTIES

        /// <summary>
        /// Handles LocationsCompared: stores the new rating, refreshes all bindings, then
        /// recolours. The colour step also rewrites IsSuccess and IsFail.
        /// </summary>
        private void LocationsCompared(object sender, LocationsComparedArgs e)
        {
            LocationMatchAccuracyRating = e.Rating;
            Refresh();
            SetAccuracyRatingColour(e.Rating);
        }

        public bool OnlineSetupEnable
        {
            get
            {
                return onlineSetupEnable;
            }

            set
            {
                onlineSetupEnable = value;
                NotifyOfPropertyChange(() => OnlineSetupEnable);
            }
        }

        public Visibility SetupPanelVisiblity
        {
            get
            {
                return _setupPanelVisiblity;
            }
            set
            {
                _setupPanelVisiblity = value;
                NotifyOfPropertyChange(() => SetupPanelVisiblity);
            }
        }

        public Visibility GoogleMapsSetupPanelVisiblity
        {
            get
            {
                return _googleMapsSetupVisiblity;
            }
            set
            {
                _googleMapsSetupVisiblity = value;
                NotifyOfPropertyChange(() => GoogleMapsSetupPanelVisiblity);
            }
        }

        public Visibility ManualSetupPanelVisiblity
        {
            get
            {
                return _manualSetupVisiblity;
            }
            set
            {
                _manualSetupVisiblity = value;
                NotifyOfPropertyChange(() => ManualSetupPanelVisiblity);
            }
        }

        public Visibility MapPanelVisiblity
        {
            get
            {
                return _mapPanelVisiblity;
            }
            set
            {
                _mapPanelVisiblity = value;
                NotifyOfPropertyChange(() => MapPanelVisiblity);
            }
        }

        public Visibility TachoLocationPanelVisiblity
        {
            get
            {
                return _tachoLocationPanelVisiblity;
            }
            set
            {
                _tachoLocationPanelVisiblity = value;
                NotifyOfPropertyChange(() => TachoLocationPanelVisiblity);
            }
        }
        
        public string MapImage
        {
            get
            {
                return _mapImage;
            }
            set
            {
                _mapImage = value;
                NotifyOfPropertyChange(() => MapImage);
            }
        }

        public GeoLocation OptimoLocation
        {
            get
            {
                return _optimoLocation;
            }
            set
            {
                _optimoLocation = value;
                NotifyOfPropertyChange(() => OptimoLocation);
            }
        }

        public GeoLocation WorkshopLocation
        {
            get
            {
                return _workshopLocation;
            }
            set
            {
                _workshopLocation = value;
                NotifyOfPropertyChange(() => WorkshopLocation);
            }
        }

        /// <summary>
        /// Builds a new GeoLocation from the model's tacho fields on every read. It has no change
        /// notification of its own, so Refresh() calls in this class are what re-read it.
        /// </summary>
        public GeoLocation TachoLocation
        {
            get
            {
                var location = new Services.GoogleMaps.Data.GeocodingAPIData.GeoLocation() { Lat = _model.TachoLat, Lng = _model.TachoLng, Accuracy = _model.TachoAccuracy };

                return location;
            }
        }

        /// <summary>
        /// Read-only pass-through to the model's workshop address.
        /// </summary>
        public string WorkshopAddress
        {
            get
            {
                return _model.WorkshopAddress;
            }
        }

        public int LocationMatchAccuracyRating
        {
            get
            {
                return _locationMatchAccuracyRating;
            }
            set
            {
                _locationMatchAccuracyRating = value;
                NotifyOfPropertyChange(() => LocationMatchAccuracyRating);
            }
        }

        /// <summary>
        /// Brush chosen by SetAccuracyRatingColour: red, orange or green.
        /// </summary>
        public SolidColorBrush LocationMatchAccuracyRatingColour
        {
            get
            {
                return _locationMatchAccuracyRatingColour;
            }
            set
            {
                _locationMatchAccuracyRatingColour = value;
                NotifyOfPropertyChange(() => LocationMatchAccuracyRatingColour);
            }
        }

        public bool IsSuccess
        {
            get
            {
                return _isSuccess;
            }
            set
            {
                _isSuccess = value;
                NotifyOfPropertyChange(() => IsSuccess);
            }
        }

        public bool IsFail
        {
            get
            {
                return _isFail;
            }
            set
            {
                _isFail = value;
                NotifyOfPropertyChange(() => IsFail);
            }
        }

        public Visibility IsFailVisibility
        {
            get
            {
                return _isFailVisibility;
            }
            set
            {
                _isFailVisibility = value;
                NotifyOfPropertyChange(() => IsFailVisibility);
            }
        }

        public Visibility IsSuccessVisibility
        {
            get
            {
                return _isSuccessVisibility;
            }
            set
            {
                _isSuccessVisibility = value;
                NotifyOfPropertyChange(() => IsSuccessVisibility);
            }
        }

        public string TestResultText
        {
            get
            {
                return _testResultText;
            }
            set
            {
                _testResultText = value;
                NotifyOfPropertyChange(() => TestResultText);
            }
        }

        public string SetupPanelInstructionsLabel
        {
            get
            {
                return _setupPanelInstructionsLabel;
            }
            set
            {
                _setupPanelInstructionsLabel = value;
                NotifyOfPropertyChange(() => SetupPanelInstructionsLabel);
            }
        }

        public string ActionButtonLabel
        {
            get
            {
                return _actionButtonLabel;
            }
            set
            {
                _actionButtonLabel = value;
                NotifyOfPropertyChange(() => ActionButtonLabel);
            }
        }

        /// <summary>
        /// Programmed as an observable collection in case we want to have more than 2 sources to chose from in the future..
        /// </summary>
        public ObservableCollection<OptimoLocationSourceOption> ListOfOptimoLocationSources
        {
            get { return _listOfOptimoLocationSources; }
            set
            {
                _listOfOptimoLocationSources = value;
                NotifyOfPropertyChange(() => ListOfOptimoLocationSources);
            }
        }


        #endregion DATA-BOUND PROPERTIES


        #region PUBLIC METHODS

        /// <summary>
        /// Copies the location from GetUserMarkerLocation into the model's user-marker fields and
        /// always sets the marker accuracy to 0.
        /// </summary>
        public void SetUserMarkerLocation()
        {
            var userMarkerLocation = GetUserMarkerLocation();

            _model.UserMarkerLat = userMarkerLocation.Lat;
            _model.UserMarkerLng = userMarkerLocation.Lng;
            _model.UserMarkerAccuracy = 0;
        }

        private GeoLocation GetUserMarkerLocation()
        {
            GeoLocation userMarkerLocation = new GeoLocation();            
            return userMarkerLocation;
        }

        /// <summary>
        /// First throws InvalidOperationException if no option is checked, so one option must stay
        /// checked.
        /// </summary>
        private OptimoLocationSourceOption GetSelectedLocationOption()
        {
            return (from x in ListOfOptimoLocationSources select x).First(x => x.IsChecked);
        }

        /// <summary>
        /// Maps the rating to a colour band and pass/fail flags. For example, 25 gives red and
        /// IsFail, 50 gives orange and IsSuccess, and 67 or more gives green and IsSuccess.
        /// </summary>
        private void SetAccuracyRatingColour(int rating)
        {
            SolidColorBrush colour;
            // Bands: below 34 is red, 34 to 66 is orange, 67 and above is green; orange and green
            // both count as success.
            if (rating < 34)
            {
                colour = new SolidColorBrush(Colors.Red);
                IsFail = true;
                IsSuccess = false;
            }
            else if (rating >= 34 && rating < 67)
            {
                colour = new SolidColorBrush(Colors.Orange);
                IsFail = false;
                IsSuccess = true;
            }
            else
            {
                colour = new SolidColorBrush(Colors.Green);
                IsFail = false;
                IsSuccess = true;
            }
            LocationMatchAccuracyRatingColour = colour;
        }

        /// <summary>
        /// Captures the Windows Forms browser control that shows the Google map into a bitmap and
        /// writes it to the MapImage path, which DisplayMapImage later loads as the canvas
        /// background.
        /// </summary>
        private void SaveMapImage()
        {
            // write map canvas to a png image
            if (!Directory.Exists(_mapImageDirectoryPath)) Directory.CreateDirectory(_mapImageDirectoryPath);

            var browser = _gnssLocationTestView.WfWebBrowser;
            // The bitmap takes the browser control's current size, so the capture matches what is
            // on screen. The using block releases the GDI+ bitmap after saving.
            using( var bitmap = new System.Drawing.Bitmap(browser.Width, browser.Height) )
            {
                var drawRect = new System.Drawing.Rectangle(0, 0, bitmap.Width, bitmap.Height);
                browser.DrawToBitmap(bitmap, drawRect);
                // Overwrites any earlier capture at the same path.
                bitmap.Save(MapImage);
            }            
        }

        /// <summary>
        /// Previews the chosen source by putting its geocoded result into OptimoLocation. A source
        /// other than Optimo or WorkshopAddress leaves OptimoLocation as it is.
        /// </summary>
        public void LocationOptionSelected(OptimoLocationSourceOption optionSelected)
        {
            switch (optionSelected.LocationSource)
            {
                case OptimoLocationSources.Optimo:
                    OptimoLocation = _model.OptimoGeoLocationApiResult;
                    break;
                case OptimoLocationSources.WorkshopAddress:
                    OptimoLocation = _model.WorkshopGeoCodingApiResult;
                    break;
            }
            // Forces the view to redraw so the new binding values appear at once.
            WpfExtensions.Refresh(_gnssLocationTestView);

            Trace.WriteLine($"{GetType().FullName} - {optionSelected.LocationSource.ToString()} Location option selected");
        }

        /// <summary>
        /// Commits the Optimo location. Manual entry saves the typed coordinates and draws on the
        /// grid image straight away. The online path moves the browser map, waits on a background
        /// worker, and finishes in setupCompleteWorker_RunWorkerCompleted.
        /// </summary>
        public void ConfirmOptimoLocation()
        {
            if (_isManualLocationEntry)
            {
                GoogleMapsSetupPanelVisiblity = Visibility.Collapsed;
                ManualSetupPanelVisiblity = Visibility.Collapsed;
                SetupPanelVisiblity = Visibility.Collapsed;
                TachoLocationPanelVisiblity = Visibility.Visible;

                // The ManualEntry source also makes DisplayMapImage use the bundled grid image
                // instead of a captured map.
                _model.OptimoLocationSource = OptimoLocationSources.ManualEntry;
                _model.OptimoLat = OptimoLocation.Lat;
                _model.OptimoLng = OptimoLocation.Lng;

                NotifyOfPropertyChange(() => OptimoLocation);

                var deviceScreenDims = _physicalScreen.GetDeviceScreenDimensions();
                // Saved with Offline = true and the physical screen size, because there is no
                // browser map to read a MapInfo from.
                var deviceInfo = new MapInfo { OptimoDeviceScreenDimensions = deviceScreenDims, Offline = true };

                // Must be saved before ManualSetupCompleted, whose DisplayTachoLocationOnMap
                // reloads the settings from the model.
                _model.SaveOptimoLocationInfo(_model.OptimoLocationSource, true, deviceInfo);

                ManualSetupCompleted();

            }
            else
            {
                // Use JS to set map location
                var locationOptionSelected = GetSelectedLocationOption();

                // The enum value goes to the map page's script as an int, so the enum's numeric
                // values must match what that script expects.
                _gnssLocationTestView.SetOptimoLocation((int)locationOptionSelected.LocationSource);

                Trace.WriteLine("js SetOptimoLocation called: " + DateTime.UtcNow.ToString("yyyy-MM-dd HH:mm:ss.fff", System.Globalization.CultureInfo.InvariantCulture));

                // Inform model of option selected
                _model.OptimoLocationSource = locationOptionSelected.LocationSource;

                // The worker only sleeps, which gives the browser map time to redraw before
                // capture. The completion handler runs SaveMapImage and the rest on the UI thread.
                var setupCompleteWorker = new BackgroundWorker
                {
                    WorkerReportsProgress = false
                };
                setupCompleteWorker.DoWork += setupCompleteWorker_DoWork;
                setupCompleteWorker.RunWorkerCompleted += setupCompleteWorker_RunWorkerCompleted;
                setupCompleteWorker.RunWorkerAsync();                
            }
            Trace.WriteLine($"{GetType().FullName} OPTIMO LOCATION CONFIRMED");

            // Work-around for GUI label refresh issue
            ParentRefresh();            
        }

        /// <summary>
        /// Take the user back to the GNSS location page where they can reconfigure the Optimo location on the map
        /// </summary>
        /// <param name="mode">Online or offline</param>
        public void UpdateOptimoLocation(string mode)
        {
            // Any mode other than "online", including null, selects manual entry.
            Trace.WriteLine($"{GetType().Name}UpdateOptimoLocation(), mode={mode} entered... ");

            _isManualLocationEntry = mode == "online" ? false : true;
            // Asks the model to start Optimo setup again, then enables Previous and publishes an
            // automatic step back.
            _model.InvokeOptimoSetup();
            // Must be true before the message is published so the wizard can go back.
            CanPrevious = true;
            EA.Publish(new AutoPreviousWizardMessage());

        }

        /// <summary>
        /// Runs on a thread-pool thread. int.Parse throws if MapUpdateDelay is missing or not an
        /// integer, and the error then appears in the completion handler's e.Error.
        /// </summary>
        private void setupCompleteWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            Thread.Sleep(int.Parse(ConfigurationManager.AppSettings["MapUpdateDelay"]));
        }

        /// <summary>
        /// Runs after the delay, whether or not DoWork threw, because e.Error is not checked. It
        /// captures the map first, then shows the result panels, saves the map info from the view,
        /// and draws the tacho position.
        /// </summary>
        private void setupCompleteWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            Trace.WriteLine("ready to capture image: " + DateTime.UtcNow.ToString("yyyy-MM-dd HH:mm:ss.fff", System.Globalization.CultureInfo.InvariantCulture));
            SaveMapImage();

            GoogleMapsSetupPanelVisiblity = Visibility.Collapsed;
            ManualSetupPanelVisiblity = Visibility.Collapsed;
            SetupPanelVisiblity = Visibility.Collapsed;
            TachoLocationPanelVisiblity = Visibility.Visible;

            MapPanelVisiblity = Visibility.Visible;

            // The view reports the browser map's state as a MapInfo, which is saved with the
            // selected source.
            var deviceScreenDims = _gnssLocationTestView.GetMapInfo();
            _model.SaveOptimoLocationInfo(_model.OptimoLocationSource, true, deviceScreenDims);

            DisplayTachoLocationOnMap();
        }

        /// <summary>
        /// Finishes the manual path: shows the map panels, then draws and evaluates the tacho
        /// position.
        /// </summary>
        private void ManualSetupCompleted()
        {
            setPanelVisibilityForOptimoLocationConfirmed();
            DisplayTachoLocationOnMap();
        }


        /// <summary>
        /// Works out where the tacho sits on the map in pixels. It measures its distance in metres
        /// from the map's top-left corner along the west and north edges, divides by metres per
        /// pixel, then places the pin and two equal circles and tests whether they overlap.
        /// </summary>
        private void DisplayTachoLocationOnMap()
        {
            var methodName = "GNSSVM.DisplayTachoLocationOnMap()";

            Trace.WriteLine($"{methodName}...");
            Trace.WriteLine($"{methodName} > DisplayMapImage()");
            DisplayMapImage();

            // Reloads settings so the bounds saved by SaveOptimoLocationInfo just before are used.
            _gnssSettings = _model.GetGnssSettings();
            var mapInfo = new MapInfo();
            const decimal optimo1ScaleFactor = 1.0M;

            mapInfo.LatLngBounds = new GeoLocationBounds()
            {
                SW = new Location()
                {
                    Lat = _gnssSettings.MapBoundsSwLat,
                    Lng = _gnssSettings.MapBoundsSwLng,
                },
                NE = new Location()
                {
                    Lat = _gnssSettings.MapBoundsNeLat,
                    Lng = _gnssSettings.MapBoundsNeLng,
                }
            };

            Trace.WriteLine("map bounds");
            Trace.WriteLine("optimo1ScaleFactor=" + optimo1ScaleFactor);
            Trace.WriteLine("MapBoundsSwLat=" + mapInfo.LatLngBounds.SW.Lat);
            Trace.WriteLine("MapBoundsSwLng=" + mapInfo.LatLngBounds.SW.Lng);
            Trace.WriteLine("MapBoundsNeLat=" + mapInfo.LatLngBounds.NE.Lat);
            Trace.WriteLine("MapBoundsNeLng=" + mapInfo.LatLngBounds.NE.Lng);

            // The width is measured along the southern edge, from SW to the SE corner; the height
            // is measured along the western edge, from SW to the NW corner. Pixel sizes come from
            // the canvas's laid-out size, so it must already be laid out.
            mapInfo.MapSize = new MapDimensions()
            {
                WidthMetres = mapInfo.LatLngBounds.SW.DistanceTo(
                    new Location(mapInfo.LatLngBounds.SW.Lat, mapInfo.LatLngBounds.NE.Lng)),

                HeightMetres = mapInfo.LatLngBounds.SW.DistanceTo(
                    new Location(mapInfo.LatLngBounds.NE.Lat, mapInfo.LatLngBounds.SW.Lng)),

                WidthPixels = _gnssLocationTestView.MapCanvasContainer.ActualWidth,
                HeightPixels = _gnssLocationTestView.MapCanvasContainer.ActualHeight
            };

            Trace.WriteLine("Map Size");
            Trace.WriteLine("WidthMetres=" + mapInfo.MapSize.WidthMetres);
            Trace.WriteLine("HeightMetres=" + mapInfo.MapSize.HeightMetres);
            Trace.WriteLine("WidthPixels=" + mapInfo.MapSize.WidthPixels);
            Trace.WriteLine("HeightPixels=" + mapInfo.MapSize.HeightPixels);

            Trace.WriteLine($"{methodName}" +
                $"- mapInfo.LatLngBounds: SW={{lat:{mapInfo.LatLngBounds.SW.Lat}, {mapInfo.LatLngBounds.SW.Lng}}}");
            Trace.WriteLine($"{methodName}" +
                $"- mapInfo.LatLngBounds: NE={{lat:{mapInfo.LatLngBounds.NE.Lat}, {mapInfo.LatLngBounds.NE.Lng}}}");

            // The canvas origin is the top-left, or NW, corner: the north latitude and the west
            // longitude.
            var mapTopLeftGeoLocation = new Location(mapInfo.LatLngBounds.NE.Lat, mapInfo.LatLngBounds.SW.Lng);

            // These signs are -1 when the tacho lies north of the top edge or west of the left
            // edge, so its offset becomes negative and the pin is placed above or left of the
            // canvas.
            var tachoNorth = _model.TachoLat > mapInfo.LatLngBounds.NE.Lat ? -1 : 1;
            var tachoWest = _model.TachoLng < mapInfo.LatLngBounds.SW.Lng ? -1 : 1;

            // The vertical offset is the distance along the western edge from the tacho's latitude
            // to the top edge; the horizontal offset is the distance along the northern edge from
            // the left edge to the tacho's longitude.
            var tachoMetresTop = new Location(_model.TachoLocation.Lat, mapInfo.LatLngBounds.SW.Lng).DistanceTo(mapTopLeftGeoLocation) * tachoNorth;
            var tachoMetresLeft = new Location(mapInfo.LatLngBounds.NE.Lat, _model.TachoLocation.Lng).DistanceTo(mapTopLeftGeoLocation) * tachoWest;

            Trace.WriteLine("Tacho Location:");
            Trace.WriteLine("mapTopLeftGeoLocation Lat=" + mapInfo.LatLngBounds.NE.Lat + " Lng=" + mapInfo.LatLngBounds.SW.Lng);
            Trace.WriteLine("tachoNorth=" + tachoNorth);
            Trace.WriteLine("tachoWest=" + tachoWest);
            Trace.WriteLine("tachoMetresTop=" + tachoMetresTop);
            Trace.WriteLine("tachoMetresLeft=" + tachoMetresLeft);

            // Metres divided by metres-per-pixel gives pixels. For example, 300 m at 2 m per pixel
            // gives 150 px from the top.
            var tachoPixelTop = tachoMetresTop / mapInfo.MapSize.HeightMetresPerPixel;
            var tachoPixelLeft = tachoMetresLeft / mapInfo.MapSize.WidthMetresPerPixel;

            Trace.WriteLine(methodName + "- tachoPixelTop=" + tachoPixelTop);
            Trace.WriteLine(methodName + "- tachoPixelLeft=" + tachoPixelLeft);

            // The pin is shifted up by its full height and left by half its width, so the bottom
            // centre of the pin marks the point.
            var tachoCircleAdjust = _gnssLocationTestView.TachoPin.ActualWidth / 2;
            var tachoPinOffsetPixels = _gnssLocationTestView.TachoPin.ActualHeight;

            var physicalScreen = new DevicePhysicalScreenSize();

            Canvas.SetTop(_gnssLocationTestView.TachoPin, (tachoPixelTop - tachoPinOffsetPixels));
            Canvas.SetLeft(_gnssLocationTestView.TachoPin, (tachoPixelLeft - tachoCircleAdjust));
            
            // With a 1200-pixel-high screen the ratio is 1.0; with 600 it is 2.0, so the base
            // radius of 113 is doubled before ScaleHeight and the DPI division.
            var systemScreenHeightRatio = 1200d / physicalScreen.ScreenHeight;

            Trace.WriteLine(methodName + "PrimaryScreenHeight=" + physicalScreen.ScreenHeight);
            Trace.WriteLine(methodName + "systemScreenHeightRatio=" + systemScreenHeightRatio);
            Trace.WriteLine(methodName + " physicalScreen.DpiScaling=" + physicalScreen.DpiScaling);

            var locationCircleRadius = physicalScreen.ScaleHeight(113d 
                * systemScreenHeightRatio) / physicalScreen.DpiScaling;
            var locationCircleDiameter = locationCircleRadius * 2;

            Trace.WriteLine($"{methodName}- locationCircleRadius=" + locationCircleRadius);

            // The Optimo circle is centred on the canvas midpoint, so the code treats the map as
            // centred on the Optimo location.
            var optimoCircleTop = (mapInfo.MapSize.HeightPixels / 2) - locationCircleRadius;
            var optimoCircleLeft = (mapInfo.MapSize.WidthPixels / 2) - locationCircleRadius;

            SizeAndPositionCircle(_gnssLocationTestView.OptimoCircle, optimoCircleTop, optimoCircleLeft, locationCircleDiameter);

            // Subtracting the radius from the tacho's pixel point makes that point the circle's
            // centre, because the canvas positions elements by their top-left corner.
            var tachoCircleTop = tachoPixelTop - locationCircleRadius;
            var tachoCircleLeft = tachoPixelLeft - locationCircleRadius;

            Trace.WriteLine($"{methodName}- tachoCircleTop=" + tachoCircleTop);
            Trace.WriteLine($"{methodName}- tachoCircleLeft=" + tachoCircleLeft);

            SizeAndPositionCircle(_gnssLocationTestView.TachoCircle, tachoCircleTop, tachoCircleLeft, locationCircleDiameter);
                        
            // The overlap test must come after both circles are sized and placed.
            CheckCircleIntersection();
        }

        /// <summary>
        /// Sets the canvas background: the bundled grid for manual entry, otherwise the captured
        /// map file. If the file or its folder is missing, the model is told to save the location
        /// as not confirmed and the wizard steps back.
        /// </summary>
        private void DisplayMapImage()
        {                                   
            var imgBrush = new ImageBrush();

            try
            {
                BitmapImage bitmapImage;
                if (_model.OptimoLocationSource == OptimoLocationSources.ManualEntry)
                {
                    bitmapImage = new BitmapImage();
                    bitmapImage.BeginInit();
                    bitmapImage.UriSource = new Uri("pack://application:,,,/Fenmerex.WP.Applications.GNSS;component/UI/WebPages/Images/Maps/MapViewerGrid.png");
                    bitmapImage.EndInit();
                }
                else
                {
                    bitmapImage = (BitmapImage)StringToImageConverter.Convert(MapImage);
                }
                
                // Only the clone is used as the brush source.
                imgBrush.ImageSource = bitmapImage.Clone();
                bitmapImage = null;

                _gnssLocationTestView.MapCanvasContainer.Background = imgBrush;

                WpfExtensions.Refresh(_gnssLocationTestView.MapCanvasContainer);
            }
            catch (Exception ex)
            {
                // Compares exact types, so only those two exceptions, and not types derived from
                // them, lead to the step back; every other exception is logged and rethrown.
                if ((ex.GetType() == typeof(DirectoryNotFoundException) == false) && 
                    (ex.GetType() == typeof(FileNotFoundException) == false))
                {
                    Debug.WriteLine("---- @ GNSS DisplayMapImage() ------ ERROR!:" + ex.Message + " ----------------------------");
                    throw;
                }
                
                // Uses a different SaveOptimoLocationInfo overload from the confirm paths, passing
                // false and the current settings.
                _model.SaveOptimoLocationInfo(false, _gnssSettings);

                EA.Publish(new AutoPreviousWizardMessage());
            }            
        }

        /// <summary>
        /// The view decides whether the Optimo and tacho circles overlap. The result overwrites
        /// IsSuccess and IsFail, so whichever of this method and SetAccuracyRatingColour runs last
        /// decides the flags, and it also sets the result text and visibilities.
        /// </summary>
        private void CheckCircleIntersection()
        {
            bool bIntersect = _gnssLocationTestView.CheckCircleIntersect(_gnssLocationTestView.OptimoCircle, _gnssLocationTestView.TachoCircle);

            if (bIntersect)
            {
                IsSuccess = true;
                IsFail = false;
                IsSuccessVisibility = Visibility.Visible;
                IsFailVisibility = Visibility.Collapsed;
                TestResultText = Utils.Translate("WPGnssTestPassInfo");
            }
            else
            {
                IsFail = true;
                IsSuccess = false;
                IsFailVisibility = Visibility.Visible;
                IsSuccessVisibility = Visibility.Collapsed;
                TestResultText = Utils.Translate("WPGnssTestFailInfo");
            }
            // Refresh re-reads every binding, including TachoLocation, which has no change
            // notification of its own.
            Refresh();
        }

        /// <summary>
        /// Sets the ellipse's width and height to the diameter and places its top-left corner on
        /// the canvas; callers pass the centre minus the radius.
        /// </summary>
        private void SizeAndPositionCircle(Ellipse circlEllipse, double top, double left, double diameter)
        {
            circlEllipse.Width = diameter;
            circlEllipse.Height = diameter;

            Canvas.SetTop(circlEllipse, top);
            Canvas.SetLeft(circlEllipse, left);
        }

        /// <summary>
        /// Pass and fail take the same exit path; they differ only in the trace line.
        /// </summary>
        public void ConfirmPass()
        {
            Trace.WriteLine($"{GetType().FullName} PASS CONFIRMED");
            ExitApplication();
        }

        public void ConfirmFail()
        {
            Trace.WriteLine($"{GetType().FullName} FAIL CONFIRMED");
            ExitApplication();
        }

        /// <summary>
        /// Writes the XML record before switching Home to Validate and simulating a Home press.
        /// </summary>
        private void ExitApplication()
        {
            SaveGnssXmlData();
            HomeButtonAction = EnumHomeButtonAction.Validate;
            EA.Publish(new WizardSimulatedHomePressedMessage());
        }

        /// <summary>
        /// Writes the test record under the Gnss process: Optimo and tacho coordinates in degrees,
        /// minutes and tenths, the rating, and the result text.
        /// </summary>
        private void SaveGnssXmlData()
        {
            var savedCultureInfo = System.Threading.Thread.CurrentThread.CurrentUICulture;
            // Switches the UI culture to en-GB while the record is built, then restores the saved
            // culture at the end.
            System.Threading.Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo("en-GB");
            XmlBuilder.CreateNew(XmlBuilder.ProcessName.Gnss);

            XmlBuilder.AddParameter(XmlBuilder.ProcessName.Gnss,
                "Optimo coordinates Longitude", OptimoLocation.LngDegMinTenthMin);

            XmlBuilder.AddParameter(XmlBuilder.ProcessName.Gnss,
                "Optimo coordinates Latitude", OptimoLocation.LatDegMinTenthMin);

            XmlBuilder.AddParameter(XmlBuilder.ProcessName.Gnss,
                "Tachograph coordinates Longitude", TachoLocation.LngDegMinTenthMin);

            XmlBuilder.AddParameter(XmlBuilder.ProcessName.Gnss,
                "Tachograph coordinates Latitude", TachoLocation.LatDegMinTenthMin);

            // CurrentUICulture is en-GB at this point, so the rating is formatted with en-GB
            // rules.
            XmlBuilder.AddParameter(XmlBuilder.ProcessName.Gnss,
                "Error between coordinates", LocationMatchAccuracyRating.ToString(System.Globalization.CultureInfo.CurrentUICulture));

            XmlBuilder.AddParameter(XmlBuilder.ProcessName.Gnss,
                "Test (OK/Fail)", TestResultText);
            System.Threading.Thread.CurrentThread.CurrentUICulture = savedCultureInfo;
        }

        public void Dispose()
        {
        }
        #endregion PUBLIC METHODS

    }
}
