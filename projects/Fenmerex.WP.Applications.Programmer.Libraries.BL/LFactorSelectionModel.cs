/*
 * Holds a single settable ParameterEx for the L factor and has no behavior of its own.
 */
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models;
using Fenmerex.WP.Common.Controls.KeyboardControl.BL.Models;

namespace Fenmerex.WP.Applications.Programmer.Libraries.BL.Models
{
    public class LFactorSelectionModel : ILFactorSelectionModel
    {
        public LFactorSelectionModel()
        {
        }

        public ParameterEx LFactorParameter { get; set; }
    }
}
