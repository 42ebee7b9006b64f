namespace Fenmerex.WP.Common.XCut.Enum
{
	/// <summary>
	/// Validation result
	/// </summary>
	public enum EnumCheckProductKeyResult : byte
	{
		/// <summary>
		/// result for key accepted
		/// </summary>
		KeyAccepted,
		/// <summary>
		/// result for decryption failed
		/// </summary>
		DecryptionFailed,
		/// <summary>
		/// result for serial mismatch
		/// </summary>
		SerialMismatch,
		/// <summary>
		/// result for product Id mismatch
		/// </summary>
		ProductIdMismatch
	}
}
