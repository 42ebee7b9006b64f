/*
 * Names equipment kinds as byte codes 0 to 22, each with its own number and no gaps; a byte above
 * 22 still casts to this type but matches no name.
 */
using System;
namespace Fenmerex.WP.Common.XCut.Enum
{
    public enum EnumEquipmentType : byte
    {
        ReservedRfu = 0,
        DriverCard = 1,
        WorkshopCard = 2,
        ControlCard = 3,
        CompanyCard = 4,
        ManufacturingCard = 5,
        WPVehicleUnit = 6,
        WPMotionSensor = 7,
        GnssFacility = 8,
        RemoteCommunicationsModuleDsrcVu = 9,
        ItsInterfaceModule = 10,
        WPPlaque = 11,
        M1N1Adaptor = 12,
        EuropeanRootCaErca = 13,
        MemberStateCaMrca = 14,
        WPExternalGNSSConnection = 15,
        WPUnusedMeaningSealPositionNoUsed = 16,
        /// <summary>
        /// These prefixed names have numbers apart from the like-named members above, so the two
        /// never compare equal.
        /// </summary>
        EnumEquipTypeDriverCard = 17,
        EnumEquipTypeK2Sensor = 18,
        EnumEquipTypeMotionSensor = 19,
        EnumEquipTypeTachographVu = 20,
        EnumEquipTypeWorkshopCard = 21,
        Unspecified = 22,
    }
}
