// Stand-in for Microsoft.ReportViewer.WinForms (Microsoft.Reporting.WinForms), not served here: the report
// viewer control, its local report, data sources and parameters, with the members the project calls.
namespace Microsoft.Reporting.WinForms
{
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.IO;
    using System.Windows.Forms;

    public enum ZoomMode
    {
        FullPage,
        PageWidth,
        Percent
    }

    public sealed class ReportDataSource
    {
        public ReportDataSource(string name, object value)
        {
            Name = name;
            Value = value;
        }

        public string Name { get; set; }
        public object Value { get; set; }
    }

    public sealed class ReportParameter
    {
        public ReportParameter(string name, string value, bool visible)
        {
            Name = name;
            Values = new List<string> { value };
            Visible = visible;
        }

        public string Name { get; }
        public IList<string> Values { get; }
        public bool Visible { get; }
    }

    public sealed class ReportDataSourceCollection : Collection<ReportDataSource>
    {
    }

    public sealed class RenderingExtension
    {
        public string Name { get; set; }
    }

    public delegate Stream CreateStreamCallback(string name, string extension, System.Text.Encoding encoding, string mimeType, bool willSeek);

    public sealed class Warning
    {
        public string Message { get; set; }
    }

    public class LocalReport
    {
        private readonly Dictionary<string, ReportParameter> parameters = new Dictionary<string, ReportParameter>();

        /// <summary>The report definition (RDLC text) last loaded.</summary>
        public string ReportDefinition { get; private set; }

        public ReportDataSourceCollection DataSources { get; } = new ReportDataSourceCollection();

        public bool EnableExternalImages { get; set; }

        public IEnumerable<ReportParameter> Parameters => parameters.Values;

        public void LoadReportDefinition(TextReader reader)
        {
            ReportDefinition = reader.ReadToEnd();
        }

        public void SetParameters(ReportParameter parameter)
        {
            // Any name is accepted and replaces an earlier parameter of the same name. The real
            // LocalReport instead rejects a parameter that the loaded report definition does not
            // declare.
            parameters[parameter.Name] = parameter;
        }

        public void SetParameters(IEnumerable<ReportParameter> parameters)
        {
            foreach (var parameter in parameters) SetParameters(parameter);
        }

        /// <summary>
        /// The body is empty because this stub runs no report in a sandboxed application domain.
        /// The real LocalReport releases the application domain it used for report processing.
        /// </summary>
        public void ReleaseSandboxAppDomain()
        {
        }

        /// <summary>No report renderer stands in here: rendering asks for no page stream.</summary>
        public void Render(string format, string deviceInfo, CreateStreamCallback createStream, out Warning[] warnings)
        {
            warnings = new Warning[0];
        }
    }

    public class ReportViewer : UserControl
    {
        public LocalReport LocalReport { get; private set; } = new LocalReport();

        public bool ShowToolBar { get; set; } = true;

        public ZoomMode ZoomMode { get; set; } = ZoomMode.Percent;

        public int ZoomPercent { get; set; } = 100;

        public void Reset()
        {
            LocalReport = new LocalReport();
        }

        /// <summary>The stand-in has no renderer to print from: the dialog is not shown.</summary>
        public DialogResult PrintDialog()
        {
            return DialogResult.Cancel;
        }
    }
}
