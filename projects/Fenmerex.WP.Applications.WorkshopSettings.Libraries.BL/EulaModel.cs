/*
 * Forwards the EULA checks, EULA approval and startup reconfiguration to the injected registry
 * data provider, and tests the current Windows user name.
 */
using System;
using Fenmerex.WP.Applications.WorkshopSettings.BL.Interfaces.Models;
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.Interfaces.DataProviders;

namespace Fenmerex.WP.Applications.WorkshopSettings.Libraries.BL.Models
{
    public class EulaModel : IEulaModel
    {
        private readonly IRegistryDataProvider registryDataProvider;
        
        public EulaModel(IRegistryDataProvider registryDataProvider)
        {
            this.registryDataProvider = registryDataProvider;
        }

        public bool IsStandardUser()
        {
            // The == comparison is ordinal and case-sensitive, so only the exact name "Operator"
            // counts; "operator" gives false.
            return Environment.UserName == "Operator";
        }

        public bool IsEulaSigned()
        {
            return registryDataProvider.IsEulaSigned();
        }

        public bool UpdateEulaApproved()
        {
            return registryDataProvider.UpdateEulaApproved();
        }

        public bool ReconfigureStartUp()
        {
            return registryDataProvider.ReconfigureStartUp();
        }
    }
}
