/*
 * Exposes a CustomMaterialMenuButton to UI Automation, giving its associated text as help text,
 * name and automation id, with the element Name used for name and id when that text is null or
 * empty.
 */
using System.Windows.Automation.Peers;

namespace Fenmerex.WP.Common.Controls.MKIIIButtonLibNet6.Models
{
    internal class CustomMaterialButtonAutomationPeer : ButtonAutomationPeer
    {
        private readonly CustomMaterialMenuButton button;
        
        public CustomMaterialButtonAutomationPeer(CustomMaterialMenuButton owner) : base(owner)
        {
            this.button = owner;
        }

        protected override string GetHelpTextCore()
        {
            // Returned without fallback, so help text is null when no text is set.
            return this.button.AssociatedText;
        }

        protected override string GetNameCore()
        {
            // returns the associated text of the button or returns the Name
            var assText = this.button.AssociatedText;
            if (assText == null || assText == string.Empty)
                assText = this.button.Name;
            return assText;
        }
        /// <summary>
        /// Same fallback as the name, so the id follows AssociatedText whenever it is set.
        /// </summary>
        protected override string GetAutomationIdCore()
        {
            var assText = this.button.AssociatedText;
            if (assText == null || assText == string.Empty)
                assText = this.button.Name;
            return assText;
        }
    }
}
