/*
 * Message carrying one integer L factor, set in the constructor and read-only to other classes.
 */
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models.Messages;

namespace Fenmerex.WP.Applications.Programmer.Libraries.BL.Models.Messages
{
    public sealed class LFactorCalcMessage : ILFactorCalcMessage
    {
        public LFactorCalcMessage(int value)
        {
            LFactorValue = value;
        }

        #region ILFactorCalcMessage
        public int LFactorValue { get; private set; }
        #endregion
    }
}
