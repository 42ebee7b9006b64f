/*
 * Wraps a TDesSessionKeyDefinition: by default a new one holding two 8-byte key parts, otherwise
 * the caller's key object itself, not a copy.
 */
using Fenmerex.WP.Common.Annex1bDataDefinitions.BaseClasses;

namespace Fenmerex.WP.Common.Annex1bDataDefinitions
{
    public class SensorInstallationSecDataDefinition : MimicType<TDesSessionKeyDefinition>
    {
        public SensorInstallationSecDataDefinition()
        {
            Value = new TDesSessionKeyDefinition();
        }

        public SensorInstallationSecDataDefinition(TDesSessionKeyDefinition initVal)
        {
            Value = initVal;
        }
    }
}
