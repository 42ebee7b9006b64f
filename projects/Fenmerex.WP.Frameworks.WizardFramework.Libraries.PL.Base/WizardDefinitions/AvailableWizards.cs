/*
 * Offers a menu of the wizards in one group and hands off to the wizard the user picks. GetWizards
 * reflects over loaded assemblies whose full name contains "WizardDefinitions". It keeps exported
 * types carrying a WizardRootAttribute for this group and orders them by Position. InitialisePages
 * supplies a single menu page. SelectedWizard must store a type before Next is called past that
 * page, because Next resolves the stored type as the following definition.
 */
#region

using System;
using System.Linq;
using System.Reflection;

using Caliburn.Micro;
using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
using IoC = Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions.IoC;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.PL.Pages.Generic;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.PL.WizardDefinitions;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.Attributes;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Enums;

#endregion

namespace Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.WizardDefinitions
{
    #region Usings

    using System.Collections.Generic;
    using System.Windows;

    using Fenmerex.WP.Frameworks.WizardFramework.Contracts.BL;


    #endregion

    public sealed class AvailableWizards : WizardDefinitionBase, IAvailableWizards, IMenuWizard
    {
        #region Constants

        /// <summary>
        /// Substring matched against each assembly's full name to choose which assemblies are
        /// scanned.
        /// </summary>
        private const string WizardDefinitions = "WizardDefinitions";

        #endregion

        #region Fields

        /// <summary>
        ///     The wizard group.
        /// </summary>
        private readonly WizardGroup wizardGroup;

        /// <summary>
        /// Written by SelectedWizard and read by Next once the menu page is current.
        /// </summary>
        private Type nextWizardType;
        /// <summary>
        /// Holds the deferred LINQ query, not its results, so each enumeration repeats the
        /// reflection scan.
        /// </summary>
        private IEnumerable<Tuple<string, string, Type>> wizards;

        #endregion

        #region Constructors and Destructors

        /// <summary>
        ///     Initializes a new instance of the <see cref="AvailableWizards"/> class.
        /// </summary>
        /// <param name="wizardGroup">
        ///     The wizard group.
        /// </param>
        public AvailableWizards(WizardGroup wizardGroup)
            : base(null)
        {
            // Compared with each attribute's Group in GetWizards.
            this.wizardGroup = wizardGroup;
        }

        #endregion

        #region Public Properties

        public string Description
        {
            get
            {
                return "Available Wizards - THIS NEEDS TO BE TRANSLATED!";
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// The initialise pages.
        /// </summary>
        /// <returns>
        /// The <see cref="IList"/>.
        /// </returns>
        protected override IList<Lazy<IPageViewModel>> InitialisePages()
        {
            // One menu page, resolved only when first requested; this definition is passed as the
            // argument named "model".
            return new List<Lazy<IPageViewModel>>
                       {
                           new Lazy<IPageViewModel>(() => IoC.Get<IPageWizardsMenuViewModel>("model", this))
                       };
        }

        #endregion

        /// <summary>
        /// Static, so one assembly list is shared by every instance.
        /// </summary>
        static IEnumerable<Assembly> definitionAssemblies;

        /// <summary>
        /// Filled on first access from the assemblies loaded at that moment; assemblies loaded
        /// later are not included.
        /// </summary>
        internal static IEnumerable<Assembly> DefinitionAssemblies
            => definitionAssemblies
                ?? (definitionAssemblies = AppDomain.CurrentDomain.GetAssemblies().Where(a => a.FullName.Contains(WizardDefinitions)));

        /// <summary>
        /// Returns (Title, Description, Type) tuples. An exact type match skips subclasses of the
        /// attribute. For example, types with Position 2 and 1 come out as 1, then 2.
        /// </summary>
        public IEnumerable<Tuple<string, string, Type>> GetWizards()
        {
            var wizardRootAttributeType = typeof(WizardRootAttribute);

            return wizards ??
                   (wizards =
                    from asm in DefinitionAssemblies
                    from t in asm.GetExportedTypes()
                    from attr in t.GetCustomAttributes(wizardRootAttributeType, false)
                    where attr.GetType() == wizardRootAttributeType
                    let a = new { attr = (WizardRootAttribute)attr, t, asm }
                    where a.attr.Group == this.wizardGroup
                    orderby a.attr.Position
                    select new Tuple<string, string, Type>(a.attr.Title, a.attr.Description, a.t));
        }

        public override Tuple<IWizardDefinition, IPageViewModel> Next()
        {
            IWizardDefinition nextDefinition;
            
            // -1 means no page has been shown yet, so this definition and its first page come
            // first.
            if (CurrentPageIndex == -1)
            {
                return new Tuple<IWizardDefinition, IPageViewModel>(this, First);
            }
            else
            {
                // Passes this definition as "previousDefinition" to the chosen wizard.
                nextDefinition = (WizardDefinitionBase)IoC.GetWizard(this.nextWizardType, "previousDefinition", this);
            }

            return new Tuple<IWizardDefinition, IPageViewModel>(nextDefinition, nextDefinition.First);
        }

        /// <summary>
        /// Only the type is kept; the title and description are ignored.
        /// </summary>
        public void SelectedWizard(Tuple<string, string, Type> wizardType)
        {
            this.nextWizardType = wizardType.Item3;
        }
    }
}
