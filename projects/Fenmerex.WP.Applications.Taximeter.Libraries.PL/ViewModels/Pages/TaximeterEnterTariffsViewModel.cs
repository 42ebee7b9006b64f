/*
 * Collects a distance and an error percentage for each of up to six taximeter tariffs and writes
 * each parsed value into the shared ITaximeterModel. The constructor reads NumberOfTariffs from
 * the model, shows that many rows, checks completeness and builds two reusable ParameterEx keypad
 * descriptions. A SetDistanceN or SetErrorN action records its row in rowIndex and publishes the
 * matching ParameterEx in an InvokeKeyboardSubWizardMessage. The keypad's Enter callback later
 * reads rowIndex to decide which row text and model field receive the entry, then revalidates.
 * StartMeasurements enables Next and publishes AutoAdvanceWizardMessage.
 */
using Caliburn.Micro;
using Fenmerex.WP.Applications.Taximeter.Libraries.PL.Interfaces.ViewModel;
using Fenmerex.WP.Applications.Taximeter.Libraries.PL.Messages;
using Fenmerex.WP.Applications.Taximeter.BL.Interfaces.Models;
using Fenmerex.WP.Common.Controls.KeyboardControl.BL.Models;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.UI.ViewContexts.Enums;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.Messages;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.ViewModels.Pages.Generic;
using Fenmerex.WP.Resources.Properties;
using System.Windows;
using Fenmerex.WP.Common.Controls.ControlsXCut.KeyBoardControl.Enums;
using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;

namespace Fenmerex.WP.Applications.Taximeter.Libraries.PL.ViewModels.Pages;

/// <summary>
/// The text fields hold what the view shows, while the parsed numbers live only in the model. The
/// Enter callbacks keep the two in step.
/// </summary>
public sealed class TaximeterEnterTariffsViewModel : PageViewModel, ITaximeterEnterTariffsViewModel
{
    /// <summary>
    /// NumberOfTariffs is read from this model once, and Distance1 to Distance6 and Error1 to
    /// Error6 are written to it as entries arrive.
    /// </summary>
    private ITaximeterModel _model;
    /// <summary>
    /// Displayed distance and error text for each row. An empty string means the row has not been
    /// entered yet, which is what ValidateRowN tests for.
    /// </summary>
    private string distance1Text = string.Empty;
    private string distance2Text = string.Empty;
    private string distance3Text = string.Empty;
    private string distance4Text = string.Empty;
    private string distance5Text = string.Empty;
    private string distance6Text = string.Empty;
    private string error1Text = string.Empty;
    private string error2Text = string.Empty;
    private string error3Text = string.Empty;
    private string error4Text = string.Empty;
    private string error5Text = string.Empty;
    private string error6Text = string.Empty;
    /// <summary>
    /// Copied from the model in the constructor. PopulateGrid runs only there, so setting this
    /// later does not change which rows show.
    /// </summary>
    private byte numberOfTariffs;
    /// <summary>
    /// Per-row visibility. It also decides whether ValidateRowN checks that row: a row that is not
    /// Visible always passes.
    /// </summary>
    private Visibility tariff1Visibility;
    private Visibility tariff2Visibility;
    private Visibility tariff3Visibility;
    private Visibility tariff4Visibility;
    private Visibility tariff5Visibility;
    private Visibility tariff6Visibility;
    /// <summary>
    /// ValidateAllFieldsComplete toggles these two as a pair, so exactly one of them is visible
    /// after it runs.
    /// </summary>
    private Visibility instructionsVisibility;
    private Visibility errorTextVisibility;
    /// <summary>
    /// Row (1 to 6) of the keypad opened most recently. LaunchDistanceKeypad or LaunchErrorKeypad
    /// sets it, and the Enter callback reads it, so a second launch before Enter overwrites the row
    /// the first entry will land in.
    /// </summary>
    byte rowIndex = 0;

    /// <summary>
    /// Built once by ConfigureKeyboards and reused for every row; only ParamContent is reset on
    /// each launch.
    /// </summary>
    ParameterEx distanceParam;
    ParameterEx errorParam;
    private string pleaseDriveAtText;

    /// <summary>
    /// Only Finish is enabled at first, and Next stays disabled until StartMeasurements runs.
    /// </summary>
    public TaximeterEnterTariffsViewModel(ITaximeterModel model)
    {
        _model = model;
        HomeButtonAction = EnumHomeButtonAction.Home;
        Description = WPResources.Taximeter;
        CanPrevious = false;
        CanNext = false;
        CanFinish = true;
        CanHelp = false;

        // This must come before PopulateGrid, which switches on the row count.
        NumberOfTariffs = _model.NumberOfTariffs;

        PopulateGrid();
        // This runs after PopulateGrid so that the visibility fields it checks are already set.
        // With every text still empty, any visible row fails and the error text shows.
        ValidateAllFieldsComplete();
        ConfigureKeyboards();
    }

    /// <summary>
    /// Each text and visibility property raises a change notification on every set, even when the
    /// value is unchanged.
    /// </summary>
    public string Distance1Text
    {
        get
        {
            return distance1Text;
        }
        set
        {
            distance1Text = value;
            NotifyOfPropertyChange(() => Distance1Text);
        }
    }

    public string Distance2Text
    {
        get
        {
            return distance2Text;
        }
        set
        {
            distance2Text = value;
            NotifyOfPropertyChange(() => Distance2Text);
        }
    }

    public string Distance3Text
    {
        get
        {
            return distance3Text;
        }
        set
        {
            distance3Text = value;
            NotifyOfPropertyChange(() => Distance3Text);
        }
    }

    public string Distance4Text
    {
        get
        {
            return distance4Text;
        }
        set
        {
            distance4Text = value;
            NotifyOfPropertyChange(() => Distance4Text);
        }
    }

    public string Distance5Text
    {
        get
        {
            return distance5Text;
        }
        set
        {
            distance5Text = value;
            NotifyOfPropertyChange(() => Distance5Text);
        }
    }

    public string Distance6Text
    {
        get
        {
            return distance6Text;
        }
        set
        {
            distance6Text = value;
            NotifyOfPropertyChange(() => Distance6Text);
        }
    }

    public string Error1Text
    {
        get
        {
            return error1Text;
        }
        set
        {
            error1Text = value;
            NotifyOfPropertyChange(() => Error1Text);
        }
    }

    public string Error2Text
    {
        get
        {
            return error2Text;
        }
        set
        {
            error2Text = value;
            NotifyOfPropertyChange(() => Error2Text);
        }
    }

    public string Error3Text
    {
        get
        {
            return error3Text;
        }
        set
        {
            error3Text = value;
            NotifyOfPropertyChange(() => Error3Text);
        }
    }

    public string Error4Text
    {
        get
        {
            return error4Text;
        }
        set
        {
            error4Text = value;
            NotifyOfPropertyChange(() => Error4Text);
        }
    }

    public string Error5Text
    {
        get
        {
            return error5Text;
        }
        set
        {
            error5Text = value;
            NotifyOfPropertyChange(() => Error5Text);
        }
    }

    public string Error6Text
    {
        get
        {
            return error6Text;
        }
        set
        {
            error6Text = value;
            NotifyOfPropertyChange(() => Error6Text);
        }
    }

    public Visibility Tariff1Visibility
    {
        get
        {
            return tariff1Visibility;
        }
        set
        {
            tariff1Visibility = value;
            NotifyOfPropertyChange(() => Tariff1Visibility);
        }
    }

    public Visibility Tariff2Visibility
    {
        get
        {
            return tariff2Visibility;
        }
        set
        {
            tariff2Visibility = value;
            NotifyOfPropertyChange(() => Tariff2Visibility);
        }
    }

    public Visibility Tariff3Visibility
    {
        get
        {
            return tariff3Visibility;
        }
        set
        {
            tariff3Visibility = value;
            NotifyOfPropertyChange(() => Tariff3Visibility);
        }
    }

    public Visibility Tariff4Visibility
    {
        get
        {
            return tariff4Visibility;
        }
        set
        {
            tariff4Visibility = value;
            NotifyOfPropertyChange(() => Tariff4Visibility);
        }
    }

    public Visibility Tariff5Visibility
    {
        get
        {
            return tariff5Visibility;
        }
        set
        {
            tariff5Visibility = value;
            NotifyOfPropertyChange(() => Tariff5Visibility);
        }
    }

    public Visibility Tariff6Visibility
    {
        get
        {
            return tariff6Visibility;
        }
        set
        {
            tariff6Visibility = value;
            NotifyOfPropertyChange(() => Tariff6Visibility);
        }
    }

    public Visibility InstructionsVisibility
    {
        get
        {
            return instructionsVisibility;
        }
        set
        {
            instructionsVisibility = value;
            NotifyOfPropertyChange(() => InstructionsVisibility);
        }
    }

    public Visibility ErrorTextVisibility
    {
        get
        {
            return errorTextVisibility;
        }
        set
        {
            errorTextVisibility = value;
            NotifyOfPropertyChange(() => ErrorTextVisibility);
        }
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

    public string PleaseDriveAtText
    {
        get
        {
            return pleaseDriveAtText;
        }
        set
        {
            pleaseDriveAtText = value;
            NotifyOfPropertyChange(() => PleaseDriveAtText);
        }
    }

    /// <summary>
    /// SetDistance1 to SetDistance6 and SetError1 to SetError6 differ only in the row number they
    /// pass.
    /// </summary>
    public void SetDistance1()
    {
        LaunchDistanceKeypad(1);
    }

    public void SetDistance2()
    {
        LaunchDistanceKeypad(2);
    }

    public void SetDistance3()
    {
        LaunchDistanceKeypad(3);
    }

    public void SetDistance4()
    {
        LaunchDistanceKeypad(4);
    }

    public void SetDistance5()
    {
        LaunchDistanceKeypad(5);
    }

    public void SetDistance6()
    {
        LaunchDistanceKeypad(6);
    }

    public void SetError1()
    {
        LaunchErrorKeypad(1);
    }

    public void SetError2()
    {
        LaunchErrorKeypad(2);
    }

    public void SetError3()
    {
        LaunchErrorKeypad(3);
    }

    public void SetError4()
    {
        LaunchErrorKeypad(4);
    }

    public void SetError5()
    {
        LaunchErrorKeypad(5);
    }

    public void SetError6()
    {
        LaunchErrorKeypad(6);
    }

    public void StartMeasurements()
    {
        // Next is enabled before AutoAdvanceWizardMessage is published. The row validation state
        // is not consulted here.
        CanNext = true;
        EA.Publish(new AutoAdvanceWizardMessage());
    }

    private void PopulateGrid()
    {
        InstructionsVisibility = Visibility.Hidden;
        ErrorTextVisibility = Visibility.Hidden;
        // The value 40 fills the first placeholder of the PleaseDriveHoldSpeed resource string.
        PleaseDriveAtText = string.Format(WPResources.PleaseDriveHoldSpeed, 40);
        // A count of N shows rows 1 to N and hides the rest through SetTariffVisibility's
        // defaults. For example, 3 gives Visible, Visible, Visible, Hidden, Hidden, Hidden. A
        // count outside 1 to 6 matches no case and leaves all six visibility fields at their
        // default value.
        switch (numberOfTariffs)
        {
            case 1:
                SetTariffVisibility(Visibility.Visible);
                break;
            case 2:
                SetTariffVisibility(Visibility.Visible, Visibility.Visible);
                break;
            case 3:
                SetTariffVisibility(Visibility.Visible, Visibility.Visible, Visibility.Visible);
                break;
            case 4:
                SetTariffVisibility(Visibility.Visible, Visibility.Visible, Visibility.Visible, Visibility.Visible);
                break;
            case 5:
                SetTariffVisibility(Visibility.Visible, Visibility.Visible, Visibility.Visible, Visibility.Visible,
                    Visibility.Visible);
                break;
            case 6:
                SetTariffVisibility(Visibility.Visible, Visibility.Visible, Visibility.Visible, Visibility.Visible,
                    Visibility.Visible, Visibility.Visible);
                break;
        }
    }

    /// <summary>
    /// Only the first argument is required, and every omitted row defaults to Hidden.
    /// </summary>
    private void SetTariffVisibility(Visibility vis1, Visibility vis2 = Visibility.Hidden, Visibility vis3 = Visibility.Hidden, Visibility vis4 = Visibility.Hidden, Visibility vis5 = Visibility.Hidden, Visibility vis6 = Visibility.Hidden)
    {
        Tariff1Visibility = vis1;
        Tariff2Visibility = vis2;
        Tariff3Visibility = vis3;
        Tariff4Visibility = vis4;
        Tariff5Visibility = vis5;
        Tariff6Visibility = vis6;
    }

    private void ValidateAllFieldsComplete()
    {
        // The && chain short-circuits, so evaluation stops at the first incomplete visible row.
        if (ValidateRow1() && ValidateRow2() && ValidateRow3() && ValidateRow4() && ValidateRow5() && ValidateRow6())
        {
            ErrorTextVisibility = Visibility.Hidden;
            InstructionsVisibility = Visibility.Visible;
        }
        else
        {
            ErrorTextVisibility = Visibility.Visible;
            InstructionsVisibility = Visibility.Hidden;
        }
    }

    /// <summary>
    /// A row passes when its visibility is not Visible, or when both its distance text and its
    /// error text are non-empty. ValidateRow2 to ValidateRow6 repeat this check for their own
    /// fields.
    /// </summary>
    private bool ValidateRow1()
    {
        bool result = true;
        if (tariff1Visibility == Visibility.Visible)
        {
            if (distance1Text.Equals(string.Empty) || error1Text.Equals(string.Empty))
            {
                result = false;
            }
        }

        return result;
    }

    private bool ValidateRow2()
    {
        bool result = true;
        if (tariff2Visibility == Visibility.Visible)
        {
            if (distance2Text.Equals(string.Empty) || error2Text.Equals(string.Empty))
            {
                result = false;
            }
        }

        return result;
    }

    private bool ValidateRow3()
    {
        bool result = true;
        if (tariff3Visibility == Visibility.Visible)
        {
            if (distance3Text.Equals(string.Empty) || error3Text.Equals(string.Empty))
            {
                result = false;
            }
        }

        return result;
    }

    private bool ValidateRow4()
    {
        bool result = true;
        if (tariff4Visibility == Visibility.Visible)
        {
            if (distance4Text.Equals(string.Empty) || error4Text.Equals(string.Empty))
            {
                result = false;
            }
        }

        return result;
    }

    private bool ValidateRow5()
    {
        bool result = true;
        if (tariff5Visibility == Visibility.Visible)
        {
            if (distance5Text.Equals(string.Empty) || error5Text.Equals(string.Empty))
            {
                result = false;
            }
        }

        return result;
    }

    private bool ValidateRow6()
    {
        bool result = true;
        if (tariff6Visibility == Visibility.Visible)
        {
            if (distance6Text.Equals(string.Empty) || error6Text.Equals(string.Empty))
            {
                result = false;
            }
        }

        return result;
    }

    /// <summary>
    /// The distance keypad is numeric, accepts 0 to 5000 and takes 1 to 7 characters. The error
    /// keypad is numeric, accepts 0 to 7, takes 1 to 4 characters and uses a different
    /// KeyboardInputType. Each keypad routes Enter to its own callback.
    /// </summary>
    private void ConfigureKeyboards()
    {
        distanceParam = new ParameterEx
        {
            PageTitle = WPResources.WPPleaseEnterDistance,
            ParamIdentifier = WPResources.WPDistance,
            ParamContent = string.Empty,
            DataType = KeyboardDataType.NumericType,
            MinParamValue = 0,
            MaxParamValue = 5000,
            MinParamLength = 1,
            MaxParamLength = 7,
            EnterPressed = DistKvmEnterPressed,
            KeyboardType = KeyboardInputType.StandardNumpad
        };
        errorParam = new ParameterEx
        {
            PageTitle = WPResources.WPPleaseEnterErrorPercentage,
            ParamIdentifier = WPResources.WPErrorPercentage,
            ParamContent = string.Empty,
            DataType = KeyboardDataType.NumericType,
            MinParamValue = 0,
            MaxParamValue = 7,
            MinParamLength = 1,
            MaxParamLength = 4,
            EnterPressed = ErrKvmEnterPressed,
            KeyboardType = KeyboardInputType.DateTimeNumpad
        };
    }

    /// <summary>
    /// The row is recorded before publishing because the Enter callback that follows receives no
    /// row argument and relies on rowIndex.
    /// </summary>
    private void LaunchDistanceKeypad(byte gridRow)
    {
        rowIndex = gridRow;
        // Clears the reused parameter so that an earlier row's content is not carried into this
        // launch.
        distanceParam.ParamContent = string.Empty;
        EA.Publish(new InvokeKeyboardSubWizardMessage(distanceParam));
    }

    /// <summary>
    /// Works like LaunchDistanceKeypad but publishes errorParam, whose Enter goes to
    /// ErrKvmEnterPressed.
    /// </summary>
    private void LaunchErrorKeypad(byte gridRow)
    {
        rowIndex = gridRow;
        errorParam.ParamContent = string.Empty;
        EA.Publish(new InvokeKeyboardSubWizardMessage(errorParam));
    }

    /// <summary>
    /// Stores the text, parses it into the model and, for rows 2 to 6, requires it to be greater
    /// than the previous row's model distance. For example, with Distance1 = 500, entering 300 on
    /// row 2 gives 300 &lt;= 500, so Distance2Text is cleared and Distance2 is reset to 0. Because
    /// the comparison uses model values, a previous row that was reset holds 0, and any positive
    /// entry after it passes.
    /// </summary>
    private void DistKvmEnterPressed(string outputContent)
    {
        switch (rowIndex)
        {
            case 1:
                Distance1Text = outputContent;
                // Row 1 has no predecessor, so any value entered there is kept.
                _model.Distance1 = double.Parse(distance1Text);
                break;
            case 2:
                Distance2Text = outputContent;
                _model.Distance2 = double.Parse(distance2Text);
                if (_model.Distance2 <= _model.Distance1)
                {
                    // Clearing the text makes ValidateRow2 fail, so the error text shows until a
                    // larger value is entered.
                    Distance2Text = string.Empty;
                    _model.Distance2 = 0;
                }
                break;
            case 3:
                Distance3Text = outputContent;
                _model.Distance3 = double.Parse(distance3Text);
                if (_model.Distance3 <= _model.Distance2)
                {
                    Distance3Text = string.Empty;
                    _model.Distance3 = 0;
                }
                break;
            case 4:
                Distance4Text = outputContent;
                _model.Distance4 = double.Parse(distance4Text);
                if (_model.Distance4 <= _model.Distance3)
                {
                    Distance4Text = string.Empty;
                    _model.Distance4 = 0;
                }
                break;
            case 5:
                Distance5Text = outputContent;
                _model.Distance5 = double.Parse(distance5Text);
                if (_model.Distance5 <= _model.Distance4)
                {
                    Distance5Text = string.Empty;
                    _model.Distance5 = 0;
                }
                break;
            case 6:
                Distance6Text = outputContent;
                _model.Distance6 = double.Parse(distance6Text);
                if (_model.Distance6 <= _model.Distance5)
                {
                    Distance6Text = string.Empty;
                    _model.Distance6 = 0;
                }
                break;
        }

        // Revalidates after every entry so the error text and instructions reflect the latest
        // rows. A rowIndex outside 1 to 6 changes no field but still revalidates.
        ValidateAllFieldsComplete();
    }

    /// <summary>
    /// Unlike distances, error values are stored without any ordering check between rows; then the
    /// grid is revalidated.
    /// </summary>
    private void ErrKvmEnterPressed(string outputContent)
    {
        switch (rowIndex)
        {
            case 1:
                Error1Text = outputContent;
                _model.Error1 = double.Parse(error1Text);
                break;
            case 2:
                Error2Text = outputContent;
                _model.Error2 = double.Parse(error2Text);
                break;
            case 3:
                Error3Text = outputContent;
                _model.Error3 = double.Parse(error3Text);
                break;
            case 4:
                Error4Text = outputContent;
                _model.Error4 = double.Parse(error4Text);
                break;
            case 5:
                Error5Text = outputContent;
                _model.Error5 = double.Parse(error5Text);
                break;
            case 6:
                Error6Text = outputContent;
                _model.Error6 = double.Parse(error6Text);
                break;
        }

        ValidateAllFieldsComplete();
    }

}
