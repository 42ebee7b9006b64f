/*
 * Wraps one byte as a company activity type, 0 by default; any value from 0 to 255 is accepted
 * without checking.
 */
using Fenmerex.WP.Common.Annex1bDataDefinitions.BaseClasses;
using Fenmerex.WP.Common.Annex1bDataDefinitions.Interfaces;

namespace Fenmerex.WP.Common.Annex1bDataDefinitions
{
    public class CompanyActivityTypeDefinition : MimicType<byte>
    {
        public CompanyActivityTypeDefinition(byte initVal) 
        {
            this.Value = initVal;
        }

        public CompanyActivityTypeDefinition()
        {
            this.Value = 0;
        }
    }
}
