/*
 * Turns a 10-character key into 48 hex digits and back. The public Encrypt reorders the key's
 * UTF-16 bytes and encrypts them with RC2, using a key and IV derived through Rfc2898DeriveBytes
 * from characters picked out of Codeword, then hex-encodes the result. Decrypt checks the length,
 * hex-decodes, decrypts and undoes the reordering. The two public methods must build the same
 * password and derive in the same order, and their shuffles must stay exact inverses, or a round
 * trip fails. Every failure is traced and rethrown as a CryptographicException.
 */
using System;
using System.Text;
using System.Diagnostics;
using System.IO;
using System.Security.Cryptography;

namespace Fenmerex.WP.Common.Services.Libraries.ProductValidationLibrary
{  
    /// <summary>
    /// Exposes only decryption; Encrypt is reachable only through the concrete class.
    /// </summary>
    public interface IProductKeyValidation
    {
        string Decrypt(string cipherText);
    } 
    
    public class ProductKeyValidation : IProductKeyValidation
    {
        /// <summary>
        /// Supplies the password characters, so changing any character at the ten indices read
        /// below changes the derived key and strands existing ciphertexts.
        /// </summary>
        private const string Codeword = @"This is the secret code word from which we get the password for use in the algorithm";

        public string Encrypt(string clearText)
        {
            try
            {              
                var pw = new char[10];
                var clearData = new byte[20];
                var rearrangeData = new byte[20];

                //My secret password
                pw[0] = Codeword[6];
                // The indices and their order must match Decrypt exactly; the highest, 73,
                // requires Codeword to keep at least 74 characters.
                pw[1] = Codeword[17];
                pw[2] = Codeword[25];
                pw[3] = Codeword[69];
                pw[4] = Codeword[10];
                pw[5] = Codeword[57];
                pw[6] = Codeword[36];
                pw[7] = Codeword[21];
                pw[8] = Codeword[43];
                pw[9] = Codeword[73];
                var password = pw.ToString();

                //Validation of string length
                if (clearText.Length != 10)
                {
                    // A null clearText fails earlier, on the Length read, and the catch turns that
                    // into a CryptographicException as well.
                    Trace.WriteLine("Incorrect String Length");
                    throw new CryptographicException("Incorrect String Length");
                }

                //Convert string to byte array
                rearrangeData = Encoding.Unicode.GetBytes(clearText);

                //My secret string
                clearData[0] = rearrangeData[12];
                // Byte pairs are UTF-16 characters, so whole characters move: characters 6-9 go
                // first, then 2-5, then 0-1, so "ABCDEFGHIJ" is encrypted as "GHIJCDEFAB".
                clearData[1] = rearrangeData[13];
                clearData[2] = rearrangeData[14];
                clearData[3] = rearrangeData[15];
                clearData[4] = rearrangeData[16];
                clearData[5] = rearrangeData[17];
                clearData[6] = rearrangeData[18];
                clearData[7] = rearrangeData[19];
                clearData[8] = rearrangeData[4];
                clearData[9] = rearrangeData[5];
                clearData[10] = rearrangeData[6];
                clearData[11] = rearrangeData[7];
                clearData[12] = rearrangeData[8];
                clearData[13] = rearrangeData[9];
                clearData[14] = rearrangeData[10];
                clearData[15] = rearrangeData[11];
                clearData[16] = rearrangeData[0];
                clearData[17] = rearrangeData[1];
                clearData[18] = rearrangeData[2];
                clearData[19] = rearrangeData[3];
                
                // Derive a key from password passcode and use it to encrypt.
                var key = new Rfc2898DeriveBytes(password, new[] { (byte)0x00, (byte)0x00, (byte)0x00, (byte)0x00, (byte)0x00, (byte)0x00, (byte)0x00, (byte)0x00, (byte)0x00, (byte)0x00, (byte)0x00, (byte)0x00, (byte)0x00 });
                // Both GetBytes calls read one continuing derived stream, so the key is its first
                // 16 bytes and the IV the next 8; reordering them on either side breaks
                // decryption.
                var encryptedData = Encrypt(clearData, key.GetBytes(16), key.GetBytes(8));

                // Convert our ciphertext into a string
                var hex = new StringBuilder(encryptedData.Length * 2);
                // Each byte becomes two digits, high nibble first, e.g. 0x3C gives "3" (0x3C >> 4)
                // and "C" (0x3C & 0x0F = 12).
                foreach (var b in encryptedData)
                    hex.Append("0123456789ABCDEF"[b >> 4]).Append("0123456789ABCDEF"[b & 0x0f]);
                return hex.ToString();
            }
            catch (Exception ex)
            {
                //Log Error
                Trace.WriteLine(ex.Message);
                Trace.WriteLine(ex.StackTrace);
                // This also wraps the length check's own exception, so callers see one exception
                // type whose message carries the inner exception's type, message and stack.
                throw new CryptographicException(ex.ToString());
            }            
        }

        /// <summary>
        /// Accepts only 48 hex digits, in either case: 20 plaintext bytes padded to 24 by RC2 give
        /// 48 digits.
        /// </summary>
        public string Decrypt(string cipherText)
        {
            try
            {                
                var pw = new char[10];
                var clearData = new byte[20];
                var rearrangeData = new byte[20];

                //My secret password
                pw[0] = Codeword[6];
                pw[1] = Codeword[17];
                pw[2] = Codeword[25];
                pw[3] = Codeword[69];
                pw[4] = Codeword[10];
                pw[5] = Codeword[57];
                pw[6] = Codeword[36];
                pw[7] = Codeword[21];
                pw[8] = Codeword[43];
                pw[9] = Codeword[73];
                var password = pw.ToString();

                //Validation of string length
                if (cipherText.Length != 48)
                {
                    Trace.WriteLine("Incorrect String length");
                    throw new CryptographicException("Incorrect String length");
                }
                //Convert string to byte array
                var cipher = new byte[cipherText.Length / 2];
                // Indexed by char.ToUpper(c) - '0': '0'-'9' give 0-9, and 'A'-'F' land at 17-22
                // and give 10-15. Slots 10-16 sit under the characters between '9' and 'A' and
                // read as 0. Anything below '0' or above 'F' indexes out of range and throws.
                var hexIndex = new[] { 0, 1, 2, 3, 4, 5, 6, 7, 8, 9, 0, 0, 0, 0, 0, 0, 0, 10, 11, 12, 13, 14, 15 };

                for (int i = 0, j = 0; i < cipherText.Length; i += 2, j++)
                {
                    // Two digits form one byte, so "3c" becomes (3 << 4) | 12 = 0x3C.
                    cipher[j] = (byte)((hexIndex[char.ToUpper(cipherText[i]) - '0'] << 4) | hexIndex[char.ToUpper(cipherText[i + 1]) - '0']);
                }

                // Derive a key from a "password" and use the same key to decrypt our password 
                var key = new Rfc2898DeriveBytes(password, new[] { (byte)0x00, (byte)0x00, (byte)0x00, (byte)0x00, (byte)0x00, (byte)0x00, (byte)0x00, (byte)0x00, (byte)0x00, (byte)0x00, (byte)0x00, (byte)0x00, (byte)0x00 });
                // A ciphertext made with another key usually fails here, when RC2 checks padding.
                rearrangeData = Decrypt(cipher, key.GetBytes(16), key.GetBytes(8));

                //My secret string
                clearData[12] = rearrangeData[0];
                // These are the exact inverse of Encrypt's shuffle: decrypted bytes 0-7, 8-15 and
                // 16-19 return to positions 12-19, 4-11 and 0-3. Fewer than 20 decrypted bytes
                // would throw here.
                clearData[13] = rearrangeData[1];
                clearData[14] = rearrangeData[2];
                clearData[15] = rearrangeData[3];
                clearData[16] = rearrangeData[4];
                clearData[17] = rearrangeData[5];
                clearData[18] = rearrangeData[6];
                clearData[19] = rearrangeData[7];
                clearData[4] = rearrangeData[8];
                clearData[5] = rearrangeData[9];
                clearData[6] = rearrangeData[10];
                clearData[7] = rearrangeData[11];
                clearData[8] = rearrangeData[12];
                clearData[9] = rearrangeData[13];
                clearData[10] = rearrangeData[14];
                clearData[11] = rearrangeData[15];
                clearData[0] = rearrangeData[16];
                clearData[1] = rearrangeData[17];
                clearData[2] = rearrangeData[18];
                clearData[3] = rearrangeData[19];
                
                //Return the data
                return Encoding.Unicode.GetString(clearData);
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
        /// The output is the input padded up past its length to a multiple of 8 bytes, so 20 bytes
        /// become 24.
        /// </summary>
        private static byte[] Encrypt(byte[] clearData, byte[] key, byte[] iv)
        {
            // Create a MemoryStream that is going to receive our encrypted bytes.
            var ms = new MemoryStream();
            
            // Set the key and initialization vector for the RC2CryptoServiceProvider.
            var alg = RC2.Create();
            // RC2 takes the 16-byte key; the IV must match its 8-byte block size or the setter
            // throws.
            alg.Key = key;
            alg.IV = iv;

            // Create a CryptoStream through which we are going to be pumping our data.
            var cs = new CryptoStream(ms, alg.CreateEncryptor(), CryptoStreamMode.Write);
            
            // Write the encrypted bytes to the MemoryStream
            cs.Write(clearData, 0, clearData.Length);
            // Close flushes the final padded block into ms, so ToArray must come after it.
            cs.Close();

            // Get the encrypted bytes from the MemoryStream.
            var encryptedData = ms.ToArray();
            return encryptedData;
        }

        /// <summary>
        /// Here Close checks and strips the padding, throwing CryptographicException when the key,
        /// IV or data do not match.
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
