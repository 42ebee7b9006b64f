namespace Fenmerex.WP.Common.XCut.Enum
{
    /// <summary>
    ///     Contains all supported fixed distance methods
    /// </summary>
    public enum EnumFixedDistanceMethodType
    {
        /// <summary>
        ///     Fixed Distance 1
        /// </summary>
        FixedDistance = 1,

        /// <summary>
        ///     Fixed distance method for Swedish radio style testers
        /// </summary>
        FixedDistanceSwedenRadioStyle,

        /// <summary>
        ///     Fixed distance method for Swedish non-radio style testers
        /// </summary>
        FixedDistanceSwedishNonRadioStyle,

        /// <summary>
        ///     Fixed Distance method for Dutch testers
        /// </summary>
        FixedDistanceDutchStyle,

        /// <summary>
        ///     Fixed Distance method for Ixladex testers
        /// </summary>
        FixedDistanceIxladexStyle,

        /// <summary>
        /// Fixed distance method for Danish style testers
        /// </summary>
        FixedDistanceDanishStyle,
        Analogue = 7,
        BGL = 8,
        CalibrateFromRateTest = 9,
        China = 10,
        DIL_All = 11,
        DefinedAndCompare = 12,
        Dutch = 13,
        EC = 14,
        FixedDistance1Dutch = 15,
        FixedDistance1Dutch2400 = 16,
        FixedDistance1DutchRadio = 17,
        FixedDistance1Korea = 18,
        FixedDistance1Skip = 19,
        FixedDistanceWUsingAlreadyRecordedSynchronisedTrip = 20,
        FixedDistanceWUsingAlreadyRecordedTrip = 21,
        FixedDistanceWUsingDistanceCount = 22,
        FixedDistanceWUsingDistanceCountSynchronisedTrip = 23,
        FixedDistanceWUsingSpecificRunLength = 24,
        FourRunMethodNonSwedish = 25,
        FourRunMethodSwedish = 26,
        HandHeld = 27,
        HighVoltage = 28,
        Intellitachs = 29,
        Italy = 30,
        IxladexFixedDistance = 31,
        MobileDevice = 32,
        NonRadioDIL_KFactorEntered = 33,
        NotRadio_DIL_MidKFactor = 34,
        Pulse2 = 35,
        RadioKIL_Any = 36,
        RecordAndCalibrate = 37,
        RecordAndCompare = 38,
        Staged = 39,
        StagedCurrent = 40,
        Standard = 41,
        Strip = 42,
        Sweden = 43,
        SwedishNonRadio = 44,
        Switzerland = 45,
        SwitzerlandRadioStyle = 46,
        TT = 47,
        TwoRunMethod = 48,
        UKCheckWFactor = 49,
        MK_3p1_SCANIA = 50,
        MK_3p1_SWED_NON_RADIO = 51,
        MK_3p1_SWED_RADIO = 52,
        MK_3p1_VALEO = 53,
        MK_3p2_IXLADEX = 54,
    }
}
