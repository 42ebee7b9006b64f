/*
 * Read-only view of the current rolling road's settings: its type, name, test speed, K and
 * multiplication factors, L-error and measurement limits, discard percentage, and auto-correction
 * threshold and factor. No property has a setter, so consumers cannot change any of them through
 * this interface.
 */
namespace Fenmerex.WP.Applications.Taximeter.Libraries.DA.Interfaces.DataModels
{
    using Fenmerex.WP.Common.XCut.Enum;

    /// <summary>
    /// The current rolling road's details (implemented by RollingRoadDetails, part 175).
    /// </summary>
    public interface IRollingRoadDetails
    {
        EnumRollingRoadType RollingRoadTypeId { get; }

        string RollingRoadName { get; }

        short CurrentRollingRoadTestSpeed { get; }

        int CurrentRollingRoadKFactor { get; }

        int CurrentRollingRoadMultiplicationFactor { get; }

        int CurrentRollingRoadMaxLError { get; }

        int CurrentRollingRoadNumLMeasures { get; }

        int CurrentRollingRoadMaxDiscardPercentage { get; }

        int CurrentRollingRoadLFactAutoCorrThresh { get; }

        double CurrentRollingRoadAutoCorrFact { get; }
    }
}
