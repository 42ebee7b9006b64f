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
		IdMismatch = ProductIdMismatch,
		IncorrectProductKey = SerialMismatch,
		IncorrectProductKeyForThisCompute = 4,
		KeyIsInvalidWithWrongProduct = ProductIdMismatch,
		KeyIsValid = IncorrectProductKeyForThisCompute,
		KeyIsValidAndSerialMatches = KeyAccepted,
		KeyIsValidAndSerialMismatch = SerialMismatch,
		NotForCurrentProduct = ProductIdMismatch,
		Ok = KeyAccepted,
		ProductKeyAccepted = KeyAccepted,
		ProductKeyCorrect = KeyAccepted,
		SerialNumberMismatch = SerialMismatch,
	}
}
