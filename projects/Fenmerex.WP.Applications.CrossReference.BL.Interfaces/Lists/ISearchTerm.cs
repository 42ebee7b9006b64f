namespace Fenmerex.WP.Frameworks.WizardFramework.Contracts.PL
{
    /// <summary>
    /// A page model holding the text to search for (set by PageSearchForPartsViewModel, part 129).
    /// </summary>
    public interface ISearchTerm
    {
        string SearchTerm { get; set; }
    }
}
