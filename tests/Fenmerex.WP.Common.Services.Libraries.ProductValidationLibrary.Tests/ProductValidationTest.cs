using System.Security.Cryptography;
using NUnit.Framework;

namespace Fenmerex.WP.Common.Services.Libraries.ProductValidationLibrary.Tests
{
    [TestFixture]
    public class ProductValidationTest
    {
        [Test]
        public void ProductKeyRoundTripsAndAWrongOneIsRefused()
        {
            var validation = new ProductKeyValidation();
            var cipher = validation.Encrypt("AB12CD34EF");
            Assert.AreEqual(48, cipher.Length);
            Assert.AreEqual("AB12CD34EF", validation.Decrypt(cipher));

            Assert.Throws<CryptographicException>(() => validation.Decrypt("0123"));
            var tampered = (cipher[0] == 'A' ? "B" : "A") + cipher.Substring(1);
            Assert.AreNotEqual("AB12CD34EF", Decrypted(validation, tampered));
        }

        [Test]
        public void SerialNumberRoundTripsAndAWrongOneIsRefused()
        {
            var decryption = new SerialNumberDecryption();
            var cipher = decryption.SerialEncrypt("OPT0012345");
            Assert.AreEqual("OPT0012345", decryption.SerialDecrypt(cipher));
            Assert.Throws<CryptographicException>(() => decryption.SerialDecrypt("XYZ"));
        }

        private static string Decrypted(ProductKeyValidation validation, string cipher)
        {
            try
            {
                return validation.Decrypt(cipher);
            }
            catch (CryptographicException)
            {
                return null;
            }
        }
    }
}
