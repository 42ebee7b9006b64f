namespace Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models.Messages
{
    /// <summary>
    /// the L factor value  message
    /// </summary>
    public interface ILFactorCalcMessage
    {
        /// <summary>
        /// the L factor value
        /// </summary>
        int LFactorValue { get; }
    }
}
