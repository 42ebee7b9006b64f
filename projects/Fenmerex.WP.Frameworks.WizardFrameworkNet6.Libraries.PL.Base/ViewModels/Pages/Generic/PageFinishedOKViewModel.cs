/*
 * Serves as the final page for a successful run: Finish is enabled, Next is disabled, and Previous
 * follows the argument, which the one-argument constructor sets to true. The description is read
 * from the view context on every get.
 */
using Fenmerex.WP.Frameworks.WizardFrameworkNet6.Contracts.PL.Pages.Generic;
using Fenmerex.WP.Frameworks.WizardFrameworkNet6.Contracts.UI.ViewContexts;
using Fenmerex.WP.Resources.Properties;

namespace Fenmerex.WP.Frameworks.WizardFrameworkNet6.Libraries.PL.Base.ViewModels.Pages.Generic
{
    public sealed class PageFinishedOKViewModel : PageViewModel, IPageFinishedOKViewModel
    {
        private readonly IPageViewContext pageViewContext;

        public PageFinishedOKViewModel(IPageViewContext pageViewContext, bool canPrevious)
        {
            this.pageViewContext = pageViewContext;

            CanPrevious = canPrevious;
            CanNext = false;
            CanFinish = true;
        }

        public PageFinishedOKViewModel(IPageViewContext pageViewContext) : this(pageViewContext, true)
        {
        }

        public override string Description
        {
            // A null or empty context description falls back to WPResources.NoResource; the base
            // setter's stored value is never read here.
            get => string.IsNullOrEmpty(pageViewContext.Description) ? WPResources.NoResource : pageViewContext.Description;
        }
    }
}
