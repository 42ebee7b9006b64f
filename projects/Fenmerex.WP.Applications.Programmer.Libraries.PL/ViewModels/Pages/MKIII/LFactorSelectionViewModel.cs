/*
 * Wizard page for entering an L-Factor, either by typing it on a keyboard sub-wizard or by
 * computing it in a calculator sub-wizard. Neither action opens a view itself: each publishes a
 * message on the EA event aggregator. The imported model supplies the L-Factor parameter that both
 * paths read.
 */
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models;
using Fenmerex.WP.Applications.Programmer.Libraries.BL.Models;
using Fenmerex.WP.Applications.Programmer.Libraries.PL.Interfaces;
using Fenmerex.WP.Applications.Programmer.Libraries.PL.Messages;
using Fenmerex.WP.Common.Controls.KeyboardControl.BL.Models;
using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
using Fenmerex.WP.Common.Helpers.UI_Utils;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.ViewModels.Pages.Generic;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Enums;
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Controls;

namespace Fenmerex.WP.Applications.Programmer.Libraries.PL.ViewModels.Pages.MKIII
{
    /// <summary>
    /// ViewModel for LFactorSelection
    /// </summary>
    [Export(typeof(LFactorSelectionViewModel))]
    public sealed class LFactorSelectionViewModel : PageViewModel, ILFactorSelectionViewModel
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="model">The L-Factor selection model</param>
        [ImportingConstructor]
        public LFactorSelectionViewModel(ILFactorSelectionModel model)
        {
            this.Model = model;
        }

        #region | Properties            |

        private ILFactorSelectionModel Model { get; set; }

        #endregion

        #region | ILFactorSelectionViewModel Implementation|

        /// <summary>
        /// Show keyboard to input L-Factor numerically
        /// </summary>
        public void LFactorNumerical()
        {
            // The model's parameter object itself goes into the keyboard sub-wizard message, so
            // the keyboard works on that same parameter.
            EA.Publish(new InvokeKeyboardSubWizardMessage(this.Model.LFactorParameter));
        }

        /// <summary>
        /// Show calculator to compute the L-Factor
        /// </summary>
        public void LFactorCalculator()
        {
            int defaultValue = 0;
            // The cast needs the parameter to be the concrete Parameter type. If DefaultContent is
            // not an integer, TryParse leaves defaultValue at 0, so "12" gives 12 and "abc" gives
            // 0.
            int.TryParse(((Parameter)this.Model.LFactorParameter).DefaultContent, out defaultValue);
            // The calculator is seeded from the parameter's default content rather than a live
            // value. LFactorApplied copies whether Enter was pressed on the parameter.
            LFactorCalculationModel model = new LFactorCalculationModel()
            {
                LFactor = defaultValue,
                LFactorApplied = this.Model.LFactorParameter.EnterPressed
            };
            EA.Publish(new InvokeLFactorCalculationSubWizardMessage(model));
        }

        #endregion
    }
}
