using System;
using System.Diagnostics;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataModels;
using Enum = Fenmerex.WP.Common.XCut.Enum;

namespace Fenmerex.WP.Applications.Programmer.Libraries.DA.DataModels
{
    /// <summary>
    /// Holds one step of a bench test: the text to show, the command to run with its parameters,
    /// and the expected and actual values used by Verify to judge the step against its tolerance.
    /// </summary>
    public class BenchTestStep : IBenchTestStep
    {
        /// <summary>
        /// The main constructor for the bench test step which defines the integral variables and main properties like
        /// text template and parameters, text position index, command, command params.
        /// </summary>
        /// <param name="textTemplate">The text template composed of storyline and parameters in the format of '@1@2...' where '@1' represents the parameter with a Priority Number 1.</param>
        /// <param name="textParams">The text paramers in the form of resource codes.</param>
        /// <param name="textPositionIndex">The text position index.</param>
        /// <param name="command">The command.</param>
        /// <param name="commandParams">The command params.</param>
        /// <param name="expectedValue">The expected value.</param>
        /// <param name="actualValue">The actual value.</param>
        /// <param name="isUserActionRequired">if set to <c>true</c> [is user action required].</param>
        /// <param name="upButton">The up button.</param>
        /// <param name="downButton">The down button.</param>
        /// <param name="jumpButton">The jump button.</param>
        /// <param name="unitFactor">The unit factor.</param>
        /// <param name="tolerance">The tolerance.</param>
        /// <param name="isTolerancePercentage">if set to <c>true</c> [is tolerance percentage].</param>
        /// <param name="isStepValidationVisible">if set to <c>true</c> [is step validation visible].</param>
        /// <param name="time">The time.</param>
        /// <param name="isClearScreenRequired">if set to <c>true</c> [is clear screen required].</param>
        /// <param name="stepsToSkip">The steps to skip.</param>
        /// <param name="speedScaleFilter">The speed scale filter.</param>
        /// <param name="outputGroup">The output group.</param>
        /// <param name="actualTextValue">The actual text value.</param>
        /// <param name="explicitMove">if set to <c>true</c> [explicit move].</param>
        /// <param name="dutyStepType">if set to <c>true</c> [duty step type].</param>
        /// <param name="isPossibleAutoDutyStep">if set to <c>true</c> [is possible auto duty step].</param>
        /// <param name="errorCode">The error code.</param>
        /// <param name="stopPulses">if set to <c>true</c> [stop pulses].</param>
        /// <param name="beepOnTimerExpired">if set to <c>true</c> [beep on timer expired].</param>
        public BenchTestStep(string textTemplate,
                                    string[] textParams = null,
                                    int textPositionIndex = 0,
                                    Enum.EnumBenchTestCommand command = Enum.EnumBenchTestCommand.None,
                                    string[] commandParams = null,
                                    double expectedValue = 0,
                                    int actualValue = 0,
                                    bool isUserActionRequired = false,
                                    int upButton = 0,
                                    int downButton = 0,
                                    int jumpButton = 0,
                                    int unitFactor = 1,
                                    double tolerance = 0,
                                    bool isTolerancePercentage = false,
                                    bool isStepValidationVisible = false,
                                    int time = 0,
                                    bool isClearScreenRequired = false,
                                    int stepsToSkip = 0,
                                    int speedScaleFilter = 0,
                                    int outputGroup = 0,
                                    string actualTextValue = "",
                                    bool explicitMove = false,
                                    bool dutyStepType = false,
                                    bool isPossibleAutoDutyStep = false,
                                    byte errorCode = 0,
                                    bool stopPulses = false,
                                    bool beepOnTimerExpired = false)
        {
            //Default properties
            this.TextTemplate = textTemplate;
            // The arrays are stored as passed and not copied, so a caller that changes an array
            // afterwards also changes this step.
            this.TextParams = textParams;
            this.TextPositionIndex = textPositionIndex;
            this.Command = command;
            this.CommandParams = commandParams;
            this.IsUserActionRequired = isUserActionRequired;
            this.UpButton = upButton;
            this.DownButton = downButton;
            this.JumpButton = jumpButton;
            this.UnitFactor = unitFactor;
            // ExpectedValue and ActualValue stay settable after construction because the measured
            // value arrives while the test runs, and Verify and GetDeviation read both at the
            // moment they are called.
            this.ExpectedValue = expectedValue;
            this.Tolerance = tolerance;
            this.IsTolerancePercentage = isTolerancePercentage;
            // The int actual value widens to the double property, so a step always starts with a
            // whole-number reading until a caller sets a fractional one.
            this.ActualValue = actualValue;
            this.IsStepValidationVisible = isStepValidationVisible;
            this.Time = time;
            this.IsClearScreenRequired = isClearScreenRequired;
            this.StepsToSkip = stepsToSkip;
            this.SpeedScaleFilter = speedScaleFilter;
            this.OutputGroup = outputGroup;
            this.ActualTextValue = actualTextValue;
            this.ExplicitMove = explicitMove;
            this.DutyStepType = dutyStepType;
            this.IsPossibleAutoDutyStep = isPossibleAutoDutyStep;
            this.ErrorCode = errorCode;
            this.StopPulses = stopPulses;
            this.BeepOnTimerExpired = beepOnTimerExpired;
        }

        /// <summary>An empty step whose command and other values the caller sets by property.</summary>
        public BenchTestStep() : this("")
        {
        }

        #region Properties
        /// <summary>
        /// Gets the text template.
        /// </summary>
        /// <value>
        /// The text template.
        /// </value>
        public string TextTemplate { get; private set; }

        /// <summary>
        /// Gets the text parameter collection.
        /// </summary>
        /// <value>
        /// The text parameter collection.
        /// </value>
        public string[] TextParams { get; private set; }

        /// <summary>
        /// Gets the text position index.
        /// </summary>
        /// <value>
        /// The text position index.
        /// </value>
        public int TextPositionIndex { get; private set; }

        /// <summary>
        /// Gets the bench test command.
        /// </summary>
        /// <value>
        /// The command.
        /// </value>
        public Enum.EnumBenchTestCommand Command { get; set; }

        /// <summary>
        /// Gets the bench test command parameter collection.
        /// </summary>
        /// <value>
        /// The command parameter collection.
        /// </value>
        public string[] CommandParams { get; private set; }

        /// <summary>
        /// Gets a value indicating whether [is user action required].
        /// </summary>
        /// <value>
        /// <c>true</c> if [is user action required]; otherwise, <c>false</c>.
        /// </value>
        public bool IsUserActionRequired { get; private set; }

        /// <summary>
        /// Gets the up button.
        /// </summary>
        /// <value>
        /// The up button.
        /// </value>
        public int UpButton { get; private set; }

        /// <summary>
        /// Gets the down button.
        /// </summary>
        /// <value>
        /// The down button.
        /// </value>
        public int DownButton { get; private set; }

        /// <summary>
        /// Gets the jump button.
        /// </summary>
        /// <value>
        /// The jump button.
        /// </value>
        public int JumpButton { get; private set; }

        /// <summary>
        /// Gets the unit factor.
        /// </summary>
        /// <value>
        /// The unit factor.
        /// </value>
        public int UnitFactor { get; private set; }

        /// <summary>
        /// Gets or sets the expected value.
        /// </summary>
        /// <value>
        /// The expected value.
        /// </value>
        public double ExpectedValue { get; set; }

        /// <summary>
        /// Gets the tolerance.
        /// </summary>
        /// <value>
        /// The tolerance.
        /// </value>
        public double Tolerance { get; private set; }

        /// <summary>
        /// Gets a value indicating whether [is tolerance percentage].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [is tolerance percentage]; otherwise, <c>false</c>.
        /// </value>
        public bool IsTolerancePercentage { get; private set; }

        /// <summary>
        /// Gets or sets the actual value.
        /// </summary>
        /// <value>
        /// The actual value.
        /// </value>
        public double ActualValue { get; set; }

        /// <summary>
        /// Gets a value indicating whether [is step validation visible].
        /// </summary>
        /// <value>
        /// <c>true</c> if [is step validation visible]; otherwise, <c>false</c>.
        /// </value>
        public bool IsStepValidationVisible { get; private set; }

        /// <summary>
        /// Gets or sets the time.
        /// </summary>
        /// <value>
        /// The time.
        /// </value>
        public int Time { get; set; }

        /// <summary>
        /// Defines whether previous text information should be cleared on the screen.
        /// </summary>
        /// <value>
        /// The is clear screen required.
        /// </value>
        public bool IsClearScreenRequired { get; private set; }

        /// <summary>
        /// Gets the steps to skip.
        /// </summary>
        /// <value>
        /// The steps to skip.
        /// </value>
        public int StepsToSkip { get; private set; }

        /// <summary>
        /// Gets the speed scale filter.
        /// </summary>
        /// <value>
        /// The speed scale filter.
        /// </value>
        public int SpeedScaleFilter { get; private set; }

        /// <summary>
        /// Gets the output group.
        /// </summary>
        /// <value>
        /// The output group.
        /// </value>
        public int OutputGroup { get; private set; }

        /// <summary>
        /// Gets or sets the actual text value.
        /// </summary>
        /// <value>
        /// The actual text value.
        /// </value>
        public string ActualTextValue { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [explicit move].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [explicit move]; otherwise, <c>false</c>.
        /// </value>
        public bool ExplicitMove { get; set; }

        /// <summary>
        /// Gets a value indicating whether [duty step type].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [duty step type]; otherwise, <c>false</c>.
        /// </value>
        public bool DutyStepType { get; private set; }

        /// <summary>
        /// Gets a value indicating whether this instance is possible automatic duty step.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is possible automatic duty step; otherwise, <c>false</c>.
        /// </value>
        public bool IsPossibleAutoDutyStep { get; private set; }

        /// <summary>
        /// Gets or sets a value indicating whether [stop pulses].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [stop pulses]; otherwise, <c>false</c>.
        /// </value>
        public bool StopPulses { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [beep on timer expired].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [beep on timer expired]; otherwise, <c>false</c>.
        /// </value>
        public bool BeepOnTimerExpired { get; set; }

        public byte ErrorCode { get; private set; }

        // The names UKMKIIRadioBenchTestDataProvider sets its steps by, over the properties above.
        public int OrderID { get => TextPositionIndex; set => TextPositionIndex = value; }
        public string[] ValueList { get => CommandParams; set => CommandParams = value; }
        public int WaitWp { get => Time; set => Time = value; }
        public int Speed_Km { get => SpeedScaleFilter; set => SpeedScaleFilter = value; }
        public bool AddStep { get => IsUserActionRequired; set => IsUserActionRequired = value; }
        public int AmberLight { get => JumpButton; set => JumpButton = value; }
        public bool StopPulseSimulation { get => StopPulses; set => StopPulses = value; }
        public bool NoteTachoDrivenSpeed { get => StopPulses; set => StopPulses = value; }

        /// <summary>
        /// Verifies that the actual value has been set correctly and falls in to the tolerance threshold.
        /// </summary>
        /// <returns>
        /// A value indicating the verification status.
        /// </returns>
        public bool Verify()
        {
            // A tolerance of zero or below never passes, even when the actual value equals the
            // expected one exactly, so a step meant to be checked needs a tolerance above zero.
            if (this.Tolerance > 0)
            {
                // GetDeviation has already rounded to three decimals, so the comparison works on
                // that rounded figure; a deviation of 2.0004 becomes 2.0 and passes a tolerance of
                // 2.
                double determinedDeviation = this.GetDeviation();
                // The sign is dropped, so readings above and below the expected value are held to
                // the same limit.
                return (Math.Abs(determinedDeviation) <= this.Tolerance);
            }
            // A step without a positive tolerance always reports failure here.
            return false;
        }

        /// <summary>
        /// Gets the numeric deviation between the actual and expected value. The deviation is expressed as a
        /// percentage of the expected value when the tolerance is a percentage and the expected value is not zero;
        /// otherwise it is divided by the unit factor.
        /// </summary>
        /// <returns>
        /// The numeric deviation.
        /// </returns>
        public double GetDeviation()
        {
            // A positive result means the reading is above the expected value and a negative one
            // means it is below.
            double determinedDeviation = this.ActualValue - this.ExpectedValue;
            // The percentage form is only used when the expected value is not zero, so that it
            // never divides by zero; with an expected value of zero the unit factor path is taken
            // even for a percentage tolerance.
            if (this.IsTolerancePercentage  && !this.ExpectedValue.Equals(0.0))
            {
                // For example, expected 1000 and actual 1012 give (12 * 100) / 1000 = 1.2, which
                // is checked against a tolerance given in percent.
                determinedDeviation = (determinedDeviation*100)/this.ExpectedValue;
            }
            else
            {
                // UnitFactor is an int but the deviation is a double, so this is a floating-point
                // division; for example 12 / 10 = 1.2. A unit factor of zero gives Infinity or NaN
                // rather than an exception, and Verify then fails the step.
                determinedDeviation = determinedDeviation/this.UnitFactor;
            }

            // This trace shows the value before rounding, so it can differ from the value
            // returned.
            System.Diagnostics.Trace.WriteLine("BENCH TEST STEP ::: GetDeviation Procedure :::  Return Value  : " + determinedDeviation);
            
            // Rounding to three decimals happens after scaling, so the percentage and the
            // unit-scaled deviation are both rounded in their final units.
            return Math.Round(determinedDeviation, 3);
        }
        #endregion
    }
}
