using Fenmerex.WP.Frameworks.WizardFramework.Contracts.Messages;

namespace Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models.Messages
{
    // Declared in no part: the model messages whose implementers (part 001) and handlers (parts 097, 172) look
    // for them in this namespace. None has members beyond what its base gives.

    /// <summary>Chains from the rolling-road menu to the chosen rolling-road wizard.</summary>
    public interface IRollingRoadMenuChainNextWizardMessage : IChainNextWizardMessage
    {
    }

    /// <summary>The rolling-road chain that hands its model on to the next wizard.</summary>
    public interface IRollingRoadMenuChainNextWizardWithModelMessage : IRollingRoadMenuChainNextWizardMessage
    {
    }

    /// <summary>The rolling road has been sent its parameters.</summary>
    public interface IRollingRoadParametersSentMessage
    {
    }

    /// <summary>The Ixladex fixed-distance run has released its comms.</summary>
    public interface IIxladexFixedDistanceCleanUpCompleteMessage
    {
    }
}
