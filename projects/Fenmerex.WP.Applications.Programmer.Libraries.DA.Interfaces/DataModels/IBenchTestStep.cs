using System.Timers;
using Fenmerex.WP.Common.XCut.Enum;

namespace Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataModels
{
    /// <summary>
    /// One bench test step: expected and actual values, tolerance, timing and display text.
    /// </summary>
    public interface IBenchTestStep
    {
        int UpButton { get; }
        int DownButton { get; }
        int JumpButton { get; }
        int UnitFactor { get;  }
        double ExpectedValue { get; set; }
        /// <summary>
        /// When IsTolerancePercentage is set, this is a percentage of the expected value.
        /// </summary>
        double Tolerance { get; } // How accurate should we expect this test to be in the false / true column
        bool IsTolerancePercentage { get; } // How accurate should we expect this test to be in percentage
        double ActualValue { get; set; } // The value that this test step actually measured
        bool IsStepValidationVisible { get; } // Ignore this test steps validation
        /// <summary>
        /// Time is in milliseconds, so 2000 means two seconds.
        /// </summary>
        int Time { get; set; } // The duration of this test step ( In miliseconds )
        bool IsClearScreenRequired { get; } // Clear the screen before doing this step
        /// <summary>
        /// Steps skipped when validation passes; zero moves on to the next step.
        /// </summary>
        int StepsToSkip { get; } // No. of Steps to skip to if the evaluation passes
        int SpeedScaleFilter { get;} // Sets the value for filter on speed for bench test
        string TextTemplate { get; } // The translated display hints
        string[] TextParams { get; } // The test to use extracted from the Display Hint type 4
        int TextPositionIndex { get; } // The 0 based index of the display hint type 4 that contains the test
        EnumBenchTestCommand Command { get; } // The command to request for calibrations that match commands : DigitalTestConstants
        string[] CommandParams { get; } // A list of parameters to use with the command
        bool IsUserActionRequired { get; } // Is a user activity required to start the Displayed Values ( function verify )
        /// <summary>
        /// Compares the actual value with the expected value within the tolerance.
        /// </summary>
        bool Verify();
        double GetDeviation();
        string ActualTextValue { get; set; } // The value this test actually measured
        int OutputGroup { get; }
        bool ExplicitMove { get; set; }
        bool DutyStepType { get; }
        bool IsPossibleAutoDutyStep { get; }  //only tachos with K-Line & CAN have the possibility for auto-reset
        bool StopPulses { get; set; }

        /// <summary>
        /// Error code reported for this step.
        /// </summary>
        byte ErrorCode { get; }
        bool BeepOnTimerExpired { get; set; }
    }
}
