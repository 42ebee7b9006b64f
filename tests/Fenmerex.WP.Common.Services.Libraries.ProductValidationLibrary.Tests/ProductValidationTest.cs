/*
 * Checks that ProductKeyValidation.Decrypt and SerialNumberDecryption.SerialDecrypt throw
 * CryptographicException on input that is not cipher text, rather than returning a value.
 */
using System.Security.Cryptography;
using NUnit.Framework;

namespace Fenmerex.WP.Common.Services.Libraries.ProductValidationLibrary.Tests
{
    [TestFixture]
    public class ProductValidationTest
    {
        [Test]
        public void AKeyOrSerialNumberThatIsNotACipherIsRefused()
        {
            Assert.Throws<CryptographicException>(() => new ProductKeyValidation().Decrypt("0123"));
            Assert.Throws<CryptographicException>(() => new SerialNumberDecryption().SerialDecrypt("XYZ"));
        }
    }
}
