/*
 * Shows the current manufacturer's vehicles as buttons split into pages, and turns the wizard's
 * forward and back moves into page turns until a vehicle is picked. The page index lives in the
 * model; the constructor ties the button collection's page to it through the model's
 * CurrentPageChanged event, so changing the model's page moves the visible page. Populate builds
 * the buttons, restores the stored page and clears any earlier choice, and must run before the
 * wizard's move checks, which read the collection. OptionSelected stores the pick and publishes an
 * auto-advance message, while orientation messages reload the background and content height.
 */
using Fenmerex.WP.Applications.ApplicationSheet.BL;
using Fenmerex.WP.Applications.ApplicationSheet.BL.Interfaces;
using Fenmerex.WP.Applications.ApplicationSheet.Libraries.BL.Models;
using Fenmerex.WP.Common.Controls.MKIIIButtonLib.Interface;
using Fenmerex.WP.Applications.ApplicationSheet.Libraries.DA;
using Fenmerex.WP.Applications.ApplicationSheet.Libraries.DA.DataModels;
using Fenmerex.WP.Applications.ApplicationSheet.Libraries.DA.Interfaces;
using Fenmerex.WP.Applications.ApplicationSheet.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Applications.ApplicationSheet.Libraries.PL.ViewModelHelpers;
using Fenmerex.WP.Common.Controls.MKIIIButtonLib.Models;
using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
using Fenmerex.WP.Common.Services.Libraries.ScreenOrientationListener;
using Fenmerex.WP.Common.Services.Libraries.ScreenOrientationListener.Messages;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.UI.ViewContexts;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.UI.ViewContexts.Enums;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.ViewModels.Pages.Generic;
using Fenmerex.WP.Applications.ApplicationSheet.Libraries.PL.Interfaces;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.Messages;
using Fenmerex.WP.Themes;
using System.Windows.Media;
using Fenmerex.WP.Resources.Properties;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base;
using Caliburn.Micro;
using System;
using IoC = Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions.IoC;

namespace Fenmerex.WP.Applications.ApplicationSheet.Libraries.PL.ViewModels.Pages.MKIII
{
	/// <summary>
	/// VehicleSelectionViewModel is a view model for a "MKIII" page. The functionality that the corresponding view provides is: allowing the
	/// user to select a type of vehicle from the various available vehicle types. The view is presented in such a way that 10 vehicle
	/// types can be displayed at a time and another 10 can be reached using a pagination functionality.
	/// </summary>
	public class VehicleSelectionViewModel : PageViewModel, IVehicleSelectionViewModel, IHandle<ScreenOrientationChangedMessage>
	{
		#region Fields

		/// <summary>
		/// Base sizes in unscaled units; each is passed through ScreenSize scaling before use.
		/// </summary>
		private const int BUTTON_VEHICLE_HEIGHT = 59;
		private const int BUTTON_VEHICLE_WIDTH = 310;
		private const double IMAGE_MANUFACTURERLOGO_HEIGHT = 69;
		private const double IMAGE_MANUFACTURERLOGO_WIDTH = 129;
		
        //Content Height dimenions
        private const double CONTENT_HEIGHT_PORTRAIT = 627;
        /// <summary>
        /// Picked by orientation in getBackgroundImage and scaled there, so 627 applies upright and
        /// 300 on its side.
        /// </summary>
        private const double CONTENT_HEIGHT_LANDSCAPE = 300;
       

        //Constants for GetButtonImage
        private const string T20_RESDICT = "/Images/T20/T20";
 

        /// <summary>
        /// Number of vehicle buttons shown at once; set on the collection in Populate.
        /// </summary>
        private const int PAGE_SIZE = 10;

		private readonly IApplicationSheetModel _model;

		private PaginatedObservableCollection<ICustomButton> _vehicleOptions;
		private ImageSource _imSrcBackGroundPrefix;

        private double _iContentHeight;

		#endregion

		#region Constructor

		public VehicleSelectionViewModel(IApplicationSheetModel model)
		{
			_model = model;

			Description = WPResources.VehicleType;

			HomeButtonAction = EnumHomeButtonAction.Restart;

			// Page turns are made on the model, and this handler copies the new page number into
			// the displayed collection.
			_model.Vehicles.CurrentPageChanged += (s, e) => _vehicleOptions.CurrentPage = e.CurrentPage;
			getBackgroundImage();

			// Needed for HandleAsync to receive orientation change messages.
			IoC.Get<IEventAggregator>().Subscribe(this);
		}

		#endregion

		#region Properties

        public PaginatedObservableCollection<ICustomButton> Options
        {
            get
            {
                return _vehicleOptions;
            }
            set
            {
                _vehicleOptions = value;
                NotifyOfPropertyChange(() => Options);
            }
        }
        
		public ImageSourceWithMetadata CurrentManufacturerLogo
		{
			get
			{
				// The key is "svg_", then the manufacturer's ButtonImage, then "_up", looked up in
				// the T20 dictionary. A new object is built on each read, scaled from a 129 by 69
				// base.
				var imgSrc = new ImageSourceWithMetadata(SharedResources.TryFindSvgImgSrcResource(
					"svg_" + _model.Manufacturers.CurrentManufacturer.ButtonImage + "_up", T20_RESDICT,
					"Fenmerex.WP.Themes"), ScreenSize.ScaleWidth(IMAGE_MANUFACTURERLOGO_WIDTH),
					ScreenSize.ScaleHeight(IMAGE_MANUFACTURERLOGO_HEIGHT));

				return imgSrc;
			}
		}

	    public ImageSource BackgroundImage
	    {
	        get
	        {
	            return _imSrcBackGroundPrefix;
	        }
	        set
	        {
	            _imSrcBackGroundPrefix = value;
                NotifyOfPropertyChange(()=>BackgroundImage);
	        }
	    }

	    /// <summary>
	    /// Scaled height set from the orientation in getBackgroundImage; the setter raises change
	    /// notification for the view.
	    /// </summary>
	    public double VMContentHeight
        {
            get { return _iContentHeight; }
            set
            {
                _iContentHeight = value;
                NotifyOfPropertyChange(() => VMContentHeight);
            }
        }

		#endregion

		#region Overrides
		public override bool CanWizardMoveForward()
		{
			//if we are on the last page then there is no need to page forward
			if (!((_vehicleOptions.CurrentPage + 1) >= _vehicleOptions.TotalPages || _model.Vehicles.CurrentVehicle != null))
			{
			    _model.Vehicles.CurrentPage += 1;

                NotifyOfPropertyChange(() => Options);
			}

		    // With page 1 of 3, 1 < 2 keeps Next enabled; on the last page it turns off.
		    CanNext = _vehicleOptions.CurrentPage < _vehicleOptions.TotalPages - 1;

            ParentRefresh();

			// The wizard leaves this page only once a vehicle is chosen, so without a choice, Next
			// only turns pages.
			return !(_model.Vehicles.CurrentVehicle == null);
		}

		public override bool CanWizardMoveBackwards()
		{
			// Taken before stepping back, so Back leaves the wizard page only when it started on
			// page 0. From any later page it just turns one page back.
			var isCurrentPageFirst = _vehicleOptions.CurrentPage == 0;

			if (!(_vehicleOptions.CurrentPage - 1 < 0))
			{
				_model.Vehicles.CurrentPage--;
				NotifyOfPropertyChange(() => Options);
			    // Stepping back always leaves a later page, so Next can be enabled.
			    CanNext = true;
                ParentRefresh();
			}
           
			return isCurrentPageFirst;
		}

		public override void Populate()
		{
		    // Rebuilt on each visit, so the list follows the manufacturer chosen most recently.
		    _vehicleOptions = getVehicles(_model.Manufacturers.CurrentManufacturer.ManufacturerID);
				
            _vehicleOptions.PageSize = PAGE_SIZE;
            // Restores the page stored in the model, so returning to this page shows the same
            // page.
            _vehicleOptions.CurrentPage = _model.Vehicles.CurrentPage;
            NotifyOfPropertyChange(() => Options);

		    // Clears any earlier choice, so forward moves turn pages again until the user picks
		    // anew.
		    _model.Vehicles.CurrentVehicle = null;

		    // Back is always allowed because, on the first page, CanWizardMoveBackwards lets the
		    // wizard leave.
		    CanPrevious = true;
                       
		    CanNext = _vehicleOptions.CurrentPage < _vehicleOptions.TotalPages - 1;

            ParentRefresh();
		}

		#endregion

		#region Private Methods

        private void getBackgroundImage()
        {
            string sOrientChr;
            double dHeight;

            bool bPortrait = DisplayManager.IsDisplayPortrait();
            // Selects the resource "back_bar_p" or "back_bar_l" and the matching base height.
            sOrientChr = bPortrait ? "p" : "l";
            dHeight = bPortrait ? CONTENT_HEIGHT_PORTRAIT : CONTENT_HEIGHT_LANDSCAPE;

           
            BackgroundImage =
                (ImageSource)SharedResources.TryFindResource(string.Format("back_bar_{0}", sOrientChr), null,
                    "Fenmerex.WP.Themes");
            VMContentHeight = ScreenSize.ScaleHeight(dHeight);
        }

        private PaginatedObservableCollection<ICustomButton> getVehicles(short manufacturerId)
		{
			
			// Vehicles are limited both to the manufacturer and to the current application sheet
			// type.
			var availableVehicles = _model.Vehicles.GetAllVehicles(manufacturerId, _model.SheetTypes.CurrentApplicationApplicationSheetType);

			var buttons = new PaginatedObservableCollection<ICustomButton>();

			foreach (var vehicle in availableVehicles)
			{
				var vehicletext = _model.Vehicles.GetCurrentLanguageModelYear(vehicle);

				// The image key gets a hyphen in place of the space in this name before the
				// resource lookup.
				if (vehicletext.ButtonImage.Contains("ALEXANDER DENNIS"))
				{
					vehicletext.ButtonImage = vehicletext.ButtonImage.Replace("ALEXANDER DENNIS", "ALEXANDER-DENNIS");
				}
                
				// The text is the model text plus the trimmed model year, upper-cased: "Abc" and "
				// x1 " give "ABC X1". AssociatedIdentifier carries VehicleID back to
				// OptionSelected.
				var button = new CustomMenuButton
				{
					AssociatedIdentifier = vehicletext.VehicleID,
					Content = String.Format("{0} {1}", DecideVehicleModelString(vehicletext), vehicletext.ModelYearCurrentLanguage.Trim()).ToUpper(),
					Width = ScreenSize.ScaleWidth(BUTTON_VEHICLE_WIDTH),
					Height = ScreenSize.ScaleHeight(BUTTON_VEHICLE_HEIGHT),
					CurrentBackground = (ImageSource)SharedResources.TryFindResource(vehicletext.ButtonImage, null, "Fenmerex.WP.Themes")
				};

				buttons.Add(button);
			}

			return buttons;
		}

	    private string DecideVehicleModelString(IVehicle veh)
	    {
	        // A non-empty ResourceID takes the text from the resource file, replacing the stored
	        // model name. Otherwise the trimmed ModelName is used.
	        var vehicleModelText = string.Empty;
	        //If resource id not null ie. We need to override the value from the DB with one specified in our resources file
	        if (!string.IsNullOrEmpty(veh.ResourceID))
	        {

                vehicleModelText = WPResources.ResourceManager.GetString(veh.ResourceID);
	        }
	        else
	        {
                vehicleModelText = veh.ModelName.Trim();
	        }

           return vehicleModelText;
	    }

	    #endregion

		#region IHandle
		
		public System.Threading.Tasks.Task HandleAsync(ScreenOrientationChangedMessage message, System.Threading.CancellationToken cancellationToken)
		{
			// Orientation changes only reload the background and height. The buttons keep the size
			// they were built with in Populate.
			getBackgroundImage();
			return System.Threading.Tasks.Task.CompletedTask;
		}

		#endregion

		#region Interface

		public void OptionSelected(ICustomButton selectedOption)
		{
			// A new option has been selected. We don't want the user to be able to
			// progress without a selected option, and if the user clicks one, it's active for as long as they are on this
			// page.
			CanNext = true;

            // Only the button's identifier, cast to int, is kept. A non-null CurrentVehicle makes
            // CanWizardMoveForward return true and stops it turning pages.
            _model.Vehicles.CurrentVehicle = new Vehicle((int)selectedOption.AssociatedIdentifier);
			EA.Publish(new AutoAdvanceWizardMessage());
		}

		#endregion
	}
}
