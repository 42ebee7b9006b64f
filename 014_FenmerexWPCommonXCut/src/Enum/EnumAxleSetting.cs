namespace Fenmerex.WP.Common.XCut.Enum
{
	/// <summary>
	/// Axle Setting enumeration
	/// </summary>
	public enum EnumAxleSetting : int
	{
		/// <summary>
		/// Front axle
		/// </summary>
		FrontAxle,
		/// <summary>
		/// Rear axle
		/// </summary>
		RearAxle,
		Dual = 2,
		Front = 3,
		Rear = 4,
		Single = 5,
	}
}
