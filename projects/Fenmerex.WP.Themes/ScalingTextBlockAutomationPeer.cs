/*
 * Exposes a ScalingTextBlock to UI automation, reporting its current Text as both name and help
 * text and its element Name as the automation id.
 */
using System.Windows.Automation.Peers;


namespace Fenmerex.WP.Themes
{
    public class ScalingTextBlockAutomationPeer : TextBlockAutomationPeer
    {
        /// <summary>
        /// Kept as the typed owner so the overrides can read Text and Name.
        /// </summary>
        ScalingTextBlock textBlock;

        public ScalingTextBlockAutomationPeer(ScalingTextBlock owner) : base(owner)
        {
            textBlock = owner;
        }

        /// <summary>
        /// True puts the text block in the automation control view, not only the raw view.
        /// </summary>
        protected override bool IsControlElementCore()
        {
            return true;
        }

        protected override string GetHelpTextCore()
        {
            return textBlock.Text;
        }

        protected override string GetNameCore()
        {
            return textBlock.Text;
        }

        protected override string GetAutomationIdCore()
        {
            return textBlock.Name;
        }
    }
}
