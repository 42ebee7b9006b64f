/*
 * Extends the base chain-next message with a string Key fixed at construction. The next wizard
 * type and the auto-advance flag, which defaults to false, go straight to the base constructor.
 */
namespace Fenmerex.WP.Frameworks.WizardFrameworkNet6.Libraries.Messages
{
    [System.Obsolete("Don't use this message class! Create and use a unique sub-class instead.")]
    public sealed class KeyedChainNextWizardMessage : ChainNextWizardMessage
    {
        public string Key { get; private set; }

        public KeyedChainNextWizardMessage(string key, System.Type nextWizardType, bool autoAdvance = false)
            : base(nextWizardType, autoAdvance)
        {
            Key = key;
        }
    }
}
