/*
 * Read-only settings for one rolling road: its type and name, test speed, several K, L and
 * correction factors and limits, and two flags. ISettingsDataProvider repeats seven of these
 * members with the same names and types, so changing a type here leaves those seven to be changed
 * as well.
 */
using Fenmerex.WP.Common.XCut.Enum;

namespace Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataModels
{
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
        int CurrentRollingRoadGlobalFactor { get; }
        double CurrentRollingRoadLinearFactor { get; }
        bool CurrentRollingRoadRegisterSpeedSetting { get; }
        bool CurrentRollingRoadIxladexCorrectionFactorEnabled { get; }
    }
}
