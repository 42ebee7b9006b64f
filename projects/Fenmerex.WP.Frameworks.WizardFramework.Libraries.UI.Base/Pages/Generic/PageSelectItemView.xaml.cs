/*
 * Builds a single-selection data grid page from its DataContext: at runtime only, the layout
 * control's PreApplyTemplate event triggers a handler that exposes the page view context through
 * Context and then generates grid columns from that context's column schema.
 */
using System;
using System.ComponentModel;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.UI.ViewContexts;
using Fenmerex.WP.Themes;

namespace Fenmerex.WP.Frameworks.WizardFramework.Libraries.UI.Base.Views.Pages.Generic
{
    /// <summary>
    /// PageSelectItemView
    /// </summary>
    public sealed partial class PageSelectItemView : UserControlBase
    {
        public IDataGridPageViewContext Context { get; private set; }

        public PageSelectItemView()
        {
            InitializeComponent();
            if (!DesignerProperties.GetIsInDesignMode(PageLayoutCtrl))
            {
                PageLayoutCtrl.PreApplyTemplate += LoadPageViewContext;
            }
        }

        private void LoadPageViewContext(object sender, EventArgs e)
        {
            // Context is assigned first so it is already set when columns are generated; a
            // DataContext or context lacking the expected interfaces makes the casts throw.
            Context = ((IHasDataGridPageViewContext)DataContext).PageViewContext;
            DataCollection.GenerateColumns(((IHasDataGridColumnSchema)Context).ColumnSchema);
        }
    }
}
