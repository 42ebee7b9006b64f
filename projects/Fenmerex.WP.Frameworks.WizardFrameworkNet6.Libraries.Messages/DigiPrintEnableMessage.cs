/*
 * Message carrying an enable flag for DigiPrint, set once in the constructor and exposed only
 * through a read-only property.
 */
using Fenmerex.WP.Frameworks.WizardFrameworkNet6.Contracts.Messages;

namespace Fenmerex.WP.Frameworks.WizardFrameworkNet6.Libraries.Messages
{
    public class DigiPrintEnableMessage : IDigiPrintEnableMessage
    {
        private bool digiPrintEnable;

        public bool DigiPrintEnable
        {
            get { return digiPrintEnable; }
        }

        public DigiPrintEnableMessage(bool enable)
        {
            digiPrintEnable = enable;
        }
    }
}
