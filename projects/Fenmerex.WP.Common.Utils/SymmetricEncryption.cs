/*
 * Encrypts and decrypts UTF-8 text with Rijndael in CBC mode, using a 256-bit key and a 256-bit
 * block, and passes the ciphertext around as Base64. CreateCipher builds the shared settings from
 * a hex key string. Decrypt takes its IV from the aesIV application setting, while Encrypt uses
 * the IV the cipher generates.
 */
using System.Configuration;
using System.Security.Cryptography;
using System.Text;
using System;

namespace Fenmerex.WP.Common.Utils
{
	 public class SymmetricEncryption
	 {
	   private static RijndaelManaged CreateCipher(string aesKey)
       {
		   // The 256-bit block size makes this Rijndael rather than standard AES, so every IV must
		   // be 32 bytes.
		   var rijndaelCipher = new RijndaelManaged
                 {
                       KeySize = 256,
                       BlockSize = 256,
                       Padding = PaddingMode.ISO10126,
                       Mode = CipherMode.CBC
                 };
		   // The hex key must decode to 32 bytes, which is 64 hex characters, to fit the 256-bit
		   // key size; any other length is rejected when Key is assigned.
		   byte[] key = HexByteArrayConverter.HexToByteArray(aesKey);
		   rijndaelCipher.Key = key;
        return rijndaelCipher;
       }

		public static string Encrypt(string plainText, string aesKey)
		{
			RijndaelManaged rijndaelCipher = CreateCipher(aesKey);
			var iv = Convert.ToBase64String(rijndaelCipher.IV);
			ICryptoTransform transform = rijndaelCipher.CreateEncryptor();
			byte[] plainBytes = Encoding.UTF8.GetBytes(plainText);
			byte[] encryptedBytes = transform.TransformFinalBlock(plainBytes, 0, plainBytes.Length);
			return Convert.ToBase64String(encryptedBytes);
		}

		public static string Decrypt(string encryptedText, string aesKey)
		{
			// No encrypted text stored (the setting ships empty): nothing to decode.
			if (string.IsNullOrEmpty(encryptedText)) return string.Empty;
			RijndaelManaged rijndaelCipher = CreateCipher(aesKey);
			// The aesIV setting must hold the Base64 form of 32 bytes to match the block size.
			rijndaelCipher.IV = Convert.FromBase64String(ConfigurationManager.AppSettings["aesIV"]);
			ICryptoTransform transform = rijndaelCipher.CreateDecryptor();
			byte[] encryptedBytesFromString = Convert.FromBase64String(encryptedText);
			// TransformFinalBlock strips the ISO10126 padding before the bytes are decoded as
			// UTF-8.
			return Encoding.UTF8.GetString(transform.TransformFinalBlock(encryptedBytesFromString, 0, encryptedBytesFromString.Length));
		}
	 }
}
