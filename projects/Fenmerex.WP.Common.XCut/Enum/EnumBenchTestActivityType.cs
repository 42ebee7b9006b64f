namespace Fenmerex.WP.Common.XCut.Enum
{
    /// <summary>
    /// Bench Test Activity Type
    /// </summary>
    public enum EnumBenchTestActivityType
    {
        /// <summary>
        /// Start the rest step
        /// </summary>
        Rest = 1,
        /// <summary>
        /// Start the available step
        /// </summary>
        Available,
        /// <summary>
        /// Start the work step
        /// </summary>
        Work,
        /// <summary>
        /// Start the drive step
        /// </summary>
        Drive,
        /// <summary>
        /// Nothing happens at all so the step becomes an instruction step
        /// </summary>
        Instruction
    }
}
