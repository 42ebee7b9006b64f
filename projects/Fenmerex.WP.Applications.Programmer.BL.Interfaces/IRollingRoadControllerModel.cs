using System.Collections.Generic;
using Fenmerex.WP.Common.Attributes;

namespace Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models
{
    /// <summary>
    /// Rolling Road Controller Model Interface
    /// </summary>
    public interface IRollingRoadControllerModel
    {
        /// <summary>
        /// Gets the wizards.
        /// </summary>
        /// <returns></returns>
        IEnumerable<ITypeAttributePair<RollingRoadAttribute>> GetWizards();

        /// <summary>
        /// Determines the rolling road type and launch wizard.
        /// </summary>
        void DetermineRollingRoadTypeAndLaunchWizard();

        /// <summary>
        /// Disposes this instance.
        /// </summary>
        void Dispose();
    }
}
