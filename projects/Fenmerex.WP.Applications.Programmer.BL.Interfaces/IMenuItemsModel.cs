using System;
using System.Collections.Generic;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Common.Attributes;

namespace Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models
{
    /// <summary>
    /// Menu Items Model Interface
    /// </summary>
    public interface IMenuItemsModel
    {
        /// <summary>
        /// Gets the menu options.
        /// </summary>
        /// <returns></returns>
        IEnumerable<ITypeAttributePair<TachoMenuAttribute>> GetMenuOptions();

        /// <summary>
        /// Gets the tacho type.
        /// </summary>
        /// <returns></returns>
        ITachoType GetTachoType();

        /// <summary>
        /// Gets the buttons to disable.
        /// </summary>
        Dictionary<string, List<int>> ButtonsToDisable { get; }

        /// <summary>
        /// Moves to the next wizard.
        /// </summary>
        /// <param name="wizardText">The wizard text.</param>
        /// <param name="wizardType">The wizard type.</param>
        void NextWizard(string wizardText, Type wizardType);
    }
}
