namespace Fenmerex.WP.Frameworks.WizardFramework.Contracts.UI.ViewContexts.Enums
{
    // Written for the .NET Framework line from the Net6 declaration (part 128); members the
    // .NET Framework code uses are added after the original ones. The original seven are the seven
    // cases of WizardDefinitionBase.HomeCore (part 012); a name that a page sets for one of them is its alias.
    /// <summary>
    /// What the home button does when pressed.
    /// </summary>
    public enum EnumHomeButtonAction
    {
        RestartCurrentWizard,
        NavigateToFirstPageOfCurrentWizard,
        NavigateToFirstPageOfPreviousWizard,
        NavigateToLastPageOfPreviousWizard,
        NavigateToCloseWizard,
        NavigateToCloseWizardFromAnyPage,
        NavigateToPreviousPage,
        Active = 7,
        AlwaysHidden = 8,
        AttemptCancelWizard = 9,
        BACK = Previous,
        Back = Previous,
        BackButton = Previous,
        BackToSubtask = 13,
        // The shell's Cancel (the pages' default; the taximeter's measurements page's Back_Cancel) does what its
        // Finish does: back along the chain to the root's last page (a root starts afresh, or closes from page 0).
        Back_Cancel = DeferRoot,
        Cancel = DeferRoot,
        CancelAndClose = 16,
        CancelDsrc = 17,
        CancelForCalibration = 18,
        CancelWizardNavigation = 19,
        Close = CloseApplication,
        CloseApplication = NavigateToCloseWizardFromAnyPage,
        CloseApplicationAtFirst = NavigateToCloseWizard,
        CloseWizard = 23,
        DeferRoot = NavigateToLastPageOfPreviousWizard,
        // Home goes back along the diagnostics chain to its menu: what DeferRoot does.
        DiagnosticsChain = DeferRoot,
        Enabled = 26,
        ExitApp = CloseApplication,
        First = RestartCurrentWizard,
        FirstInCurrent = NavigateToFirstPageOfCurrentWizard,
        GoBack = Previous,
        Hidden = 31,
        HiddenButton = 32,
        Hide = 33,
        Home = First,
        HomeAndRemove = 35,
        HomeButtonCancelWizardAction = 36,
        HomeButtonClearWizardAction = 37,
        HomeButtonObeyPerUpgradeProcessOrder = 38,
        InvokeUnspecifiedNextPage = 39,
        InvokeUnspecifiedPreviousPage = Previous,
        NeverShow = 41,
        NoAction = 42,
        None = 43,
        Normal = 44,
        Previous = NavigateToPreviousPage,
        PreviousInCurrent = NavigateToFirstPageOfPreviousWizard,
        ProceedOnlyCancel = 47,
        Reset = FirstInCurrent,
        Restart = First,
        ShowButton = 50,
        SimulatedHome = 51,
        StartAgain = First,
        Suppress = 53,
        Validate = CloseApplication,
        ViewSetupMenu = DeferRoot,
        WizardHome = First,
        WizardHomeButton = First
    }
}
