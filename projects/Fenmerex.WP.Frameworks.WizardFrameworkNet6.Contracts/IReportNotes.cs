/*
 * Declares a page data model with a single read-write notes string.
 */
namespace Fenmerex.WP.Frameworks.WizardFrameworkNet6.Contracts.BL
{
    public interface IReportNotes : IPageDataModel
    {
        string Notes { get; set; }
    }
}
