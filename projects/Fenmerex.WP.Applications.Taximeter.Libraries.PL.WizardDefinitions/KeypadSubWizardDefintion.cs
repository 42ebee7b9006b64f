namespace Fenmerex.WP.Applications.Taximeter.Libraries.PL.WizardDefinitions
{
    using System;
    using System.Collections.Generic;

    using Fenmerex.WP.Applications.Taximeter.Libraries.PL.ViewModels.Pages;
    using Fenmerex.WP.Common.Controls.KeyboardControl.BL.Models;
    using Fenmerex.WP.Common.XCut.Enum;
    using Fenmerex.WP.Frameworks.WizardFramework.Contracts.PL.Pages.Generic;
    using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.WizardDefinitions;

    /// <summary>
    /// The keyboard sub wizard defintion.
    /// </summary>
    public class KeypadSubWizardDefintion : SubWizardDefinitionBase<ParameterEx>
    {
        #region Fields

        /// <summary>
        /// The model.
        /// </summary>
        private ParameterEx _model;

        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="KeypadSubWizardDefintion"/> class.
        /// </summary>
        /// <param name="model">
        /// The model.
        /// </param>
        public KeypadSubWizardDefintion(ParameterEx model)
            : base(model)
        {
            // The model is kept alongside the base copy; only the constructor assigns it, so it is
            // the same instance the keypad step was created with.
            this._model = model;
            // The help section travels as an int on the model, so the sender must set
            // IntEnumHelpFileSection before this runs or the cast yields whatever value the int
            // holds.
            this.HelpFileSection = (EnumHelpFileSection)model.IntEnumHelpFileSection;
        }

        /// <summary>
        /// The implementation must initialise the IPageViewModels for each step (page) in the wizard.
        /// </summary>
        /// <returns>
        /// The pages.
        /// </returns>
        protected override IList<Lazy<IPageViewModel>> InitialisePages()
        {
            // A single keypad page that also ends the step, so finishing it completes the
            // sub-wizard and returns control to the caller.
            return MakeWizard().EndsWithPageOfType<KeyboardPageViewModel>().WithDescription(string.Empty);
        }
    }
}
