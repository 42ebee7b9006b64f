/*
 * Final wizard page reporting success: Next is off, Finish is on, and Previous is on unless the
 * caller passes false.
 */
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.PL.Pages.Generic;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.UI.ViewContexts;
using Fenmerex.WP.Resources.Properties;

namespace Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.ViewModels.Pages.Generic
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

        /// <summary>
        /// The single-argument form keeps Previous available.
        /// </summary>
        public PageFinishedOKViewModel(IPageViewContext pageViewContext)
            : this(pageViewContext, true)
        {
        }

        public override string Description
        {
            get
            {
                // Read on every get from the view context; a null or empty context description
                // shows WPResources.NoResource instead.
                return string.IsNullOrEmpty(pageViewContext.Description)
                           ? WPResources.NoResource
                           : pageViewContext.Description;
            }
        }
    }
}
