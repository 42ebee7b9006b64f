/*
 * Carries one connection flag, IsConnected, fixed in the constructor and read-only afterwards.
 */
namespace Fenmerex.WP.Frameworks.WizardFrameworkNet6.Libraries.Messages
{
    public sealed class ToolConnectedMessage
    {
        public bool IsConnected { get; private set; }
        public ToolConnectedMessage(bool isConnected){
            IsConnected = isConnected;
        }
    }
}
