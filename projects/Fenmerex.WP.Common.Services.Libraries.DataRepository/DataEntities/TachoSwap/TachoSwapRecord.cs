using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Fenmerex.WP.Common.Services.Libraries.DataRepository.DataEntities.TachoSwap
{
    /// <summary>
    /// The identification read from the source tachograph of a swap, with its RDIs (missing from the first commit;
    /// written from DataDbContext, TachoSwapRepository and the model in migration OPT1167AddTachoSwap).
    /// </summary>
    public class TachoSwapRecord
    {
        /// <summary>Key: the source tachograph.</summary>
        [Key]
        public string SourceTacho { get; set; }

        [Required]
        public string SystemNameOrEngineType { get; set; }

        [Required]
        public string SerialNumber { get; set; }

        [Required]
        public string VRN { get; set; }

        [Required]
        public string ChassisIdentification { get; set; }

        [Required]
        public string VehicleManufacturerECUSoftwareNumber { get; set; }

        [Required]
        public string VehicleManufacturerECUHardwareNumber { get; set; }

        [Required]
        public string VWECUHardwareVersionNumber { get; set; }

        [Required]
        public string ApplicationSoftwareIdentification { get; set; }

        [Required]
        public string VehicleManufacturerSparePartNumber { get; set; }

        public List<TachoRDI> TachoRDIEntities { get; set; } = new List<TachoRDI>();
    }
}
