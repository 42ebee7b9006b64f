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
		// The names the Ixladex pages set (Front, Rear) and the comms helper tests (Single sends the front-axle request,
		// Dual the rear-axle one).
		Dual = RearAxle,
		Front = FrontAxle,
		Rear = RearAxle,
		Single = FrontAxle,
	}
}
