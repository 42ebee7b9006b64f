namespace Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models
{
    /// <summary>
    /// Declared in no part: marks a model handed on along a wizard chain (CorrectionFactorModel,
    /// the taximeter choice model). Its users need no members.
    /// </summary>
    public interface IChainedModel
    {
    }
}
