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
        // The names the fixed-distance models (FixedDistance1Model, FixedDistance2Model) give as their method and the
        // wizard definitions switch on, for the methods above: each model's switch and its definition's list the same
        // methods (the default; the radio and non-radio tachographs of the country that splits them, the non-radio one
        // asking for the existing W-factor first; then the Dutch and Ixladex ones), and every name here reaches a page
        // sequence in both definitions. The other names keep numbers of their own.
        Analogue = 7,
        BGL = 8,
        CalibrateFromRateTest = FixedDistanceIxladexStyle,
        China = 10,
        DIL_All = 11,
        DefinedAndCompare = FixedDistanceSwedishNonRadioStyle,
        Dutch = FixedDistanceDutchStyle,
        EC = FixedDistance,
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
        Italy = FixedDistanceIxladexStyle,
        IxladexFixedDistance = FixedDistanceIxladexStyle,
        MobileDevice = 32,
        NonRadioDIL_KFactorEntered = 33,
        NotRadio_DIL_MidKFactor = 34,
        Pulse2 = 35,
        RadioKIL_Any = 36,
        RecordAndCalibrate = FixedDistance,
        RecordAndCompare = FixedDistanceSwedenRadioStyle,
        Staged = FixedDistance,
        StagedCurrent = FixedDistanceSwedenRadioStyle,
        Standard = FixedDistanceDutchStyle,
        Strip = 42,
        Sweden = FixedDistanceDutchStyle,
        SwedishNonRadio = FixedDistanceSwedishNonRadioStyle,
        Switzerland = FixedDistanceSwedishNonRadioStyle,
        SwitzerlandRadioStyle = FixedDistanceSwedenRadioStyle,
        TT = 47,
        TwoRunMethod = 48,
        UKCheckWFactor = 49,
        MK_3p1_SCANIA = FixedDistance,
        MK_3p1_SWED_NON_RADIO = FixedDistanceSwedishNonRadioStyle,
        MK_3p1_SWED_RADIO = FixedDistanceSwedenRadioStyle,
        MK_3p1_VALEO = FixedDistanceDutchStyle,
        MK_3p2_IXLADEX = FixedDistanceIxladexStyle,
    }
}
