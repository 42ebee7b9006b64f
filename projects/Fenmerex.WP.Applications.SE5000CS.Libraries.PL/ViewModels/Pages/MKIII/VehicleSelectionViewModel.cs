/*
 * Shows the vehicles of the detected tachograph as paginated buttons and stores the one the user
 * picks. Populate builds the buttons from model.GetVehicles(), naming their images by tacho
 * family, sets the page size and takes the current page from model.Vehicles, then clears the
 * selected vehicle. The wizard's Next and Back are reused for paging: forward moves a page while
 * nothing is selected, backward steps back and lets the wizard leave only from page 0. The page
 * index lives in model.Vehicles, and its CurrentPageChanged event pushes each change into the
 * button collection. Choosing a button stores the vehicle and auto-advances.
 */
using Fenmerex.WP.Applications.SE5000CS.Libraries.BL.Interfaces;
using Fenmerex.WP.Applications.SE5000CS.Libraries.BL.Interfaces.Models;
using Fenmerex.WP.Applications.SE5000CS.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Applications.SE5000CS.Libraries.PL.Interfaces;
using Fenmerex.WP.Applications.SE5000CS.Libraries.PL.ViewModelHelpers;
using Fenmerex.WP.Common.Controls.MKIIIButtonLib.Interface;
using Fenmerex.WP.Common.Controls.MKIIIButtonLib.Models;
using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Common.XCut.SyleliaExceptions;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.UI.ViewContexts.Enums;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.Messages;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.ViewModels.Pages.Generic;
using Fenmerex.WP.Resources.Properties;
using Fenmerex.WP.Themes;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Media;

namespace Fenmerex.WP.Applications.SE5000CS.Libraries.PL.ViewModels.Pages.MKIII
{
    public class VehicleSelectionViewModel : PageViewModel, IVehicleSelectionViewModel
    {
        #region Constants
        /// <summary>
        /// Page sizes by orientation; landscape starts true and nothing here changes it, so pages
        /// hold 8 buttons.
        /// </summary>
        private const int MaxItemsPerPageLandscape = 8;
        private const int MaxItemsPerPagePortrait = 9;
        private const double ButtonVehicleHeight = 59;
        private const double ButtonVehicleWidth = 310;
        private const double ImageManufacturerlogoHeight = 69;
        private const double ImageManufacturerlogoWidth = 129;
        /// <summary>
        /// Resource dictionary path used for the manufacturer logo lookup.
        /// </summary>
        private const string T20_RESDICT = "/Images/T20/T20";
        #endregion

        #region Private Variables

        private PaginatedObservableCollection<ICustomButton> vehicleOptions;
        private bool landscape = true;

        private readonly ISE5000CSModel model;

        #endregion

        #region Public Variables

        public PaginatedObservableCollection<ICustomButton> Options
        {
            get => vehicleOptions;
            set
            {
                vehicleOptions = value;
                NotifyOfPropertyChange(() => Options);
            }
        }

        /// <summary>
        /// Builds a new image on every read from the key "svg_&lt;ButtonImage&gt;_up", e.g.
        /// ButtonImage "abc" gives "svg_abc_up", scaled to the logo size.
        /// </summary>
        public ImageSourceWithMetadata CurrentManufacturerLogo => new ImageSourceWithMetadata(SharedResources.TryFindSvgImgSrcResource($"svg_{model.Manufacturers.CurrentManufacturerObject.ButtonImage}_up", T20_RESDICT, "Fenmerex.WP.Themes"), ScreenSize.ScaleWidth(ImageManufacturerlogoWidth), ScreenSize.ScaleHeight(ImageManufacturerlogoHeight));
        public ImageSource BackgroundImage
        {
            get {
                // Picks "back_bar_l" in landscape and "back_bar_p" in portrait.
                var orientation = landscape == true ? "l" : "p";
                return SharedResources.TryFindResource(string.Format("back_bar_{0}", orientation)) as ImageSource;
            }
        }
        #endregion

        #region Constructor
        public VehicleSelectionViewModel(ISE5000CSModel model)
        {
            this.model = model ?? throw new SyleliaException("ISE5000CSModel is NULL", new ArgumentNullException(), EnumErrorCode.Unspecified);

            Description = WPResources.VehicleType;
            HomeButtonAction = EnumHomeButtonAction.BackButton;

            // The handler dereferences vehicleOptions, so Populate must have built the collection
            // before the model's page changes.
            this.model.Vehicles.CurrentPageChanged += (s, e) => vehicleOptions.CurrentPage = e.CurrentPage;
        }

        #endregion

        #region Methods

        #region Overrides

        protected override Task OnDeactivateAsync(bool close, CancellationToken cancellationToken)
        {
            // Resets the shared page index so the next visit starts on the first page.
            model.Vehicles.CurrentPage = 0;
            return Task.CompletedTask;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// With TotalPages 3, page 0 and no vehicle chosen, the model moves to page 1, the event
        /// updates the collection, CanNext stays true because 1 &lt; 2, and false keeps the wizard
        /// on this page.
        /// </summary>
        public override bool CanWizardMoveForward()
        {
            if (vehicleOptions.CurrentPage + 1 < vehicleOptions.TotalPages && model.Vehicles.CurrentVehicleObject == null)
            {
                model.Vehicles.CurrentPage = model.Vehicles.CurrentPage + 1;
                NotifyOfPropertyChange(() => Options);
            }

            // Next is disabled on the last page, since there is no further page to move to.
            CanNext = vehicleOptions.CurrentPage < vehicleOptions.TotalPages - 1;
            ParentRefresh();
            // The wizard only moves on once OptionSelected has stored a vehicle.
            return model.Vehicles.CurrentVehicleObject != null;
        }    

        public override bool CanWizardMoveBackwards()
        {
            // On page 0 the step below is skipped and true lets the wizard go back; from page 2 it
            // moves to page 1 and returns false.
            var hasCanceled = vehicleOptions.CurrentPage == 0;
            if (vehicleOptions.CurrentPage - 1 >= 0)
            {
                model.Vehicles.CurrentPage = model.Vehicles.CurrentPage - 1;
                NotifyOfPropertyChange(() => Options);

                // Stepping back always leaves at least one page ahead, so Next is enabled again.
                CanNext = true; //Enables the next button if the previous button has been pressed;
                ParentRefresh();
            }

            return hasCanceled;
        }
        
        /// <summary>
        /// This function populates the ViewModel with all necessary field;
        /// This function is to be called by any Views.
        /// </summary>
        public override void Populate()
        {
            vehicleOptions = GetVehicles();
            // The page size is set before the page index, so the index refers to pages of this
            // size.
            vehicleOptions.PageSize = GetPageSize();
            vehicleOptions.CurrentPage = model.Vehicles.CurrentPage;
            NotifyOfPropertyChange(() => Options);
            // A vehicle left over from an earlier visit would make CanWizardMoveForward advance
            // without a new choice.
            model.Vehicles.CurrentVehicleObject = null; //Set the vehicle to nulll otherwise CanWizardMoveForward() will return true;

            CanPrevious = true;
            CanNext = vehicleOptions.CurrentPage < vehicleOptions.TotalPages - 1;

            ParentRefresh();
        }
        #endregion

        #region Private Methods

        private int GetPageSize()
        {
            return landscape ? MaxItemsPerPageLandscape : MaxItemsPerPagePortrait;
        }

        /// <summary>
        /// The tacho family decides the button builder; the SE5000 family puts the model year in
        /// the image key and label, the 1381 family does not. Any other model throws.
        /// </summary>
        private PaginatedObservableCollection<ICustomButton> GetVehicles()
        {
            List<IVehicle> vehicles = model.GetVehicles();
            if (model.CurrentTacho.TachoId == EnumSupportedTachographModel.SE5000 || model.CurrentTacho.TachoId == EnumSupportedTachographModel.T10Motion || model.CurrentTacho.TachoId == EnumSupportedTachographModel.SE5000ES)
            {
                return CreateButtonsSE5000(vehicles);
            }
            else if (model.CurrentTacho.TachoId == EnumSupportedTachographModel.Quarirex1381 || model.CurrentTacho.TachoId == EnumSupportedTachographModel.DTCO1381 || model.CurrentTacho.TachoId == EnumSupportedTachographModel.SE1381)
            {
                return CreateButtonsQUARIREX1381(vehicles);
            }
            else
            {
                System.Diagnostics.Trace.WriteLine("Invalid tachograph detected in ManufacturerSelectionModel.GetAllManufacturers()");
                throw new SyleliaException("Invalid tachograph detected", EnumErrorCode.LaunchedWrongApplication, new SyleliaAppExtendedExceptionInfo
                {
                    TachoType = model.CurrentTacho.TachoId
                });
            }
        }

        /// <summary>
        /// The image key is "&lt;manufacturer&gt;_&lt;model&gt;_&lt;year&gt;" with spaces, dots,
        /// slashes, commas and parentheses removed, e.g. "ACME", "X 200", "2013 ON" gives
        /// "ACME_X200_2013ON". It is built from the raw year, before the year is abbreviated.
        /// </summary>
        private PaginatedObservableCollection<ICustomButton> CreateButtonsSE5000(List<IVehicle> vehicles)
        {
            var buttons = new PaginatedObservableCollection<ICustomButton>();
            foreach (IVehicle vehicle in vehicles)
            {
                string image = string.Format("{0}_{1}_{2}", vehicle.VehicleManufacturer.Trim(), vehicle.ModelName.Trim(), vehicle.ModelYear.Trim());
                string year = vehicle.ModelYear.Trim().ToUpper();

                //Work through 2004 Preceeding, 2013 Onwards Image resolutions
                if (vehicle.ModelYear.ToUpper().Contains("ON"))
                {
                    year = year.Replace("ON", WPResources.ResourceManager.GetString("OnwardsAbbreviated"));
                    vehicle.ModelYear = year;
                }
                else if (vehicle.ModelYear.ToUpper().Contains("PRE"))
                {
                    year = year.Replace("PRE", WPResources.ResourceManager.GetString("PreceedingAbbreviated"));
                    vehicle.ModelYear = year;
                }

                // The hyphen is put in before spaces are removed, so the two words of that
                // manufacturer name stay separated in the image key.
                if (image.Contains("ALEXANDER DENNIS"))
                {
                    image = image.Replace("ALEXANDER DENNIS", "ALEXANDER-DENNIS");
                }

                //Normalise the image name
                image = image.Replace(" ", "");
                image = image.Replace(".", "");
                image = image.Replace("/", "");
                image = image.Replace(",", "");
                image = image.Replace("(", "");
                image = image.Replace(")", "");

                Trace.WriteLine("Image Url : " + image);

                // VehicleID is kept as the identifier that OptionSelected casts back to int; the
                // label is "MODEL YEAR" in upper case.
                ICustomButton button = new CustomMenuButton
                {
                    AssociatedIdentifier = vehicle.VehicleID,
                    Content = string.Format("{0} {1}", vehicle.ModelName.Trim(), year.Trim()).ToUpper(),
                    Width = ScreenSize.ScaleWidth(ButtonVehicleWidth),
                    Height = ScreenSize.ScaleHeight(ButtonVehicleHeight),
                    CurrentBackground = SharedResources.TryFindResource(image) as ImageSource
                };
                buttons.Add(button);
            }
            return buttons;
        }

        private PaginatedObservableCollection<ICustomButton> CreateButtonsQUARIREX1381(List<IVehicle> vehicles)
        {
            var buttons = new PaginatedObservableCollection<ICustomButton>();
            foreach (IVehicle vehicle in vehicles)
            {
                // The key is "<manufacturer>_<model>" with the same normalisation as the SE5000
                // builder, but without a year.
                string image = string.Format("{0}_{1}", vehicle.VehicleManufacturer.Trim(), vehicle.ModelName.Trim());

                //Normalise the image name
                if (image.Contains("ALEXANDER DENNIS"))
                {
                    image = image.Replace("ALEXANDER DENNIS", "ALEXANDER-DENNIS");
                }

                image = image.Replace(" ", "");
                image = image.Replace(".", "");
                image = image.Replace("/", "");
                image = image.Replace(",", "");
                image = image.Replace("(", "");
                image = image.Replace(")", "");

                string modelName = string.Empty;
                // The generic "ALL MODELS" entry is shown with the localized text; other names are
                // shown upper-case.
                if (vehicle.ModelName.Trim().ToUpperInvariant().Equals("ALL MODELS"))
                {
                    modelName = WPResources.WPALLMODELS;
                }
                else
                {
                    modelName = vehicle.ModelName.Trim().ToUpperInvariant();
                }
                ICustomButton button = new CustomMenuButton
                {
                    AssociatedIdentifier = vehicle.VehicleID,
                    Content = modelName,
                    Width = ScreenSize.ScaleWidth(ButtonVehicleWidth),
                    Height = ScreenSize.ScaleHeight(ButtonVehicleHeight),
                    CurrentBackground = SharedResources.TryFindResource(image) as ImageSource
                };
                buttons.Add(button);
            }
            return buttons;
        }
        #endregion

        #region Event Handelers
        /// <summary>
        /// Looks the vehicle up by the button's identifier for the current tacho, then
        /// auto-advances; CanWizardMoveForward returns true now that a vehicle is set.
        /// </summary>
        public void OptionSelected(ICustomButton selectedOption)
        {
            CanNext = true;
            model.Vehicles.CurrentVehicleObject = model.Vehicles.GetVehicleFromVehicleId((int)selectedOption.AssociatedIdentifier, model.CurrentTacho);
            EA.Publish(new AutoAdvanceWizardMessage());
        }
        #endregion

        #endregion
    }

}
