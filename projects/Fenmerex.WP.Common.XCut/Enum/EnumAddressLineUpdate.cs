namespace Fenmerex.WP.Common.XCut.Enum
{
	/// <summary>
	/// Address line update enum
	/// </summary>
	public enum EnumAddressLineUpdate : int
	{
		/// <summary>
		/// Update - line 1
		/// </summary>
		AddressLine1 = 1,
		/// <summary>
		/// Update - line 2
		/// </summary>
		AddressLine2 = 2,
		/// <summary>
		/// Update - line 3
		/// </summary>
		AddressLine3 = 3,
		/// <summary>
		/// Update - line 4
		/// </summary>
		AddressLine4 = 4,
		/// <summary>
		/// Update - No line
		/// </summary>
		NoLineSelected = 0
	}
}
