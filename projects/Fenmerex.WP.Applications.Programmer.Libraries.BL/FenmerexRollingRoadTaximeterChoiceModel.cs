/*
 * Holds the values chosen on the rolling-road taximeter step (a correction factor, a track value
 * and a next-wizard name) and starts the following wizard. LaunchNextWizard scans the wizards that
 * carry a RollingRoadAttribute for names equal to the given text. Each match is resolved to a
 * concrete type for the current tachograph and country from the settings provider, and a chain
 * message carrying the supplied model is published for it.
 */
namespace Fenmerex.WP.Applications.Programmer.Libraries.BL.Models
{
    using System;
    using System.Collections.Generic;

    using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models;
    using Fenmerex.WP.Applications.Programmer.Libraries.BL.Models.Messages;
    using Fenmerex.WP.Common.Attributes;

    using Caliburn.Micro;
    using Fenmerex.MkIII.Applications.Programmer.DA.Interfaces.DataProviders;
    using System.Collections;
    using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models.Messages;
    using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
    using System.Diagnostics;

    /// <summary>
    /// Fenmerex model supporting the rolling road taximeter choice. This model holds the
    /// L Factor correction factor and launches the next rolling road wizard.
    /// </summary>
    public class FenmerexRollingRoadTaximeterChoiceModel : Applications.Programmer.BL.Interfaces.Models.IFenmerexRollingRoadTaximeterChoiceModel
    {

        #region Fields
        private ISettingsDataProvider myDataProvider;
        private double correctionFactor;
        private string _nextWizardAttrName;
        private double lFactorTrackValue;
        #endregion Fields
        /// <summary>
        /// Constructor.
        /// </summary>
        public FenmerexRollingRoadTaximeterChoiceModel(ISettingsDataProvider model)
        {
            // The provider is read only when a wizard is launched, so the tachograph and country
            // in effect at that moment decide the resolved type.
            myDataProvider = model;
        }
        #region ICorrectionFactorModel Members
        public double LFactorCorrectionFactor
        {
            get => correctionFactor;
            set => correctionFactor = value;
        }
        public string NextWizardAttrName
        {
            get => _nextWizardAttrName;
            set => _nextWizardAttrName = value;
        }
        #endregion
        #region ICorrectionFactorViewModelData Members

        public double LFactorTrackValue
        {
            get
            {
                return lFactorTrackValue;
            }
            set
            {
                Trace.WriteLine("value" + value);
                lFactorTrackValue = value;
            }
        }

        #endregion
        #region Helper methods

        private IEnumerable<Applications.Programmer.BL.Interfaces.Models.ITypeAttributePair<RollingRoadAttribute>> GetWizards()
        {
            return WizardLocater.GetWizardsWithAttribute<RollingRoadAttribute>(null);
        }

        private void NextWizard(string wizardText, Type wizardType, Applications.Programmer.BL.Interfaces.Models.ICorrectionFactorModel chainedModel)
        {
            // A matching wizard without a target type is skipped silently.
            if (wizardType == null) return;


            Type rrrType = WizardLocater.LocateFor(
                            wizardType,
                            myDataProvider.CurrentTacograph,
                            myDataProvider.CurrentCountry.Description);

            // Nothing is opened here; publishing this message, with the auto-advance flag and
            // chained model, is the only effect.
            EA.Publish(new RollingRoadMenuChainNextWizardWithModelMessage(rrrType, true, chainedModel));

        }

        public void LaunchNextWizard(string wizardText, Applications.Programmer.BL.Interfaces.Models.ICorrectionFactorModel chainedModel)
        {
            IEnumerable<ITypeAttributePair<RollingRoadAttribute>> wizards = GetWizards();
            // The name comparison is exact and case-sensitive. Every match publishes its own
            // message, so duplicate names publish several messages, and no match publishes
            // nothing.
            foreach (var wa in wizards)
            {
                if (wa.Attribute.Name == wizardText)
                {
                    NextWizard(wa.Attribute.Name, wa.TargetType, chainedModel);
                }
            }
        }
        #endregion Helper methods
    }
}
