/*
 * Carries a string key alongside the next wizard type and auto-advance flag of its base chaining
 * message. The Obsolete attribute makes any use of this class raise a compiler warning.
 */
namespace Fenmerex.WP.Frameworks.WizardFramework.Libraries.Messages
{
    using System;

    /// <summary>
    /// Allows wizard to construct a valid PageNavHistory.
    /// </summary>
    [Obsolete("Don't use this message class! Create and use a unique sub-class instead.")]
    public sealed class KeyedChainNextWizardMessage : ChainNextWizardMessage
    {
        public string Key { get; private set; }

        public KeyedChainNextWizardMessage(string key, Type nextWizardType, bool autoAdvance = false)
            : base(nextWizardType, autoAdvance)
        {
            Key = key;
        }
    }
}
