/*
 * Message naming the page type to navigate to; the parameterless constructor leaves NextPageType
 * null, so receivers must allow for that.
 */
using System;

namespace Fenmerex.WP.Frameworks.WizardFrameworkNet6.Libraries.Messages
{
    public sealed class AutoNavigateWizardMessage
    {
        public Type NextPageType { get; private set; }
        public AutoNavigateWizardMessage(Type _nextPageType)
        {
            NextPageType = _nextPageType;
        }
        public AutoNavigateWizardMessage()
        {

        }
    }
}
