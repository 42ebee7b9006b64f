namespace Fenmerex.WP.Common.XCut.Enum
{
	/// <summary>
	/// Defines Enum for Bench Test Instructions Type
	/// </summary>
	public enum EnumBenchTestInstructions : int
	{
		/// <summary>
		/// No Instructionb portion
		/// </summary>
		NoInstruction = 0
	}
}
