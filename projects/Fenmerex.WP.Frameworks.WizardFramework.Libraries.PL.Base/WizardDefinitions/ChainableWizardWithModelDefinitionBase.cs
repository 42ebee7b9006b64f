/*
 * Wizard definition base that stores a TModel; the one-argument constructor creates a definition
 * with no previous definition.
 */
namespace Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.WizardDefinitions
{
    public abstract class ChainableWizardWithModelDefinitionBase<TModel> : WizardDefinitionBase
    {
        private readonly TModel model;

        protected ChainableWizardWithModelDefinitionBase(TModel model) : this(null, model)
        {
        }

        protected ChainableWizardWithModelDefinitionBase(WizardDefinitionBase previousDefinition, TModel model)
            : base(previousDefinition)
        {
            this.model = model;
        }
    }
}
