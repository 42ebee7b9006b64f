#if NET
namespace Fenmerex.WP.Frameworks.WizardFrameworkNet6.Libraries.PL.Base.ViewModels.Dialogs {
#else
namespace Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.ViewModels.Dialogs {
#endif
    using Caliburn.Micro;
    using Microsoft.Reporting.WinForms;
#if NET
    using Fenmerex.WP.Frameworks.WizardFrameworkNet6.Libraries.UI.UserControls.Utils;
#else
    using Fenmerex.WP.Frameworks.WizardFramework.Libraries.UI.UserControls.Utils;
#endif
    using Fenmerex.WP.Resources.Properties;
    using System;
    using System.Windows.Forms;

    /// <summary>
    /// Caliburn.Micro result that opens the report in a modal window and raises Completed after the
    /// window closes.
    /// </summary>
    public sealed class LargePrintPreviewDialogViewModel : Caliburn.Micro.Screen, IResult {
        #region Private Fields

        private SREReportControl reportPreview;
        private EventHandler<ResultCompletionEventArgs> completed;
        private ToolStrip toolstrip;

        #endregion Private Fields

        #region Public Constructors

        /// <summary>
        /// The report is configured before it is exposed, so the view binds to a control that
        /// already has its toolbar shown and zoom fixed at 100 percent.
        /// </summary>
        public LargePrintPreviewDialogViewModel(SREReportControl report) {
            report.ShowToolBar = true;
            report.ZoomMode = ZoomMode.Percent;
            report.ZoomPercent = 100;
            // Width and height of 1 are only a starting size; the control is expected to be
            // resized by its host.
            report.Width = 1;
            report.Height = 1;
            ReportPreview = report;
            // Find returns an empty array when no "toolStrip1" exists, so indexing throws here
            // before the null check is reached.
            ToolStrip = (ToolStrip)reportPreview.Controls.Find("toolStrip1", true)[0];
            if (ToolStrip != null) {
                CustomToolTipsItems();
            }
        }

        #endregion Public Constructors

        #region Public Properties

        public SREReportControl ReportPreview {
            get {
                return reportPreview;
            }
            set {
                reportPreview = value;
                NotifyOfPropertyChange(() => ReportPreview);
            }
        }

        #endregion Public Properties

        #region Public Methods

        /// <summary>
        /// ShowDialog blocks until the window closes, so Completed is raised only after the dialog
        /// is dismissed.
        /// </summary>
        public void Execute(CoroutineExecutionContext context) {
            IWindowManager windowManager = IoC.Get<IWindowManager>();
            windowManager.ShowDialog(this);

            // The delegate is copied to a local so a concurrent removal cannot make it null
            // between the check and the call.
            EventHandler<ResultCompletionEventArgs> handler = completed;
            if (handler != null) {
                handler(this, new ResultCompletionEventArgs());
            }
        }

        /// <summary>
        /// Each name must match an item in the report toolbar; an item missing from Items yields
        /// null and the assignment throws.
        /// </summary>
        public void CustomToolTipsItems() {
            if (ToolStrip != null) {
                ToolStrip.Items["FirstPage"].ToolTipText = WPResources.LPPdVM_FirstPage;
                ToolStrip.Items["PreviousPage"].ToolTipText = WPResources.LPPdVM_PreviousPage;
                ToolStrip.Items["CurrentPage"].ToolTipText = WPResources.LPPdVM_CurrentPage;
                ToolStrip.Items["NextPage"].ToolTipText = WPResources.LPPdVM_NextPage;
                ToolStrip.Items["LastPage"].ToolTipText = WPResources.LPPdVM_LastPage;
                ToolStrip.Items["Stop"].ToolTipText = WPResources.LPPdVM_Stop;
                ToolStrip.Items["Refresh"].ToolTipText = WPResources.LPPdVM_Refresh;
                ToolStrip.Items["Print"].ToolTipText = WPResources.LPPdVM_Print;
                ToolStrip.Items["PrintPreview"].ToolTipText = WPResources.LPPdVM_PrintPreview;
                ToolStrip.Items["PageSetup"].ToolTipText = WPResources.LPPdVM_PageSetup;
                ToolStrip.Items["Export"].ToolTipText = WPResources.LPPdVM_Export;
                ToolStrip.Items["zoom"].ToolTipText = WPResources.LPPdVM_Zoom;

                // The find item gets its Text changed, not its tooltip, so its caption is what
                // shows translated.
                ToolStrip.Items["find"].Text = WPResources.LPPdVM_Find;
                ToolStrip.Items["FindNext"].ToolTipText = WPResources.LPPdVM_FindNext;
                ToolStrip.Items["textToFind"].ToolTipText = WPResources.LPPdVM_TextToFind;
                ToolStrip.Items["TotalPages"].ToolTipText = WPResources.LPPdVM_TotalPages;
                ToolStrip.Items["back"].ToolTipText = WPResources.LPPdVM_Back;

                // Names are translated when the menu opens rather than now, presumably because the
                // export entries are rebuilt each time it drops down.
                var menu = ToolStrip.Items["Export"] as ToolStripDropDownButton;
                if (menu != null) {
                    menu.DropDownOpened += new EventHandler(OnExportOpened);
                }
            }
        }

        private void OnExportOpened(object sender, EventArgs e) {
            if (sender is ToolStripDropDownButton) {
                ToolStripDropDownButton menu = (ToolStripDropDownButton)sender;
                foreach (ToolStripItem tool in menu.DropDownItems) {
                    // Items whose Tag is null are skipped; a Tag that is not a RenderingExtension
                    // makes the cast throw.
                    RenderingExtension extension = (RenderingExtension)tool.Tag;
                    if (extension == null) {
                        continue;
                    }
                    // Matching is by exact, case-sensitive extension name; other formats keep the
                    // text the control gave them.
                    switch (extension.Name) {
                        case "Excel":
                            tool.Text = WPResources.LPPdVM_ExcelExport;
                            break;
                        case "PDF":
                            tool.Text = WPResources.LPPdVM_PDFExport;
                            break;
                        case "WORD":
                            tool.Text = WPResources.LPPdVM_WordExport;
                            break;
                    }
                }
            }
        }
        #endregion Public Methods

        #region Public Events

        /// <summary>
        /// Compare-and-swap loop: the combined delegate is stored only if the field still holds the
        /// value it was built from, otherwise the loop retries with the newer value, so concurrent
        /// subscribers are not lost.
        /// </summary>
        public event EventHandler<ResultCompletionEventArgs> Completed {
            add {
                EventHandler<ResultCompletionEventArgs> handler = completed;
                EventHandler<ResultCompletionEventArgs> compared;
                do {
                    compared = handler;
                    EventHandler<ResultCompletionEventArgs> updatedValue
                        = (EventHandler<ResultCompletionEventArgs>)Delegate.Combine(compared, value);

                    handler = System.Threading.Interlocked.CompareExchange(ref completed,
                        updatedValue, compared);
                } while (handler != compared);
            }
            // Same retry loop as add, using Delegate.Remove; removing a handler that was never
            // added leaves the list unchanged.
            remove {
                EventHandler<ResultCompletionEventArgs> handler = completed;
                EventHandler<ResultCompletionEventArgs> compared;
                do {
                    compared = handler;
                    EventHandler<ResultCompletionEventArgs> updatedValue
                        = (EventHandler<ResultCompletionEventArgs>)Delegate.Remove(compared, value);

                    handler = System.Threading.Interlocked.CompareExchange(ref completed,
                        updatedValue, compared);
                } while (handler != compared);
            }
        }

        #endregion Public Events

        public ToolStrip ToolStrip { get => toolstrip; set => toolstrip = value; }
    }
}
