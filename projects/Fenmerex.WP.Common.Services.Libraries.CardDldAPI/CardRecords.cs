/*
 * Holds fifteen settable counts and lengths with no logic of its own: two byte values and thirteen
 * ushort values, each zero until something assigns it.
 */
using System.Diagnostics.CodeAnalysis;

namespace Fenmerex.WP.Common.Services.Libraries.CardDldAPI
{
#pragma warning disable SA1600 // Elements should be documented
#pragma warning disable SA1601 // Partial elements should be documented
    /// <summary>
    /// Internal, so only code in the same assembly can create or read these values.
    /// </summary>
    internal class CardRecords
    {
        /// <summary>
        /// As a byte, this per-type count can hold at most 255.
        /// </summary>
        internal byte NoOfEventsPerType { get; set; }

        internal byte NoOfFaultsPerType { get; set; }

        /// <summary>
        /// Each ushort property from here down ranges from 0 to 65535.
        /// </summary>
        internal ushort ActivityStructureLength { get; set; }

        internal ushort NoOfCardVehicleRecords { get; set; }

        internal ushort NoOfCompanyActivityRecords { get; set; }

        internal ushort NoOfCardPlaceRecords { get; set; }

        internal ushort NoOfCalibrationRecords { get; set; }

        internal ushort NoOfGNSSADRecords { get; set; }

        internal ushort NoOfSpecificConditionRecords { get; set; }

        internal ushort NoOfCardVehicleUnitRecords { get; set; }

        internal ushort LengthOfFollowingData { get; set; }

        internal ushort NoOfBorderCrossingRecords { get; set; }

        internal ushort NoOfLoadUnloadRecords { get; set; }

        internal ushort NoOfLoadTypeEntryRecords { get; set; }

        internal ushort VUConfigurationLengthRange { get; set; }
    }
#pragma warning restore SA1600 // Elements should be documented
#pragma warning restore SA1601 // Partial elements should be documented
}
