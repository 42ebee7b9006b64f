/*
 * Carries a font size fixed at construction. The backing field is assigned only in the
 * constructor, and FontSize exposes it without a setter, so receivers can read the value but
 * cannot change it.
 */
using Fenmerex.WP.Frameworks.WizardFrameworkNet6.Contracts.Messages;

namespace Fenmerex.WP.Frameworks.WizardFrameworkNet6.Libraries.Messages
{
    public class ShrinkDescriptionMessage : IShrinkDescriptionMessage
    {
        private double _fontSize;

        public double FontSize
        {
            get
            {
                return _fontSize;
            }
        }

        public ShrinkDescriptionMessage(double fontSize)
        {
            _fontSize = fontSize;
        }
    }
}
