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
		ProductIdMismatch,
		IdMismatch = 4,
		IncorrectProductKey = 5,
		IncorrectProductKeyForThisCompute = 6,
		KeyIsInvalidWithWrongProduct = 7,
		KeyIsValid = 8,
		KeyIsValidAndSerialMatches = 9,
		KeyIsValidAndSerialMismatch = 10,
		NotForCurrentProduct = 11,
		Ok = 12,
		ProductKeyAccepted = 13,
		ProductKeyCorrect = 14,
		SerialNumberMismatch = 15,
	}
}
