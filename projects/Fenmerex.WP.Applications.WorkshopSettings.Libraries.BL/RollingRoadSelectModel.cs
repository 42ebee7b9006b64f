/*
 * Builds the paginated menu buttons for choosing a rolling road type, saves the chosen type, and
 * shows or hides a wireless brake shortcut. RetrieveRollingRoadOptions takes the types from the
 * rolling-road provider and looks up the selected country through a provider resolved by IoC. It
 * then enables each button by country rules, and gives the NotFitted entry alternate images and
 * moves it to the end. UpdateRollingRoadType passes the chosen id straight to the provider.
 * UpdateWirelessBrakeShortCut calls the shortcut provider while impersonating Credentials.
 */
using System.Collections.Generic;
using Fenmerex.WP.Applications.WorkshopSettings.BL.Interfaces.Models;
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.Interfaces.DataProviders;
using Fenmerex.WP.Common.Controls.MKIIIButtonLib.Interface;
using Fenmerex.WP.Common.Controls.MKIIIButtonLib.Models;
using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
using Fenmerex.WP.Resources;
using Fenmerex.WP.Themes;
using Fenmerex.WP.Common.Services.Libraries.UserImpersonation;

namespace Fenmerex.WP.Applications.WorkshopSettings.Libraries.BL.Models
{
    public class RollingRoadSelectModel : IRollingRoadSelectModel
    {
        /// <summary>
        /// Base button size in unscaled units; ScreenSize scales it for the current display.
        /// </summary>
        private const double selectButtonWidth = 118;
        private const double selectButtonHeight = 108;
        
        private readonly IRollingRoadDataProvider _rollingRoadDataProvider;
        private readonly IWirelessBrakeShortcutProvider wirelessBrakeShortcutProvider;

        /// <summary>
        /// Used only to impersonate during UpdateWirelessBrakeShortCut; it can be replaced after
        /// construction.
        /// </summary>
        public ICredentials Credentials { get; set; }

        public RollingRoadSelectModel(IRollingRoadDataProvider rollingRoadDataProvider, 
            IWirelessBrakeShortcutProvider wirelessBrakeShortcutProvider,
            ICredentials credentials) : base()
        {
            Credentials = credentials;
            _rollingRoadDataProvider = rollingRoadDataProvider;
            this.wirelessBrakeShortcutProvider = wirelessBrakeShortcutProvider;
        }

        public PaginatedObservableCollection<ICustomButton> RetrieveRollingRoadOptions()
        {
            // Ten buttons per page.
            var buttons = new PaginatedObservableCollection<ICustomButton>() {PageSize=10};
            var rollingRoadTypes = RetrieveRollingRoads();

            //determine whether or not to enabled buttons due to different rules
            var countryDataProvider = IoC.Get<ICountryDataProvider>();
            var existingCountry = countryDataProvider.ReturnSelectedCountry();
            var selectedCountryRef = existingCountry.CountryRef;
            // The no-rolling-road option is allowed everywhere except the four Australian and New
            // Zealand codes, so Spain gives true and NewZealand gives false.
            var isNoRollingRoadAllowed = !(selectedCountryRef == EnumCountryCodes.Australia ||
                              selectedCountryRef == EnumCountryCodes.NewZealand ||
                              selectedCountryRef == EnumCountryCodes.OtherAustralia ||
                              selectedCountryRef == EnumCountryCodes.OtherNewZealand);
            var isAustralia = selectedCountryRef == EnumCountryCodes.Australia;
            var isSpain = selectedCountryRef == EnumCountryCodes.Spain;

            // The update and active states use the same image, in both the normal and the
            // alternate set.
            var updateImage = SharedResources.TryFindSvgImgSrcResource("svg_rr_btn_up");
            var activeImage = SharedResources.TryFindSvgImgSrcResource("svg_rr_btn_up");
            var pressedImage = SharedResources.TryFindSvgImgSrcResource("svg_rr_btn_down");
            var disabledImage = SharedResources.TryFindSvgImgSrcResource("svg_rr_btn_disabled");
            var noRollingRoadUpdateImage = SharedResources.TryFindSvgImgSrcResource("svg_rr_no-rr_btn_up");
            var noRollingRoadActiveImage = SharedResources.TryFindSvgImgSrcResource("svg_rr_no-rr_btn_up");
            var noRollingRoadPressedImage = SharedResources.TryFindSvgImgSrcResource("svg_rr_no-rr_btn_down");
            var noRollingRoadDisabledImage = SharedResources.TryFindSvgImgSrcResource("svg_rr_no-rr_btn_disabled");
            var selectedIndex = -1;
            var currentIndex = 0;
            
            foreach (var rollingRoadType in rollingRoadTypes)
            {
                // An empty ResourceId falls back to the stored name. Any other value, including
                // null, is passed to Translate.
                var name = rollingRoadType.ResourceId == string.Empty
                    ? rollingRoadType.RollingRoadName
                    : Utils.Translate(rollingRoadType.ResourceId);
                var rollingRoadTypeButton = new CustomMenuButton();
                var selected = false;
                //1. Enable the button according to the country rules
                switch (rollingRoadType.RollingRoadId)
                {
                    // N818 is enabled only for Australia, the Spanish rolling road only for Spain,
                    // and every other type is always enabled.
                    case EnumRollingRoadTypes.NoRollingRoad:
                        {
                            rollingRoadTypeButton.IsEnabled = isNoRollingRoadAllowed;
                            break;
                        }
                    case EnumRollingRoadTypes.N818:
                        {
                            rollingRoadTypeButton.IsEnabled = isAustralia;
                            break;
                        }
                    case EnumRollingRoadTypes.SpanishRollingRoad:
                        {
                            rollingRoadTypeButton.IsEnabled = isSpain;
                            break;
                        }
                    default:
                        {
                            rollingRoadTypeButton.IsEnabled = true;
                            break;
                        }
                }

                //2. Mark the option that uses the no rolling road icon
                if (rollingRoadType.RollingRoadId == EnumRollingRoadTypes.NotFitted)
                {
                    // If several entries are NotFitted, all of them get the alternate images, but
                    // only the last one's index is kept and moved.
                    selectedIndex = currentIndex;
                    selected = true;
                }
                rollingRoadTypeButton.AssociatedText = name;
                rollingRoadTypeButton.AssociatedIdentifier = rollingRoadType.RollingRoadId;
                // Each button is sized separately by width and height, so the aspect ratio follows
                // the screen scaling.
                rollingRoadTypeButton.Width = ScreenSize.ScaleWidth(selectButtonWidth);
                rollingRoadTypeButton.Height = ScreenSize.ScaleHeight(selectButtonHeight);
                rollingRoadTypeButton.CurrentBackground = selected ? noRollingRoadUpdateImage : updateImage;
                rollingRoadTypeButton.ActiveBackground = selected ? noRollingRoadActiveImage : activeImage;
                rollingRoadTypeButton.PressedBackground = selected ? noRollingRoadPressedImage : pressedImage;
                rollingRoadTypeButton.DisabledBackground = selected ? noRollingRoadDisabledImage : disabledImage;
                buttons.Add(rollingRoadTypeButton);
                currentIndex++;
            }
            //Must be last to override others.
            //3. Set the marked option to be ordered last
            if (selectedIndex != -1)
            {
                // Move keeps the relative order of the other buttons. For example, with 5 buttons
                // and NotFitted at index 1, it ends at index 4 and the buttons after it shift up
                // by one.
                buttons.Move(selectedIndex, buttons.Count - 1);
            }

            return buttons;
        }

        public bool UpdateRollingRoadType(int rollingRoadRBTTypeID)
        {
            // Returns the provider's result unchanged.
            return _rollingRoadDataProvider.UpdateRollingRoad(rollingRoadRBTTypeID);
        }

        public void UpdateWirelessBrakeShortCut(bool hidden)
        {
            // The using block ends the impersonation once the call finishes, even if
            // UpdateWirelessBrakeIcon throws.
            using (new ImpersonationModel(this.Credentials))
            {
                wirelessBrakeShortcutProvider.UpdateWirelessBrakeIcon(hidden);
            }
        }

        private IEnumerable<IRollingRoadType> RetrieveRollingRoads()
        {
            return _rollingRoadDataProvider.RetrieveRollingRoads();
        }
    }
}
