#if NET
namespace Fenmerex.WP.Frameworks.WizardFrameworkNet6.Contracts.BL
#else
namespace Fenmerex.WP.Frameworks.WizardFramework.Contracts.BL
#endif
{
    /// <summary>
    /// Model of a report wizard: supplies the report (definition, data source, data) and the notes
    /// printed with it.
    /// </summary>
    public interface IHandlesReports : IPrintPreview, IReportNotes
    {
    }
}
