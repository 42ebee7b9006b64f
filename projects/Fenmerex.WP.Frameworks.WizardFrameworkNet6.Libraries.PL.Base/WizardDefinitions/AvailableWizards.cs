/*
 * Lists the wizard types of one group and starts the one the user picks. Candidate types come from
 * loaded assemblies whose full name contains "WizardDefinitions", filtered by the group on their
 * WizardRootAttribute and ordered by its position. The definition shows one menu page bound to
 * itself. Once SelectedWizard has stored a type, Next resolves that wizard with this definition as
 * its predecessor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
using Fenmerex.WP.Frameworks.WizardFrameworkNet6.Contracts.PL.WizardDefinitions;
using Fenmerex.WP.Frameworks.WizardFrameworkNet6.Libraries.PL.Base.Attributes;
using Fenmerex.WP.Frameworks.WizardFrameworkNet6.Libraries.PL.Enums;
using Fenmerex.WP.Frameworks.WizardFrameworkNet6.Contracts.BL;
using Fenmerex.WP.Frameworks.WizardFrameworkNet6.Contracts.PL.Pages.Generic;

namespace Fenmerex.WP.Frameworks.WizardFrameworkNet6.Libraries.PL.Base.WizardDefinitions
{
    public sealed class AvailableWizards : WizardDefinitionBase, IAvailableWizards, IMenuWizard
    {
        private readonly WizardGroup wizardGroup;
        private Type nextWizardType;
        private IEnumerable<Tuple<string, string, Type>> wizards;
        private const string WizardDefinitions = nameof(WizardDefinitions);
        private static IEnumerable<Assembly> definitionAssemblies;

        /// <summary>
        /// Passes null as the previous definition, so this menu sits at the start of a chain.
        /// </summary>
        public AvailableWizards(WizardGroup wizardGroup) : base(null)
        {
            this.wizardGroup = wizardGroup;
        }
        
        public string Description => "Available Wizards - THIS NEEDS TO BE TRANSLATED!";
        protected override IList<Lazy<IPageViewModel>> InitialisePages()
        {
            return new List<Lazy<IPageViewModel>>
            {
                new Lazy<IPageViewModel>(() => IoC.Get<IPageWizardsMenuViewModel>("model", this))
            };
        }

        /// <summary>
        /// Computed once per process on first read, so assemblies loaded after that point are not
        /// picked up.
        /// </summary>
        internal static IEnumerable<Assembly> DefinitionAssemblies =>
            definitionAssemblies ??= AppDomain.CurrentDomain.GetAssemblies().Where(a =>
                a.FullName.Contains(WizardDefinitions));
    
        /// <summary>
        /// Only types whose attribute is exactly WizardRootAttribute count, not subclasses of it,
        /// and inherited attributes are ignored. The cached value is the query itself, so each
        /// enumeration repeats the reflection over the cached assemblies.
        /// </summary>
        public IEnumerable<Tuple<string, string, Type>> GetWizards()
        {
            var wizardRootAttributeType = typeof(WizardRootAttribute);

            return wizards ??= DefinitionAssemblies
                .SelectMany(asm => asm.GetExportedTypes(), (asm, t) => new { asm, t })
                .SelectMany(a => a.t.GetCustomAttributes(wizardRootAttributeType, false), (a, attr) => new { a, attr })
                .Where(a => a.attr.GetType() == wizardRootAttributeType)
                .Select(a => new { a, attr = (WizardRootAttribute)a.attr })
                .Where(a => a.attr.Group == wizardGroup)
                .OrderBy(a => a.attr.Position)
                .Select(a => new Tuple<string, string, Type>(a.attr.Title, a.attr.Description, a.a.a.t));

        }

        /// <summary>
        /// Before any page is shown it returns its own menu page. After that it depends on
        /// SelectedWizard having been called first.
        /// </summary>
        public override Tuple<IWizardDefinition, IPageViewModel> Next()
        {
            if (CurrentPageIndex == -1) return new Tuple<IWizardDefinition, IPageViewModel>(this, First);

            var nextWizardDefinition = (WizardDefinitionBase)IoC.GetWizard(nextWizardType, "previousDefinition", this);
            return new Tuple<IWizardDefinition, IPageViewModel>(nextWizardDefinition, nextWizardDefinition.First);
        }

        public void SelectedWizard(Tuple<string, string, Type> wizardType)
        {
            nextWizardType = wizardType.Item3;
        }

    }
}
