/*
 * Restyles the page each time WPF calls OnRender: after the base render, it looks up two named
 * elements in its visual tree, gives the description area the PastelRedBrush background and makes
 * the error image visible. Each lookup is null-checked, so a template lacking either element still
 * renders without that change.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Fenmerex.WP.Common.Helpers.UI_Utils.ViewHelpers;
using Fenmerex.WP.Themes;

namespace Fenmerex.WP.Frameworks.WizardFramework.Libraries.UI.Base.Views.Pages.Generic
{
    /// <summary>
    /// PageAnExceptionHasOccurredView
    /// </summary>
    public sealed partial class PageAnExceptionHasOccurredView : UserControlBase
    {
        public PageAnExceptionHasOccurredView()
        {
            InitializeComponent();
        }

        protected override void OnRender(DrawingContext drawingContext)
        {
            base.OnRender(drawingContext);

            ContentControl descriptionBorder = VisualTreeUtils.FindVisualChildByName<ContentControl>(this, "PART_DescriptionBorder");
            if (descriptionBorder != null)
            {
                // FindResource throws if PastelRedBrush cannot be resolved from this element's
                // resource chain or the application resources.
                descriptionBorder.Background = (Brush)FindResource("PastelRedBrush");
            }

            ImageBase errorImage = VisualTreeUtils.FindVisualChildByName<ImageBase>(this, "ErrorImage");
            if (errorImage != null)
            {
                errorImage.Visibility = Visibility.Visible;
            }
        }
    }
}
