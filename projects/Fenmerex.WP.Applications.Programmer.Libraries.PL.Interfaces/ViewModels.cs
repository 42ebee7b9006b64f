/*
 * Declares the Programmer's page view-model contracts, almost all empty interfaces extending
 * IPageViewModel, so they differ only by type identity and anything a page exposes beyond
 * IPageViewModel lives on the implementing class. A page is therefore referred to by its interface
 * type, and renaming or merging two interfaces changes which type every reference names. Only
 * IFixedDistanceControllerViewModel adds a member. ITyreCorrectionViewModel does not extend
 * IPageViewModel, so a tyre-correction row cannot stand where a page view-model is required.
 */
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.PL.Pages.Generic;

namespace Fenmerex.WP.Applications.Programmer.Libraries.PL.Interfaces
{
    // The Programmer's page view-model interfaces, written from their implementers (part 172), the wizard
    // definitions that add them as pages (part 097) and the host's registrations (part 163).
    public interface IBenchTestCrewChartViewModel : IPageViewModel { }
    /// <summary>
    /// The crew-chart and driver-chart bench-test pages are separate types, so an implementer of
    /// one does not satisfy the other.
    /// </summary>
    public interface IBenchTestDriverChartViewModel : IPageViewModel { }
    public interface IBenchTestViewModel : IPageViewModel { }
    public interface ICalibrationWarningViewModel : IPageViewModel { }
    public interface ICanDsrcDataTestViewModel : IPageViewModel { }
    /// <summary>
    /// Each step of the clock test has its own type; adding a step means declaring another
    /// interface like these.
    /// </summary>
    public interface IClockTestActionViewModel : IPageViewModel { }
    public interface IClockTestCheckConnViewModel : IPageViewModel { }
    public interface IClockTestSendToTachoViewModel : IPageViewModel { }
    public interface IClockTestViewModel : IPageViewModel { }
    public interface IDTCInformationViewModel : IPageViewModel { }
    /// <summary>
    /// The Portuguese calculation page is a distinct type from the general calculate page, so both
    /// can exist side by side.
    /// </summary>
    public interface IFenmerexRollingRoadCalculatePortugueseViewModel : IPageViewModel { }
    public interface IFenmerexRollingRoadCalculateViewModel : IPageViewModel { }
    public interface IFenmerexRollingRoadConfirmationViewModel : IPageViewModel { }
    public interface IFenmerexRollingRoadDualAxleVehicleViewModel : IPageViewModel { }
    public interface IFenmerexRollingRoadPrintDetailsViewModel : IPageViewModel { }
    public interface IFenmerexRollingRoadResultsViewModel : IPageViewModel { }
    public interface IFenmerexRollingRoadTaximeterChoiceViewModel : IPageViewModel { }
    /// <summary>
    /// The FixedDistance1 and FixedDistance2 page families mirror each other by name but share no
    /// type, and the Dutch run page exists only in the first family.
    /// </summary>
    public interface IFixedDistance1ConfirmationViewModel : IPageViewModel { }
    public interface IFixedDistance1DutchRunViewModel : IPageViewModel { }
    public interface IFixedDistance1GetWFactorViewModel : IPageViewModel { }
    public interface IFixedDistance1ResultsViewModel : IPageViewModel { }
    public interface IFixedDistance1RunViewModel : IPageViewModel { }
    public interface IFixedDistance2ConfirmationViewModel : IPageViewModel { }
    public interface IFixedDistance2GetWFactorViewModel : IPageViewModel { }
    public interface IFixedDistance2ResultsViewModel : IPageViewModel { }
    public interface IFixedDistance2RunViewModel : IPageViewModel { }
    /// <summary>
    /// Automatic and manual fixed-distance calculation are separate page types.
    /// </summary>
    public interface IIxladexAutomaticFixedDistanceCalculateViewModel : IPageViewModel { }
    public interface IIxladexFixedDistanceConfirmationViewModel : IPageViewModel { }
    public interface IIxladexFixedDistanceResultsViewModel : IPageViewModel { }
    public interface IIxladexLFactorRunListViewModel : IPageViewModel { }
    public interface IIxladexManualFixedDistanceCalculateViewModel : IPageViewModel { }
    public interface IKFactorViewModel : IPageViewModel { }
    public interface ILFactorCalculationPageViewModel : IPageViewModel { }
    public interface ILFactorSelectionViewModel : IPageViewModel { }
    /// <summary>
    /// The PIN and non-PIN read-modify choices are distinct types, as are the group-selection and
    /// read-modify pages below.
    /// </summary>
    public interface IOpenChoiceReadModifyPINViewModel : IPageViewModel { }
    public interface IOpenChoiceReadModifyViewModel : IPageViewModel { }
    public interface IPinFunctionViewModel : IPageViewModel { }
    public interface IReadModifyGroupSelectionViewModel : IPageViewModel { }
    public interface IReadModifyViewModel : IPageViewModel { }
    public interface IRollingRoadControllerViewModel : IPageViewModel { }
    /// <summary>
    /// The French, Hartridge and Ixladex rolling-road sequences each declare their own confirmation
    /// and results types, so they are never interchangeable.
    /// </summary>
    public interface IRollingRoadFrenchAcceptLFactorViewModel : IPageViewModel { }
    public interface IRollingRoadFrenchCalculateViewModel : IPageViewModel { }
    public interface IRollingRoadFrenchConfirmationViewModel : IPageViewModel { }
    public interface IRollingRoadFrenchResultsViewModel : IPageViewModel { }
    public interface IRollingRoadFrenchViewModel : IPageViewModel { }
    public interface IRollingRoadHartridgeConfirmationViewModel : IPageViewModel { }
    public interface IRollingRoadHartridgeResultsViewModel : IPageViewModel { }
    public interface IRollingRoadHartridgeRunViewModel : IPageViewModel { }
    public interface IRollingRoadIxladexAxleConfigurationViewModel : IPageViewModel { }
    public interface IRollingRoadIxladexCalculateViewModel : IPageViewModel { }
    public interface IRollingRoadIxladexConfirmationViewModel : IPageViewModel { }
    public interface IRollingRoadIxladexResultsViewModel : IPageViewModel { }
    public interface IRollingRoadIxladexSubMenuViewModel : IPageViewModel { }
    public interface IRollingRoadIxladexTyreSizeViewModel : IPageViewModel { }
    public interface IRollingRoadIxladexVehicleWeightViewModel : IPageViewModel { }
    public interface IRollingRoadIxladexVerificationViewModel : IPageViewModel { }
    public interface IRpmSensorConfirmationViewModel : IPageViewModel { }
    public interface IRpmSensorRunViewModel : IPageViewModel { }
    /// <summary>
    /// The sensor pair and settings pages are split by sensor variant, each variant with its own
    /// type.
    /// </summary>
    public interface ISensorPair1324ViewModel : IPageViewModel { }
    public interface ISensorPair2400ViewModel : IPageViewModel { }
    public interface ISensorPairDigitalViewModel : IPageViewModel { }
    public interface ISensorSettings1324ViewModel : IPageViewModel { }
    public interface ISensorSettings2400ViewModel : IPageViewModel { }
    public interface ISensorSettings8300ViewModel : IPageViewModel { }
    public interface ISensorSettingsDigitalViewModel : IPageViewModel { }
    /// <summary>
    /// The menu, reset, selection and information pages of the tachograph flow are kept as separate
    /// types.
    /// </summary>
    public interface ITachoProgrammerMenuViewModel : IPageViewModel { }
    public interface ITachoResetViewModel : IPageViewModel { }
    public interface ITachoSelectViewModel : IPageViewModel { }
    public interface ITachographInformationViewModel : IPageViewModel { }
    public interface IWFactorRunListViewModel : IPageViewModel { }
    public interface IWarningMessageViewModel : IPageViewModel { }

    /// <summary>A row of the tyre-correction list (not a page).</summary>
    public interface ITyreCorrectionViewModel { }

    /// <summary>Tells the fixed-distance wizards which page sequence the tachograph and country need.</summary>
    public interface IFixedDistanceControllerViewModel : IPageViewModel
    {
        /// <summary>
        /// This is the one member of these interfaces beyond IPageViewModel; callers holding this
        /// interface get the fixed-distance method type for the first fixed-distance sequence from
        /// it.
        /// </summary>
        EnumFixedDistanceMethodType GetFixedDistance1MethodType();
    }
}
