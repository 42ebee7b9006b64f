/*
 * Generates a data grid's columns from the DataContext at runtime: outside design mode the
 * constructor subscribes to PreApplyTemplate on the layout control, and that handler stores the
 * page view context in Context and builds the columns from its schema.
 */
using System;
using System.ComponentModel;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.UI.ViewContexts;
using Fenmerex.WP.Themes;

namespace Fenmerex.WP.Frameworks.WizardFramework.Libraries.UI.Base.Views.Pages.Generic
{
    /// <summary>
    /// PageMultiSelectItemView
    /// </summary>
    public sealed partial class PageMultiSelectItemView : UserControlBase
    {
        public IDataGridPageViewContext Context { get; private set; }

        public PageMultiSelectItemView()
        {
            InitializeComponent();
            if (!DesignerProperties.GetIsInDesignMode(PageLayoutCtrl))
            {
                PageLayoutCtrl.PreApplyTemplate += LoadPageViewContext;
            }
        }

        private void LoadPageViewContext(object sender, EventArgs e)
        {
            // DataContext must implement IHasDataGridPageViewContext, and its context
            // IHasDataGridColumnSchema, before the template is applied; otherwise the casts throw.
            Context = ((IHasDataGridPageViewContext)DataContext).PageViewContext;
            DataCollection.GenerateColumns(((IHasDataGridColumnSchema)Context).ColumnSchema);
        }
    }
}
