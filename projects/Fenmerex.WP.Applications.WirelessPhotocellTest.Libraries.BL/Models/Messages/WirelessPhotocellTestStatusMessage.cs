using Fenmerex.WP.Applications.WirelessPhotocellTest.BL.Interfaces.Models.Messages;

namespace Fenmerex.WP.Applications.WirelessPhotocellTest.Libraries.BL.Models.Messages
{
    /// <summary>Provides a message type for communicating wireless photocell test status information.</summary>
    internal class WirelessPhotocellTestStatusMessage : IWirelessPhotocellTestStatusMessage
    {
        /// <summary>Initializes a new instance of the <see cref="WirelessPhotocellTestStatusMessage" /> class.</summary>
        /// <param name="testInProgress">
        ///     <c>True</c> if a wireless photocell test is in progress; <c>false</c> otherwise.
        /// </param>
        /// <param name="testPassed">
        ///     <c>True</c> if the last wireless photocell test passed; <c>false</c> otherwise.
        /// </param>
        /// <param name="pulsesCaptured">Indicates how many pulses have been captured.</param>
        internal WirelessPhotocellTestStatusMessage(bool testInProgress, bool testPassed, byte pulsesCaptured)
        {
            // Instances are built only inside this assembly, so every published status comes from
            // the test model. Values are fixed at construction and the setters are private, so a
            // subscriber always sees the state as of the moment it was published.
            TestInProgress = testInProgress;
            TestPassed = testPassed;
            // A byte limits the count to 0 to 255. The model never publishes more than
            // REQUIRED_PULSES here, and the final message always carries that constant whatever
            // was actually captured.
            PulsesCaptured = pulsesCaptured;
        }

        /// <summary>Gets a value indicating whether a wireless photocell test is in progress.</summary>
        /// <value><c>True</c> if a wireless photocell test is in progress; <c>false</c> otherwise.</value>
        public bool TestInProgress { get; private set; }

        /// <summary>Gets a value indicating whether the last wireless photocell test passed.</summary>
        /// <value><c>True</c> if the last wireless photocell test passed; <c>false</c> otherwise.</value>
        public bool TestPassed { get; private set; }

        /// <summary>Gets the number of pulses captured by the wireless photocell test.</summary>
        /// <value>The number of pulses captured by the wireless photocell test.</value>
        public byte PulsesCaptured { get; private set; }
    }
}
