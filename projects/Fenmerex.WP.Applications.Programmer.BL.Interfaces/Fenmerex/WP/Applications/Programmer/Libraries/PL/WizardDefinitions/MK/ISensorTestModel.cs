namespace Fenmerex.WP.Applications.Programmer.Libraries.PL.WizardDefinitions.MK
{
    /// <summary>
    /// Only the page title is shared by all sensor test models.
    /// </summary>
    public interface ISensorTestModel
    { 
        /// <summary>
        /// The end P3 title
        /// </summary>
        string Title { get; }
    }
}
