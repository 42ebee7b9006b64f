/*
 * Keeps the registration number as raw bytes beside a code page byte, in the same shape as
 * INameDefinition.
 */
using System;

namespace Fenmerex.WP.Common.Annex1bDataDefinitions.Interfaces
{
    internal interface IVehicleRegistrationNumberDefinition
    {
        Byte CodePage { get; set; }
        Byte[] VehicleRegNumber { get; set; }
    }
}
