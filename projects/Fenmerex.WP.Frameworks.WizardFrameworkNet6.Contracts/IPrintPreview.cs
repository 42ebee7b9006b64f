using System.Collections.Generic;
using System.Xml.Linq;

namespace Fenmerex.WP.Frameworks.WizardFrameworkNet6.Contracts.BL
{
    /// <summary>
    /// Page data model supplying a report layout, the data source it names, and its data.
    /// </summary>
    public interface IPrintPreview : IPageDataModel
    {
        /// <summary>
        /// The report XmlDocument. Used to generate the report.
        /// </summary>
        XDocument ReportDefinition { get; }

        /// <summary>
        /// The name of the datasource associated with the report. Defined on the report.
        /// </summary>
        string ReportDataSource { get; }

        /// <summary>
        /// Gets the filtered report data.
        /// </summary>
        IEnumerable<object> GetReportData();
    }
}
