/*
 * Previews and prints a report on a wizard page. The constructor localises the model's report
 * definition, loads it into a report control and listens for clicks on it. Populate then binds the
 * model's data and a notes source and sets the description. Print either asks for a copy count and
 * prints through a print document, or opens the control's own print dialog. A click on the preview
 * moves the same control into a larger preview dialog and back.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Drawing.Printing;
using Caliburn.Micro;
using Microsoft.Reporting.WinForms;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.BL;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.PL.Pages.Generic;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.UI.ViewContexts;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.ViewModels.Dialogs;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.ViewModels.Pages.Generic;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.UI.UserControls.Utils;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.UI.ViewContexts;

namespace Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.ViewModels.Pages.Generic
{
  /// <summary>
  /// A 'page' to the wizard based UI for the use of 'previewing' then printing
  /// the specified SQL Reporting Services report
  /// </summary>
  public sealed class PagePrintPreviewViewModel
    : PageViewModel,
      IPagePrintPreviewViewModel
  {
    // BL
    readonly IHandlesReports model;

    // PL
    private readonly TextReader reportReader;
    private readonly IPageViewContext pageViewContext;
    private SREReportControl reportPreview;
    
    private bool defaultPrinter;
    public bool DefaultPrinter
    {
      get { return defaultPrinter; }
      set
      {
        defaultPrinter = value;
        NotifyOfPropertyChange(() => DefaultPrinter);
      }
    }

    public SREReportControl ReportPreview
    {
        get { return reportPreview; }
        set 
        { 
            reportPreview = value;
            NotifyOfPropertyChange(() => ReportPreview);
            ParentRefresh();
        }
    }

    // IoC
    public PagePrintPreviewViewModel(IHandlesReports model, IPageViewContext pageViewContext)
    {
      this.CanPrevious = true;
      this.CanFinish = true;
      this.DefaultPrinter = true;

      this.model = model;
      this.pageViewContext = pageViewContext;
      // Must run before LoadReport, which reads the definition from this reader.
      reportReader = ReportPrintPreviewPageViewContext.LocaliseReportDefinition(this.model.ReportDefinition);
      LoadReport();
      // ReportPreview is non-null here only because LoadReport set the backing field just above.
      ReportPreview.OnControlClick += MyReportClick;
    }

    private void LoadReport() 
    { 
        var reportControl = new SREReportControl();
        reportControl.Reset();
        reportControl.LocalReport.LoadReportDefinition(reportReader);
        reportControl.AutoScroll = false;
        reportControl.ShowToolBar = false;
        reportControl.ZoomMode = Microsoft.Reporting.WinForms.ZoomMode.PageWidth;
        // Sets the field, not the property, so no change notification or ParentRefresh runs during
        // construction.
        reportPreview = reportControl;
    }  
      
    private void RefreshReport()
    {
        SREReportControl refreshingControl = ReportPreview;
        // Notifies the view and parent of an empty preview while the data sources are replaced.
        // The control is assigned back at the end, which notifies again.
        ReportPreview = null;
        refreshingControl.LocalReport.DataSources.Clear();
        var reportDataSource = new ReportDataSource(model.ReportDataSource, model.GetReportData());
        // A one-row source whose single Notes field holds the model's notes, with null given as an
        // empty string.
        var reportNotesDataSource = new ReportDataSource
            ("Notes", new List<object> { new { Notes = model.Notes ?? string.Empty } });
        refreshingControl.LocalReport.DataSources.Add(reportDataSource);
        refreshingControl.LocalReport.DataSources.Add(reportNotesDataSource);
        refreshingControl.LocalReport.EnableExternalImages = true;
        // Parameter P carries the path of the Images folder under the current directory, ending in
        // a backslash, and is marked visible.
        refreshingControl.LocalReport.SetParameters(new ReportParameter("P", Directory.GetCurrentDirectory() + "\\Images\\", true));

        // update the UI element if the UI displays a db/backing store/data source
        ReportPreview = refreshingControl;
    }

    public override void Populate()
    {
        RefreshReport();
        Description = pageViewContext.Description;
    }

    public override void UpdateModel()
    {
        if (reportPreview != null)
        {
            reportPreview.LocalReport.ReleaseSandboxAppDomain();
        }
    }

    /// <summary>
    /// Runs as a Caliburn.Micro coroutine. Yielding the dialog resumes here after it closes, and
    /// its Result is taken as the copy count.
    /// </summary>
    public IEnumerable<IResult> Print()
    {
      if (DefaultPrinter)
      {
        var dialog = new DialogShellViewModel(new PrintDialogPageViewModel());
        yield return dialog;

        if (!dialog.Cancelled)
        {
          DoPrint((int)dialog.Result);
        }
      }
      else
      {
         // Without the default-printer option, the control's own print dialog is shown instead of
         // the copy-count dialog.
         reportPreview.PrintDialog();
      }
    }

    private void DoPrint(int copies)
    {
      var localReport = this.reportPreview.LocalReport;
      var printDoc = new ReportPrintDocument(localReport);
      printDoc.PrinterSettings.Copies = (short)copies;
      printDoc.Print();
    }

    private void MyReportClick(object sender, EventArgs e)
    {
      ReportPreview = null;
      var reportControl = (SREReportControl)sender;
      // Detached while the large dialog holds the control and re-attached at the end, so only one
      // handler stays subscribed.
      reportControl.OnControlClick -= MyReportClick;
      var largePrintPreviewDialogViewModel = new LargePrintPreviewDialogViewModel(reportControl);
      largePrintPreviewDialogViewModel.Execute(null);
      reportControl.ShowToolBar = false;
      reportControl.ZoomMode = Microsoft.Reporting.WinForms.ZoomMode.PageWidth;
      ReportPreview = reportControl;
      ReportPreview.OnControlClick += MyReportClick;
    }
  }
}
