using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq.Expressions;
using Caliburn.Micro;
using Microsoft.Reporting.WinForms;
using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
using Fenmerex.WP.Frameworks.WizardFrameworkNet6.Contracts.BL;
using Fenmerex.WP.Frameworks.WizardFrameworkNet6.Contracts.PL.Pages.Generic;
using Fenmerex.WP.Frameworks.WizardFrameworkNet6.Contracts.UI.ViewContexts;
using Fenmerex.WP.Frameworks.WizardFrameworkNet6.Libraries.PL.Base.ViewModels.Pages.Generic;
using Fenmerex.WP.Frameworks.WizardFrameworkNet6.Libraries.UI.UserControls.Utils;
using Fenmerex.WP.Frameworks.WizardFrameworkNet6.Libraries.UI.ViewContexts;
using Fenmerex.WP.Frameworks.WizardFrameworkNet6.Libraries.PL.Base.ViewModels.Dialogs;

namespace Fenmerex.WP.Frameworks.WizardFrameworkNet6.Libraries.PL.ViewModels.Pages.Generic
{
    /// <summary>
    /// Page that previews a localised report and prints it either through the copies dialog or
    /// through the report viewer's own print dialog.
    /// </summary>
    public sealed class PagePrintPreviewViewModel : PageViewModel, IPagePrintPreviewViewModel, INotifyPropertyChanged
    {
        #region Private fields

        private readonly IHandlesReports model;
        private readonly TextReader reportReader;
        private readonly IPageViewContext pageViewContext;
        private SREReportControl reportPreview;
        private bool defaultPrinter;
        #endregion

        #region Public properties

        /// <summary>
        /// When true, Print asks for a copy count and prints; when false, it opens the viewer's
        /// print dialog.
        /// </summary>
        public bool DefaultPrinter
        {
            get => defaultPrinter;
            set
            {
                defaultPrinter = value;
                NotifyOfPropertyChange(() => DefaultPrinter);
            }
        }

        public SREReportControl ReportPreview
        {
            get => reportPreview;
            set
            {
                reportPreview = value;
                NotifyOfPropertyChange(() => ReportPreview);
                ParentRefresh();
            }
        }
        #endregion

        #region Constructor
        public PagePrintPreviewViewModel(IHandlesReports model, IPageViewContext pageViewContext)
        {
            CanPrevious = true;
            CanFinish = true;
            DefaultPrinter = true;
            this.model = model;
            this.pageViewContext = pageViewContext;

            // Set the report text reader
            reportReader = ReportPrintPreviewPageViewContext.LocaliseReportDefinition(model.ReportDefinition);

            // Initial loading of the reports
            LoadReport();

            //Initial clicking of the report page
            ReportPreview.OnControlClick += MyReportClick;
        }
        #endregion

        #region Report loading functions

        /// <summary>
        /// Builds a fresh control from the localised definition without data; the data sources are
        /// added later by RefreshReport.
        /// </summary>
        private void LoadReport()
        {
            var report = new SREReportControl();
            report.Reset();

            // Set the report text reader
            report.LocalReport.LoadReportDefinition(reportReader);

            // Set the book view behaviours
            report.AutoScroll = false;
            report.ShowToolBar = false;
            report.ZoomMode = ZoomMode.FullPage;

            // Update the backing field
            reportPreview = report;
        }

        private void RefreshReport()
        {
            SREReportControl report = reportPreview;
            // The preview is cleared first so the view drops the control while its data sources
            // are being rebuilt, and ReportPreview is set again at the end.
            ReportPreview = null;


            // Clear all report data sources
            report.LocalReport.DataSources.Clear();

            // Add the remaining [report specific] data source
            ReportDataSource reportDataSource =
                new(model.ReportDataSource, model.GetReportData());

            // The report expects a "Notes" data set with a single row; null notes become an empty
            // string.
            ReportDataSource notesDataSource =
                new("Notes", new List<object> {new{Notes = model.Notes ?? string.Empty }});

            report.LocalReport.DataSources.Add(reportDataSource);
            report.LocalReport.DataSources.Add(notesDataSource);
            // Allow the local report to access external images so the app path image can be loaded
            report.LocalReport.EnableExternalImages = true;
            // Set the app path report parameter
            report.LocalReport.SetParameters(new ReportParameter("P", Directory.GetCurrentDirectory() + "\\Images\\", true));

            // Update the property
            ReportPreview = report;
        }
        #endregion

        #region Base interface implementation
        public override void Populate()
        {
            // The data is rebuilt on every Populate, so the model is queried each time the page is
            // shown.
            RefreshReport();

            Description = pageViewContext.Description;
        }

        public override void UpdateModel()
        {
            // The report viewer holds a lock on the underlying XML file until the process terminates, to cater for the
            //   disposal of the report define, we make a call to release the lock file
            if (reportPreview != null)
            {
                reportPreview.LocalReport.ReleaseSandboxAppDomain();
            }
        }
        #endregion

        #region Printing functions

        /// <summary>
        /// Executed when the print button is clicked from the view.
        /// </summary>
        public IEnumerable<IResult> Print()
        {

            if (DefaultPrinter)
            {
                // The dialog result is cast to int as the copy count; a cancelled dialog prints
                // nothing.
                var result = new DialogShellViewModel(new PrintDialogPageViewModel());
                yield return result;

                // The dialog continues from here when the UI has rendered
                if (!result.Cancelled)
                {
                    // Print using our local printer extension method
                    DoPrint((int)result.Result);
                }
            }
            else
            {
                //open the print dialog
                reportPreview.PrintDialog();
            }
        }

        private void DoPrint(int copies)
        {
            // The copy count is narrowed to short, so it must stay within 1 to 32767.
            var printer = new ReportPrintDocument(reportPreview.LocalReport) { PrinterSettings = { Copies = (short)copies } };
            // Perform the print
            printer.Print();
        }

        #endregion

        /// <summary>
        /// Opens the clicked report in a large preview dialog and then puts it back into the page.
        /// </summary>
        private void MyReportClick(object sender, EventArgs e)
        {
            // Clearing the preview and detaching the handler let the same control be re-hosted in
            // the dialog without re-entering this method.
            ReportPreview = null;
            //get the sender control
            SREReportControl prev = (SREReportControl)sender;

            //uninitialize event 
            prev.OnControlClick -= MyReportClick;

            //Create a new page model
            var largePrint = new LargePrintPreviewDialogViewModel(prev);
            largePrint.Execute(new CoroutineExecutionContext());

            //re-set
            prev.ShowToolBar = false;
            prev.ZoomMode = ZoomMode.FullPage;
            ReportPreview = prev;
            // The handler is attached again so later clicks open the dialog again.
            ReportPreview.OnControlClick += MyReportClick;
        }
    }
}
