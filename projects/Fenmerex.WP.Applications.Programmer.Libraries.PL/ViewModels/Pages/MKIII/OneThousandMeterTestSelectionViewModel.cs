/*
 * Builds a menu page of option buttons and hands the chosen one to the model so it can run the
 * matching wizard. Populate filters the model's menu options, turns each into a styled button and
 * wraps them in a collection paged 18 at a time, then clears the wizard's busy indicator. The
 * current country is read once in the constructor and used by that filter.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models;
using Fenmerex.WP.Applications.Programmer.Libraries.PL.Messages;
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models.Enum;
using Fenmerex.WP.Common.Attributes;
using Fenmerex.WP.Common.Controls.MKIIIButtonLib;
using Fenmerex.WP.Common.Controls.MKIIIButtonLib.Interface;
using Fenmerex.WP.Common.Controls.MKIIIButtonLib.Models;
using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.ViewModels.Pages.Generic;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.Messages;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Resources;
using Fenmerex.WP.Themes;

namespace Fenmerex.WP.Applications.Programmer.Libraries.PL.ViewModels.Pages.MKIII
{
  public sealed class OneThousandMeterTestSelectionViewModel : PageViewModel
  {

    #region Contructor

    public OneThousandMeterTestSelectionViewModel(IOneThousandMeterTestSelectionModel model)
    {
      this.model = model;
      CanNext = false;
      // Read once here, so a country change after construction is not seen by Populate.
      currentCountry = model.GetCurrentCountry();
    }

    #endregion

    #region Public properties

    public PaginatedObservableCollection<IWizardMenuButton> Options
    {
      get
      {
        // Every read rewinds to the first page, so a view that binds again always starts from page
        // 0.
        options.CurrentPage = 0;
        return options;
      }
      private set
      {
        options = value;
        NotifyOfPropertyChange(() => Options);
      }
    }

    #endregion

    #region Overridden methods

    /// <inheritdoc />
    public override void Populate()
    {
      var eMenuOptions = ((IMenuItemsModel)model).GetMenuOptions();

      // Keeps the options of the model's group. The option named Str1000MTest is also kept when
      // the country is SpainPortugal; for any other country it appears only if its group already
      // matches.
      Options = new PaginatedObservableCollection<IWizardMenuButton>(eMenuOptions.Where(pair => pair.Attribute.GroupName == model.GroupName || 
        (pair.Attribute.Name == "Str1000MTest" && currentCountry == EnumSupportedCountry.SpainPortugal)).Select(pair =>
      {
        // Content carries the attribute's order as invariant-culture text. The translated name
        // goes in AssociatedText, and that is what OptionSelected passes to the model.
        return new WizardMenuButton()
        {
          Content = pair.Attribute.Order.ToString(CultureInfo.InvariantCulture),
          Width = 120,
          Height = 112,
          ActiveBackground = SharedResources.TryFindSvgImgSrcResource(pair.Attribute.ImgDefault, null),
          CurrentBackground = SharedResources.TryFindSvgImgSrcResource(pair.Attribute.ImgDefault, null),
          PressedBackground = SharedResources.TryFindSvgImgSrcResource(pair.Attribute.ImgPressed, null),
          DisabledBackground = SharedResources.TryFindSvgImgSrcResource(pair.Attribute.ImgDisabled, null),
          AssociatedText = pair.Attribute.Name.Translate(),
          WizardType = pair.TargetType,
          Style = (Style)SharedResources.TryFindResource("CountryButtonStyle", null)
        };
      })) {PageSize = 18};
      EA.Publish(new WizardContentBusyIndicatorMessage(false));
    }

    #endregion

    #region Public methods

    public void OptionSelected(IWizardMenuButton optionSelected)
    {
      // Selecting any option enables Next before the model is told which wizard to run.
      CanNext = true;
      ((IMenuItemsModel)model).NextWizard(optionSelected.AssociatedText, optionSelected.WizardType);
    }

    #endregion

    #region Private fields

    private readonly IOneThousandMeterTestSelectionModel model;
    private PaginatedObservableCollection<IWizardMenuButton> options;
    private readonly EnumSupportedCountry currentCountry;

    #endregion
  }
}
