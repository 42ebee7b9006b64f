namespace Fenmerex.WP.Common.XCut.Enum
{
	/// <summary>
	/// Application Sheets Type
	/// </summary>
	public enum EnumApplicationSheetType : int
	{
		/// <summary>
		/// All
		/// </summary>
		All = 0,
		/// <summary>
		/// Digital
		/// </summary>
		Digital = 1,
		/// <summary>
		/// Analogue
		/// </summary>
		Analogue = 2,
		/// <summary>
		/// M1/N1
		/// </summary>
		M1N1 = 4,
		/// <summary>
		/// ERSL
		/// </summary>
		ERSL = 16,
		Analog = Analogue,
		Unknown = 18,
	}
}
