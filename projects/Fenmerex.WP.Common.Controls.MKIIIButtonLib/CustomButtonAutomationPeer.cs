/*
 * Exposes a CustomMenuButton to UI Automation, reporting its AssociatedText as help text and as
 * both name and automation id, with a fallback to the control's Name.
 */
using System;

using System.Windows.Automation.Peers;

namespace Fenmerex.WP.Common.Controls.MKIIIButtonLib.Models
{
    internal class CustomButtonAutomationPeer : ButtonAutomationPeer
    {
        private CustomMenuButton button;
        public CustomButtonAutomationPeer(CustomMenuButton owner)
            : base(owner)
        {
            button = owner;
        }

        /// <summary>
        /// Returns AssociatedText unchanged, so help text may be null or empty even when the name
        /// falls back.
        /// </summary>
        protected override string GetHelpTextCore()
        {
            return button.AssociatedText;
        }

        protected override String GetNameCore()
        {
            string text = button.AssociatedText;

            // An empty or null AssociatedText gives the control's Name instead.
            if (text == null || text == string.Empty)
                text = button.Name;

            return text;
        }

        protected override string GetAutomationIdCore()
        {
            string text = button.AssociatedText;

            // Uses the same fallback as GetNameCore, so the automation id always equals the name.
            if (text == null || text == string.Empty)
                text = button.Name;

            return text;
        }
    }
}
