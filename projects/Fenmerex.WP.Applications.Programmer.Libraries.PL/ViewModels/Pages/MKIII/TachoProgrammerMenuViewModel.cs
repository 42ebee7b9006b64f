/*
 * Builds the paged menu of tachograph programming options and hands the chosen option to the model
 * to open the next wizard. Populate reads the current tachograph type from the model and adapts
 * the menu attributes to the current country. It then keeps the ungrouped entries in Order
 * sequence and wraps each one as a sized, styled button, 18 to a page. Next and Previous move
 * through the menu's pages rather than leaving it. OptionSelected accepts only one press per
 * activation, because OnActivateAsync clears the selection.
 */
using Caliburn.Micro;
using Fenmerex.MkIII.Applications.Programmer.DA.Interfaces.DataProviders;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Applications.Programmer.Libraries.PL.Interfaces;
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models;
using Fenmerex.WP.Common.Attributes;
using Fenmerex.WP.Common.Controls.MKIIIButtonLib;
using Fenmerex.WP.Common.Controls.MKIIIButtonLib.Interface;
using Fenmerex.WP.Common.Controls.MKIIIButtonLib.Models;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media;
using Fenmerex.WP.Common.Helpers.UI_Utils;
using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
using Fenmerex.WP.Common.Utils;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Common.XCut.SyleliaExceptions;
using Fenmerex.WP.Common.XCut.ThreadingTpl;
using Fenmerex.WP.Frameworks.ApplicationFramework.Contracts.PL;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.Messages;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.PL.WizardDefinitions;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.UI.ViewContexts.Enums;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.ViewModels.Pages.Generic;
using Fenmerex.WP.Themes;
using Fenmerex.WP.Resources.Properties;
using WizardLib = Fenmerex.WP.Resources;
using System.Globalization;

namespace Fenmerex.WP.Applications.Programmer.Libraries.PL.ViewModels.Pages.MKIII
{
    public sealed class TachoProgrammerMenuViewModel : PageViewModel, ITachoProgrammerMenuViewModel
    {
        private PaginatedObservableCollection<IWizardMenuButton> _options;
        private WizardMenuButton _selectedMenuOption;
        /// <summary>
        /// Read by CanEnable and GetAdaptedMenu; unlike the two models, the constructor does not
        /// check it for null.
        /// </summary>
        private ISettingsDataProvider _settingsProvider = null;
        private ITachoType _currentTachoType;

        /// <summary>
        /// Refreshed from the model at construction and on every Populate; SetDescription and
        /// GetAdaptedMenu read it.
        /// </summary>
        public ITachoType CurrentTachoType
        {
            get { return _currentTachoType; }
            set
            {
                _currentTachoType = value;
                NotifyOfPropertyChange(() => CurrentTachoType);
            }
        }
        /// <summary>
        /// The getter copies the collection's CurrentPage into _currentPage on every read. Paging
        /// goes through the collection's CurrentPage.
        /// </summary>
        public PaginatedObservableCollection<IWizardMenuButton> Options
        {
            get
            {
                if (_options != null)
                    _currentPage = _options.CurrentPage;
                return _options;
            }
            private set
            {
                _options = value;
                this.NotifyOfPropertyChange(() => Options);
            }
        }
        public Lazy<IWizardDefinition> SelectedOption { get; set; }

        /// <summary>
        /// A non-null value acts as a latch, so OptionSelected ignores later presses until
        /// OnActivateAsync resets this to null.
        /// </summary>
        public WizardMenuButton SelectedMenuOption
        {
            get
            {
                return _selectedMenuOption;
            }
            set
            {
                _selectedMenuOption = value;
                NotifyOfPropertyChange(() => SelectedMenuOption);
            } 
        }

        private readonly ITachoProgrammerMenuModel _menuModel;
        private readonly ITachoModel _model;

        public TachoProgrammerMenuViewModel(ITachoModel itemsModel, ITachoProgrammerMenuModel menuModel, ISettingsDataProvider settingsProvider)
        {
            if (menuModel == null) throw new ArgumentNullException(nameof(menuModel));
            if (itemsModel == null) throw new ArgumentNullException(nameof(itemsModel));
            _model = itemsModel;
            _menuModel = menuModel;
            _settingsProvider = settingsProvider;

            CanPrevious = false; // since is the menu

            this.HomeButtonAction = EnumHomeButtonAction.ExitApp;
            // The type is read here so the page has a description before Populate runs.
            CurrentTachoType = _menuModel.GetTachoTypeFromDB();
            SetDescription();
        }

        /// <summary>
        /// Hides the busy indicator raised by StartTaskToShowNextWizard and clears the selection so
        /// a new press is accepted when the page comes back.
        /// </summary>
        protected override Task OnActivateAsync(CancellationToken cancellationToken)
        {
            SetDescription();
            EA.Publish(new WizardContentBusyIndicatorMessage(false));
            SelectedMenuOption = null;
            return base.OnActivateAsync(cancellationToken);
        }

        /// <summary>
        /// Only written by the Options getter, which copies the collection's current page into it
        /// on each read.
        /// </summary>
        int _currentPage = 0;

        public override void Populate()
        {                      
            CanPrevious = false;
            // A null type leaves Options unassigned. The CanNext line at the end of this method
            // then sets CanNext to false.
            CurrentTachoType = _menuModel.GetTachoTypeFromDB();
            
            if (CurrentTachoType != null)
            {
                // The type's name id is the key CanEnable uses to look up the model's per-type
                // disable list.
                string tachoType = CurrentTachoType.TachoNameId;

                var menuCollection = GetAdaptedMenu(_model.GetMenuOptions());

                // Every button takes its size from the "1000_btn_up" image scaled to the screen,
                // whatever image it finally shows.
                var tmpImgSrc = SharedResources.TryFindResource("1000_btn_up") as ImageSource;
                var szScaledWidth = ScreenSize.ScaleWidth(tmpImgSrc.Width);
                var szScaleHeight = ScreenSize.ScaleHeight(tmpImgSrc.Height);
                // Only entries with an empty GroupName become buttons, sorted by Order, and
                // Content carries that Order as invariant text (Order 3 gives "3"). With PageSize
                // 18, 20 entries give a page of 18 and a page of 2.
                Options = new PaginatedObservableCollection<IWizardMenuButton>(from e in menuCollection
                                                                               where (e.Attribute.GroupName == string.Empty)
                                                                               orderby e.Attribute.Order
                                                                               select new { pair = e, attr = e.Attribute } into e
                                                                               select new WizardMenuButton()
                                                                               {
                                                                                   Content = e.attr.Order.ToString(CultureInfo.InvariantCulture),
                                                                                   Width = szScaledWidth,
                                                                                   Height = szScaleHeight,
                                                                                   AssociatedText = WizardLib.Utils.Translate(e.attr.Name),
                                                                                   IsEnabled = CanEnable(e.attr.Order, tachoType, e.attr.Name),
                                                                                   DynamicImageLoadingEnabled = true,
                                                                                   ImageResDict = "/Images/T5/T5",
                                                                                   StartingBackgroundState = CustomButtonStartingState.Active,
                                                                                   CurrentBackground = GetImageSource(e.attr.ImgDefault),
                                                                                   ActiveBackgroundResKey = e.attr.ImgDefault,
                                                                                   PressedBackgroundResKey = e.attr.ImgPressed,
                                                                                   DisabledBackground = GetImageSource(e.attr.ImgDisabled),
                                                                                   WizardType = e.pair.TargetType,
                                                                                   Style = SharedResources.TryFindResource("CountryButtonStyle") as Style
                                                                               })
                                                                               {PageSize = 18};
            }
            
            // For example, with two pages at page 0 this gives true; with one page, or with no
            // Options because the type was null, it gives false.
            CanNext = Options != null && Options.CurrentPage < Options.TotalPages - 1;
        }
        /// <summary>
        /// Keys starting with "svg_" are loaded as SVG from the same image path the buttons use;
        /// the US 5000 test keys set in GetAdaptedMenu take this branch.
        /// </summary>
        private ImageSource GetImageSource(string resKey)
        {
            return resKey.StartsWith("svg_") ? SharedResources.TryFindSvgImgSrcResource(resKey, "/Images/T5/T5") : SharedResources.TryFindResource(resKey) as ImageSource;
        }
        /// <summary>
        /// Next pages forward within the menu. Trace with two pages at page 0: 1 &lt;= 2, so the
        /// page becomes 1 and CanPrevious turns true; CanNext becomes 2 &lt; 2, false; the method
        /// returns 1 &lt; 2, true. ParentRefresh runs after the flags change so the parent sees
        /// them.
        /// </summary>
        public override bool CanWizardMoveForward()
        {
            if (Options.CurrentPage + 1 <= Options.TotalPages)
            {
                Options.CurrentPage++;
                NotifyOfPropertyChange(() => Options);
                CanPrevious = true;
            }
            CanNext = Options.CurrentPage + 1 < Options.TotalPages;

            ParentRefresh();
            return Options.CurrentPage < Options.TotalPages;
        }
        /// <summary>
        /// At page 0 the stored tachograph type is reset first. From page 1 the menu steps to page
        /// 0, so CanNext becomes true and CanPrevious becomes false. The method returns true in
        /// every case.
        /// </summary>
        public override bool CanWizardMoveBackwards()
        {
            if (Options.CurrentPage == 0)
                _menuModel.ResetTachoTypeInDB(); // Delete the records from TachoType any settings saved if we go 
                                                 // back to the programmer menu
            if (Options.CurrentPage - 1 >= 0)
            {
                Options.CurrentPage--;
                NotifyOfPropertyChange(() => Options);
                CanNext = true;
            }
            CanPrevious = Options.CurrentPage > 0;
            return true;
        }
        /// <summary>
        /// An argument that is not a WizardMenuButton throws. Otherwise the button's translated
        /// text goes to the model and the next wizard starts.
        /// </summary>
        public void OptionSelected(IWizardMenuButton optionSelected)
        {	
			if (SelectedMenuOption == null)
			{
				Trace.WriteLine("[TachoProgrammerMenuViewModel][OptionSelected] - PRESSED");
				SelectedMenuOption = optionSelected as WizardMenuButton;

				if (SelectedMenuOption == null)
					throw new SyleliaException("Selected Option was NULL", EnumErrorCode.SreUnknownError);

				CanNext = true;
                _model.SelectedMenuAction = optionSelected.AssociatedText;
                StartTaskToShowNextWizard(SelectedMenuOption.AssociatedText, SelectedMenuOption.WizardType);
			}
		}

        private void StartTaskToShowNextWizard(string associatedText, Type wizardType)
        {
            // The indicator stays up until the next OnActivateAsync publishes it as false.
            EA.Publish(new WizardContentBusyIndicatorMessage(true, WPResources.PleaseWait));
            Trace.WriteLine($@"Programmer menu running on thread id = {Thread.CurrentThread.ManagedThreadId}");
            // NextWizard runs through ThreadTaskFactory rather than on the calling thread; the
            // second delegate only writes a trace line, and its text names it as the handler for
            // an exception.
            ThreadTaskFactory.Instance.StartNew(
                () =>  _model.NextWizard(associatedText, wizardType),
                () => Trace.WriteLine(
                    $@"TachoProgrammerMenuViewModel::StartTaskToShowNextWizard() : An exception during the task to show next wizard has occurred. "));
        }

        /// <summary>
        /// The rolling road button is checked first against the current rolling road type. Then
        /// ButtonsToDisable maps a tacho name id to Order values: with an entry for type "A" of [2,
        /// 5], the buttons with Order 2 and 5 are disabled for "A". A type with no entry leaves
        /// every button enabled.
        /// </summary>
        private bool CanEnable(int order, string tachoType, string strName)
        {
            //Disable the rolling road button when the rolling road is a Spidex
            if (strName == "WPRollingRoad")
            {
                IRollingRoadDetails rollingRoadDetails = _settingsProvider.CurrentRollingRoadDetails;
                if (rollingRoadDetails.RollingRoadTypeId == EnumRollingRoadType.Spidex) 
                {
                    return false;
                }
            }               
            
            //Check if button should be disable
            Dictionary<string, List<int>> disableSettings = _model.ButtonsToDisable;
            if (disableSettings.ContainsKey(tachoType))
            {
                List<int> disableOrder = disableSettings[tachoType];
                if (disableOrder.Contains(order))
                {
                    return false;
                }
            }
            return true;
        }

        private void SetDescription()
        {
            if (CurrentTachoType != null)
            {
                // The WP model gets its own format string, all other models share one, and both
                // are filled with TachoNameId. A null type leaves Description unchanged.
                Description = string.Format((CurrentTachoType.TachoId != EnumSupportedTachographModel.WP) ? WPResources.TachographProgramming : WPResources.WPProgramming, CurrentTachoType.TachoNameId);
            }
        }

        /// <summary>
        /// Copies the pairs into a list and, in the US only for analogue tachographs, renames each
        /// "Str1000MTest" entry and gives it the 5000 svg image keys. The attribute objects held by
        /// the pairs are changed rather than replaced.
        /// </summary>
        private IEnumerable<ITypeAttributePair<TachoMenuAttribute>> GetAdaptedMenu(IEnumerable<ITypeAttributePair<TachoMenuAttribute>> initialCollection)
        {
            var fullAtt = initialCollection.ToList();
            switch (_settingsProvider.CurrentCountry.CountryId)
            {
                    case EnumSupportedCountry.UnitedStates:
                    if (CurrentTachoType.IsAnalogue) { 
                        // In the US the 1000 Motion Test is replaced by the 5000 Motion Test for analogue tachographs
                        fullAtt.Where(x => x.Attribute.Name == "Str1000MTest").Apply(x => {
                            x.Attribute.Name = "Str5000MTest";
                            x.Attribute.ImgDefault = "svg_5000_btn_up";
                            x.Attribute.ImgPressed = "svg_5000_btn_down";
                            x.Attribute.ImgDisabled = "svg_5000_btn_disabled";
                        });
                    }
                    return fullAtt;                    
                // Every country other than the US gets the list unchanged.
                default:
                    return fullAtt;
            }            
        }

    }
}
