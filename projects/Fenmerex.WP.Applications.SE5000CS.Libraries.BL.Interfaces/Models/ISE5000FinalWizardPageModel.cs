namespace Fenmerex.WP.Applications.SE5000CS.Libraries.BL.Interfaces.Models
{
    /// <summary>
    /// Model of the last page of the create-new-configuration wizard (written from its implementer in part 183,
    /// SE5000FinalWizardPageModel, which holds no data).
    /// </summary>
    public interface ISE5000FinalWizardPageModel
    {
    }
}
