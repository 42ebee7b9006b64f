/*
 * Performs the same kind of round trip for 10-character serial numbers, but with ASCII bytes, a
 * simpler shuffle and the whole Codeword as password: SerialEncrypt yields 32 hex digits and
 * SerialDecrypt turns them back. Each public method shuffles, derives the RC2 key and IV from
 * Codeword with Rfc2898DeriveBytes in the same order, and calls its private helper. The two
 * shuffles must stay inverses. Any failure is traced and rethrown as a CryptographicException.
 */
using System;
using System.Text;
using System.Diagnostics;
using System.IO;
using System.Security.Cryptography;

namespace Fenmerex.WP.Common.Services.Libraries.ProductValidationLibrary
{
    public interface ISerialNumberDecryption
    {
        string SerialDecrypt(string cipherText);
    }

    public class SerialNumberDecryption : ISerialNumberDecryption
    {
        /// <summary>
        /// Used whole as the derivation password, so any edit invalidates every serial ciphertext
        /// already issued.
        /// </summary>
        private const string Codeword = @"Serial number algorithm";

        /// <summary>
        /// 10 characters give 10 ASCII bytes, which RC2 pads to 16 and which are written as 32 hex
        /// digits.
        /// </summary>
        public string SerialEncrypt(string clearText)
        {
            try
            {               
                var clearData = new byte[10];
                var rearrangeData = new byte[10];

                //Validation of string length
                if (clearText.Length != 10)
                {
                    // Encoding.ASCII turns any non-ASCII character into '?', so such serials pass
                    // this check but do not round-trip.
                    Trace.WriteLine("Incorrect String Length");
                    throw new CryptographicException("Incorrect String Length");
                }
                
                //Convert string to byte array
                rearrangeData = Encoding.ASCII.GetBytes(clearText);

                //My secret string
                clearData[0] = rearrangeData[6];
                // Rotates the serial by six: characters 6-9 come first, then 0-5, so "0123456789"
                // is encrypted as "6789012345".
                clearData[1] = rearrangeData[7];
                clearData[2] = rearrangeData[8];
                clearData[3] = rearrangeData[9];
                clearData[4] = rearrangeData[0];
                clearData[5] = rearrangeData[1];
                clearData[6] = rearrangeData[2];
                clearData[7] = rearrangeData[3];
                clearData[8] = rearrangeData[4];
                clearData[9] = rearrangeData[5];

                // Derive a key from password passcode and use it to encrypt.
                var key = new Rfc2898DeriveBytes(Codeword, new[] { (byte)0x00, (byte)0x00, (byte)0x00, (byte)0x00, (byte)0x00, (byte)0x00, (byte)0x00, (byte)0x00, (byte)0x00, (byte)0x00, (byte)0x00, (byte)0x00, (byte)0x00 });
                // The first 16 derived bytes are the key and the next 8 the IV, in the same order
                // SerialDecrypt uses.
                var encryptedData = Encrypt(clearData, key.GetBytes(16), key.GetBytes(8));

                // Convert our ciphertext into a string
                var hex = new StringBuilder(encryptedData.Length * 2);
                foreach (var b in encryptedData)
                    hex.Append("0123456789ABCDEF"[b >> 4]).Append("0123456789ABCDEF"[b & 0x0f]);
                return hex.ToString();
            }
            catch (Exception ex)
            {
                //Log Error
                Trace.WriteLine(ex.Message);
                Trace.WriteLine(ex.StackTrace);
                throw new CryptographicException(ex.ToString());
            }
        }

        /// <summary>
        /// Accepts only 32 hex digits, in either case, and returns the 10-character serial.
        /// </summary>
        public string SerialDecrypt(string cipherText)
        {
            try
            {   
                var clearData = new byte[10];
                var rearrangeData = new byte[10];

                //Validation of string length
                if (cipherText.Length != 32)
                {
                    Trace.WriteLine("Incorrect String Length");
                    throw new CryptographicException("Incorrect String Length");
                }
                //Convert string to byte array
                var cipher = new byte[cipherText.Length / 2];
                // Same lookup as the product-key decoder: 'A'-'F' sit at 17-22 because the index
                // is char.ToUpper(c) - '0'.
                var hexIndex = new[] { 0, 1, 2, 3, 4, 5, 6, 7, 8, 9, 0, 0, 0, 0, 0, 0, 0, 10, 11, 12, 13, 14, 15 };

                for (int i = 0, j = 0; i < cipherText.Length; i += 2, j++)
                {
                    // The 32 digits become 16 cipher bytes, two RC2 blocks.
                    cipher[j] = (byte)((hexIndex[char.ToUpper(cipherText[i]) - '0'] << 4) | hexIndex[char.ToUpper(cipherText[i + 1]) - '0']);
                }

                // Derive a key from a "password" and use the same key to decrypt our password 
                var key = new Rfc2898DeriveBytes(Codeword, new[] { (byte)0x00, (byte)0x00, (byte)0x00, (byte)0x00, (byte)0x00, (byte)0x00, (byte)0x00, (byte)0x00, (byte)0x00, (byte)0x00, (byte)0x00, (byte)0x00, (byte)0x00 });
                // Decrypting 16 bytes leaves the 10 serial bytes once the 6 padding bytes are
                // stripped.
                rearrangeData = Decrypt(cipher, key.GetBytes(16), key.GetBytes(8));

                //My secret string
                clearData[0] = rearrangeData[4];
                // Inverse rotation: decrypted bytes 4-9 return to positions 0-5 and bytes 0-3 to
                // 6-9, so "6789012345" becomes "0123456789".
                clearData[1] = rearrangeData[5];
                clearData[2] = rearrangeData[6];
                clearData[3] = rearrangeData[7];
                clearData[4] = rearrangeData[8];
                clearData[5] = rearrangeData[9];
                clearData[6] = rearrangeData[0];
                clearData[7] = rearrangeData[1];
                clearData[8] = rearrangeData[2];
                clearData[9] = rearrangeData[3];

                //Return the data
                return Encoding.ASCII.GetString(clearData);
            }
            catch (Exception ex)
            {
                //Log Error
                Trace.WriteLine(ex.Message);
                Trace.WriteLine(ex.StackTrace);
                throw new CryptographicException(ex.ToString());
            }         
        }

        /// <summary>
        /// Close must run before ms.ToArray, because it writes the padded final block.
        /// </summary>
        private static byte[] Encrypt(byte[] clearData, byte[] key, byte[] iv)
        {
            // Create a MemoryStream that is going to receive our encrypted bytes.
            var ms = new MemoryStream();

            // Set the key and initialization vector for the RC2CryptoServiceProvider.
            var alg = RC2.Create();
            alg.Key = key;
            alg.IV = iv;

            // Create a CryptoStream through which we are going to be pumping our data.
            var cs = new CryptoStream(ms, alg.CreateEncryptor(), CryptoStreamMode.Write);

            // Write the encrypted bytes to the MemoryStream
            cs.Write(clearData, 0, clearData.Length);
            cs.Close();

            // Get the encrypted bytes from the MemoryStream.
            var encryptedData = ms.ToArray();
            return encryptedData;
        }

        /// <summary>
        /// Close validates and removes padding; a mismatched key or corrupted data throws there and
        /// reaches SerialDecrypt's catch.
        /// </summary>
        private static byte[] Decrypt(byte[] cipherData, byte[] key, byte[] iv)
        {
            // Create a MemoryStream that is going to receive our decrypted bytes.
            var ms = new MemoryStream();

            // Set the key and initialization vector for the RC2CryptoServiceProvider.
            var alg = RC2.Create();
            alg.Key = key;
            alg.IV = iv;

            // Create a CryptoStream through which we are going to be pumping our data.
            var cs = new CryptoStream(ms, alg.CreateDecryptor(), CryptoStreamMode.Write);

            // Write the decrypted bytes to the MemoryStream
            cs.Write(cipherData, 0, cipherData.Length);
            cs.Close();

            // Get the decrypted bytes from the MemoryStream.
            var encryptedData = ms.ToArray();
            return encryptedData;
        }  
    }
}
