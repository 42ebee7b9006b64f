/*
 * Moves the DropShadow element's margin to follow how the parameter list is paged. After each
 * layout pass of ParamList, it reads AlternationIndex from the page's data context, cached in
 * OnApplyTemplate. Until that cache is set, layout updates change nothing.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Fenmerex.WP.Applications.TachographSwap.Libraries.BL.Interfaces;
using Fenmerex.WP.Applications.TachographSwap.Libraries.UI.Helpers;
using Fenmerex.WP.Applications.TachographSwap.Libraries.UI.Interfaces;
using Fenmerex.WP.Themes;

namespace Fenmerex.WP.Applications.TachographSwap.Libraries.UI.Views.Pages
{
    /// <summary>
    /// Interaction logic for SwapViewStoredDataPageView.xaml
    /// </summary>
    public partial class SwapViewStoredDataPageView : UserControlBase, ISwapViewStoredDataPageView
    {
        private ITachoSwapDataPage dataContext;

        #region Constructors
        public SwapViewStoredDataPageView()
        {
            this.InitializeComponent();

            // LayoutUpdated fires after every layout pass, so the margin is recomputed often, not
            // only when the list pages.
            this.ParamList.LayoutUpdated += new EventHandler(this.ListPaged);
        }

        private void ListPaged(object sender, EventArgs e)
        {
            if ((this.dataContext != null))
            {
                // An index of 1 gives a zero margin; any other value gives -18 above and below.
                if ((this.dataContext.AlternationIndex == 1))
                {
                    this.DropShadow.Margin = new Thickness(0, 0, 0, 0);
                }
                else
                {
                    this.DropShadow.Margin = new Thickness(0, -18.0, 0, -18.0);
                }

                // Applies the template again after the margin changes.
                this.DropShadow.ApplyTemplate();
            }
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            // A DataContext that is not an ITachoSwapDataPage throws InvalidCastException here; a
            // null DataContext leaves the field null and ListPaged stays idle.
            this.dataContext = (ITachoSwapDataPage)base.DataContext;
        }
        #endregion
    }
}
