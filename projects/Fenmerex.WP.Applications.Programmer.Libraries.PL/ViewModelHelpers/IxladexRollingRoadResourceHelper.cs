/*
 * Provides lookup tables from the vehicle-weight and tyre-size enums to their localized display
 * strings. Both dictionaries are filled per instance when the helper is constructed, so
 * WPResources is read once at that point. Both send their Unknown member to the same wspUnknown
 * text.
 */
using System.Collections.Generic;
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models.Enum;
using Fenmerex.WP.Resources.Properties;

namespace Fenmerex.WP.Applications.Programmer.Libraries.PL.ViewModelHelpers
{
    public class IxladexRollingRoadResourceHelper
    {
        /// <summary>
        /// The weight bands map in order to WPIxladexVehicleWeight1 through 4, so LessThan7500Kg,
        /// for example, shows the second string.
        /// </summary>
        internal Dictionary<EnumIxladexVehicleWeight, string> VehicleWeightResources = new Dictionary<EnumIxladexVehicleWeight, string>()
        {
            { EnumIxladexVehicleWeight.Unknown, WPResources.wspUnknown },
            { EnumIxladexVehicleWeight.LessThan3500Kg, WPResources.WPIxladexVehicleWeight1 },
            { EnumIxladexVehicleWeight.LessThan7500Kg, WPResources.WPIxladexVehicleWeight2 },
            { EnumIxladexVehicleWeight.LessThan16000Kg, WPResources.WPIxladexVehicleWeight3 },
            { EnumIxladexVehicleWeight.GreaterThan16000Kg, WPResources.WPIxladexVehicleWeight4 }
        };

        /// <summary>
        /// The tyre sizes map in listed order to WPIxladexTyreSize1 through 7; LorryTyre1100, for
        /// instance, takes the sixth string.
        /// </summary>
        internal Dictionary<EnumIxladexSelectedTyreSize, string> TyreSizeResources = new Dictionary<EnumIxladexSelectedTyreSize, string>()
        {
            { EnumIxladexSelectedTyreSize.Unknown, WPResources.wspUnknown },
            { EnumIxladexSelectedTyreSize.DieselCarTyre, WPResources.WPIxladexTyreSize1 },
            { EnumIxladexSelectedTyreSize.PetrolVanTyre, WPResources.WPIxladexTyreSize2 },
            { EnumIxladexSelectedTyreSize.DieselLgvTyre, WPResources.WPIxladexTyreSize3 },
            { EnumIxladexSelectedTyreSize.DieselLorryTyre, WPResources.WPIxladexTyreSize4 },
            { EnumIxladexSelectedTyreSize.LorryTyre1260, WPResources.WPIxladexTyreSize5 },
            { EnumIxladexSelectedTyreSize.LorryTyre1100, WPResources.WPIxladexTyreSize6 },
            { EnumIxladexSelectedTyreSize.LorryTyre350, WPResources.WPIxladexTyreSize7 }
        };
    }
}
