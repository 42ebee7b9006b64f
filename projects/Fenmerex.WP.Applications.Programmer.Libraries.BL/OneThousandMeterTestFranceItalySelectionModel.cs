#region

using System;
using System.Collections.Generic;
using Caliburn.Micro;
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models;
using Fenmerex.WP.Applications.Programmer.Libraries.BL.Models.Messages;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.PL.WizardDefinitions;

#endregion

namespace Fenmerex.WP.Applications.Programmer.Libraries.BL.Models
{
    /// <summary>
    /// Model that decides what wizards to run in a France or Italy 1000m test
    /// </summary>
    public sealed partial class OneThousandMeterTestFranceItalySelectionModel : IOneThousandMeterTestSelectionModel
    {
        /// <summary>
        /// The model which will be used for displaying the menu items.
        /// </summary>
        private readonly ITachoSelectModel tachoSelect;

        /// <summary>
        /// The menu grouping name, so we don't overlap groups for testing menus.
        /// </summary>
        private readonly string groupName;

        /// <summary>
        /// Initializes a new instance of the <see cref="OneThousandMeterTestFranceItalySelectionModel"/> class.
        /// </summary>
        /// <param name="tachoSelect">The tacho select model, so we know what type of tachograph we're dealing with.</param>
        /// <param name="groupName">The group name, so we don't overlap mutually exclusive testing menus.</param>
        public OneThousandMeterTestFranceItalySelectionModel(ITachoSelectModel tachoSelect, string groupName)
        {
            // Neither argument is null-checked; a null tachoSelect only fails later when
            // GetTachoType is called.
            this.tachoSelect = tachoSelect;
            this.groupName = groupName;
        }

        /// <summary>
        /// Gets the group name.
        /// </summary>
        public string GroupName
        {
            get { return groupName; }
        }

        /// <summary>
        /// Gets the menu options. I.e. return a collection of wizard types and custom attributes attached to those wizards. The viewmodel will
        /// then use this to update the menu buttons.
        /// </summary>
        public IEnumerable<ITypeAttributePair<Common.Attributes.TachoMenuAttribute>> GetMenuOptions()
        {
            // Returns every wizard carrying TachoMenuAttribute, with no filtering by tachograph
            // type or group.
            return WizardLocater.GetWizardsWithAttribute<Common.Attributes.TachoMenuAttribute>(typeof(IWizardDefinition));
        }

        /// <summary>
        /// Gets the tacho type. The model can, depending on the task it needs to accomplish, request the type of tachograph being tested. This is called
        /// whenever the menu model changes selection.
        /// </summary>
        public Libraries.DA.Interfaces.DataModels.ITachoType GetTachoType()
        {
            return tachoSelect.GetTachoTypeFromDB();
        }

        /// <summary>
        /// The buttons which should be turned off (for some reason) for certain tachographs. Not required.
        /// </summary>
        public Dictionary<string, List<int>> ButtonsToDisable
        {
            // Null means no buttons are disabled, so callers must handle a null dictionary.
            get { return null; }
        }

        /// <summary>
        /// Go to the next wizard.
        /// </summary>
        /// <param name="wizardText">The wizard text.</param>
        /// <param name="wizardType">Type of the wizard.</param>
        public void NextWizard(string wizardText, Type wizardType)
        {
            // The same culture is used for both France and Italy when locating the wizard.
            var ci = "fr-FR";

            // GetTachoType reads from the database every time a wizard is chosen.
            var selectedType = WizardLocater.LocateFor(wizardType, GetTachoType(), ci);

            // autoAdvance is always true, so the chosen wizard starts without a further
            // confirmation step.
            Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions.EA.Publish(new OneThousandMeterTestChainNextWizardMessage(selectedType, true));
        }
    }
}
