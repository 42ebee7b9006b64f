/*
 * Lets the user choose how many tariffs to configure, between 2 and 6 and starting at 2, and
 * commits the choice to the shared ITaximeterModel. Increase and Decrease step the count within
 * those bounds. ConfigureTariffsSelected writes the count to the model, enables Next and publishes
 * AutoAdvanceWizardMessage. TaximeterEnterTariffsViewModel reads the stored count in its
 * constructor to decide which rows to show.
 */
using Caliburn.Micro;
using Fenmerex.WP.Applications.Taximeter.Libraries.PL.Interfaces.ViewModel;
using Fenmerex.WP.Applications.Taximeter.BL.Interfaces.Models;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.ViewModels.Pages.Generic;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.UI.ViewContexts.Enums;
using Fenmerex.WP.Resources.Properties;
using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.Messages;

namespace Fenmerex.WP.Applications.Taximeter.Libraries.PL.ViewModels.Pages;

public sealed class TaximeterSelectTariffsViewModel : PageViewModel, ITaximeterSelectTariffsViewModel
{
    ITaximeterModel _model;
    private byte numberOfTariffs = 0;

    public TaximeterSelectTariffsViewModel(ITaximeterModel model)
    {
        _model = model;
        HomeButtonAction = EnumHomeButtonAction.Home;
        Description = WPResources.Taximeter;
        CanPrevious = false;
        CanNext = false;
        CanFinish = true;
        CanHelp = false;

        NumberOfTariffs = 2;
    }

    public byte NumberOfTariffs
    {
        get
        {
            return numberOfTariffs;
        }
        set
        {
            numberOfTariffs = value;

            NotifyOfPropertyChange(() => NumberOfTariffs);
        }
    }

    public void IncreaseNumberOfTariffs()
    {
        // Stops at 6, the highest row count the enter-tariffs page can show, so at 6 the call does
        // nothing.
        if (numberOfTariffs < 6)
        {
            NumberOfTariffs += 1;
        }
    }

    public void DecreaseNumberOfTariffs()
    {
        // Stops at 2, so at 2 the call does nothing and a single tariff cannot be chosen here.
        if (numberOfTariffs > 2)
        {
            NumberOfTariffs -= 1;
        }
    }

    public void ConfigureTariffsSelected()
    {
        _model.NumberOfTariffs = numberOfTariffs;
        CanNext = true;
        EA.Publish(new AutoAdvanceWizardMessage());
    }
}
