namespace Fenmerex.WP.Applications.Programmer.Libraries.PL.WizardDefinitions.MK
{
    /// <summary>
    /// The menu entries RollingRoadWizardDefinition takes its [TachoMenu] name from (nameof); no part holds it. The
    /// menu page compares that name ("WPRollingRoad") to disable the button for a Spidex rolling road.
    /// </summary>
    internal enum EnumMenuChainItems
    {
        WPRollingRoad,
    }
}
