namespace Fenmerex.WP.Common.XCut.Enum
{
	/// <summary>
	/// Bench Test - Step Types
	/// </summary>
	public enum EnumBenchTestStepType : byte
	{
		/// <summary>
		/// Activity type step
		/// </summary>
		Activity = 1,
		/// <summary>
		/// Speed type step
		/// </summary>
		Speed = 2,
		/// <summary>
		/// Instruction type step
		/// </summary>
		Instruction = 3,
		Duty = 4,
		SpeedSweep = 5,
	}
}
