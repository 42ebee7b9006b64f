using Fenmerex.WP.Common.Controls.KeyboardControl.BL.Models;

namespace Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models
{
    /// <summary>
    /// LFactor Selection Model Interface
    /// </summary>
    public interface ILFactorSelectionModel
    {
        /// <summary>
        /// gets and sets the LFactorParameter parameter
        /// </summary>
        ParameterEx LFactorParameter { get; set; }
    }
}
