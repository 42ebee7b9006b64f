namespace Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models
{
    /// <summary>
    /// Interface definition for the Rolling Road Taximeter Choice Model 
    /// </summary>
    public interface IFenmerexRollingRoadTaximeterChoiceModel : ICorrectionFactorModel, IChainedModel
    {
        #region Properties

        /// <summary>
        /// Gets/sets the NextWizardAttrName
        /// </summary>
        string NextWizardAttrName { get; set; }

        #endregion


        /// <summary>
        /// Method to Launch Next Wizard Specified
        /// </summary>
        /// <param name="wizardText">The wizard text</param>
        /// <param name="chainedModel">The model to chain</param>
        void LaunchNextWizard(string wizardText, ICorrectionFactorModel chainedModel);
    }
}
