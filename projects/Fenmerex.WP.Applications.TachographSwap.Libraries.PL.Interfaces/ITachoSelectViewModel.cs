using Fenmerex.WP.Common.Controls.MKIIIButtonLib.Models;

namespace Fenmerex.WP.Applications.TachographSwap.Libraries.PL.Interfaces
{
    /// <summary>
    /// The page that identifies the connected tachograph.
    /// </summary>
    public interface ITachoSelectViewModel
    {
        /// <summary>The tachograph picked from the menu (TachoSelectView hands on the pressed option).</summary>
        void OptionSelected(CustomMenuButton selectedOption);
    }
}
