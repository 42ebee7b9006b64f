namespace Fenmerex.WP.Frameworks.WizardFrameworkNet6.Contracts.BL
{
    /// <summary>
    /// A page data model for interface simpleoptions with a preselected value.
    /// </summary>
    public interface IPreselectedSimpleOptions : ISimpleOptions
    {
        /// <summary>
        /// Preselected option
        /// </summary>
        string PreselectedOption();
    }
}
