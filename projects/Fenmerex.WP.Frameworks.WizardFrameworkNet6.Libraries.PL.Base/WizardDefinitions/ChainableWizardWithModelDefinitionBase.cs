/*
 * Base for wizard definitions built around a model. It keeps the model given at construction, and
 * the one-argument constructor starts with no previous definition.
 */
using Caliburn.Micro;
using Fenmerex.WP.Frameworks.WizardFrameworkNet6.Contracts.PL.Pages.Generic;

namespace Fenmerex.WP.Frameworks.WizardFrameworkNet6.Libraries.PL.Base.WizardDefinitions;

public abstract class ChainableWizardWithModelDefinitionBase<TModel> : WizardDefinitionBase
{
    private readonly TModel model;

    protected ChainableWizardWithModelDefinitionBase(TModel model) : this(null, model)
    {
    }

    protected ChainableWizardWithModelDefinitionBase(WizardDefinitionBase previousDefinition, TModel model) : base(
        previousDefinition)
    {
        this.model = model;
    }
}
