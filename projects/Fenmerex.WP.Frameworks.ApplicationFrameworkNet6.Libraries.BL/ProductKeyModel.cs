#region Using Directives

using Fenmerex.WP.Common.Services.Libraries.ProductValidationLibrary;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Common.XCut.SyleliaExceptions;
using Fenmerex.WP.Frameworks.ApplicationFrameworkNet6.Contracts.BL.Models;
using Fenmerex.WP.Frameworks.ApplicationFrameworkNet6.Contracts.DA.DataProviders;
using System;
using System.Diagnostics;
using System.Security.Cryptography;

#endregion

namespace Fenmerex.WP.Frameworks.ApplicationFrameworkNet6.Libraries.BL.Models
{
    /// <summary>
    /// This class represents the Product Key cluster in the Business 
    /// Logic layer.
    /// </summary>
    public class ProductKeyModel : IProductKeyModel
    {
        private IProductKeyDataProvider _productKeyDataProvider;

        /// <summary>
        /// Parameterized constructor that instantiates the 
        /// Product Key model.
        /// </summary>
        /// <param name="keyDataProvider">An instance of class that implements IProductKeyDataProvider</param>

        public ProductKeyModel(IProductKeyDataProvider keyDataProvider)
        {
            // A null provider leaves the field unset, so every later call that uses the provider
            // throws a NullReferenceException instead of failing here.
            if (keyDataProvider != null)
            {
                _productKeyDataProvider = keyDataProvider;
            }
        }

        /// <summary>
        /// This method stores the Product Key in the product key data table.
        /// </summary>
        /// <param name="productId">The unique id for the product</param>
        /// <param name="productKey">The Product Key used to validate the 
        /// authenticity of the product on the vehicle</param>
        /// <returns>True if the Product Key was stored successfully in the 
        /// product key table; otherwise, false</returns>

        public bool StoreProductKey(byte productId, string productKey)
        {
            bool isKeyStored = false;
            // Only a key whose product id and serial number both match is written; any other
            // result leaves the store untouched and returns false.
            EnumCheckProductKeyResult isValidKey = CheckProductKey(productId, productKey);
            if (isValidKey == EnumCheckProductKeyResult.KeyIsValidAndSerialMatches)
            {
                isKeyStored = _productKeyDataProvider.StoreProductKey(productId, productKey);

            }

            return isKeyStored;
        }

        /// <summary>
        /// Method that verifies if the product key entered is valid.
        /// </summary>
        /// <param name="productId">The unique id for the product</param>
        /// <param name="productKey">The product key used to validate the 
        /// authenticity of the product on the vehicle</param>
        /// <returns>The result of the product key check</returns>

        public EnumCheckProductKeyResult CheckProductKey(byte productId, string productKey)
        {
            // If no branch below applies, KeyIsValid is returned.
            EnumCheckProductKeyResult productKeyResult = EnumCheckProductKeyResult.KeyIsValid;
            ProductKeyValidation _productKeyValidation = new ProductKeyValidation();
            string decryptedKey = _productKeyValidation.Decrypt(productKey);
            // The first two decrypted characters hold the product id in hex, and the rest is
            // compared against the serial number minus its own first two characters.
            string inputKey = decryptedKey.Remove(0, 2);
            string decryptedProductId = decryptedKey.Substring(0, 2);
            // A key matches when the decrypted text equals the serial number with its first two
            // characters replaced by the product id as two uppercase hex digits; for product id 10
            // and serial "XX1234" the expected text is "0A1234".
            if (decryptedKey.Equals(GetSerialNumber().Remove(0, 2).Insert(0, productId.ToString("X2"))))
            {
                productKeyResult = EnumCheckProductKeyResult.KeyIsValidAndSerialMatches;

            }

            else if (Convert.ToByte(decryptedProductId, 16) != productId)
            {
                productKeyResult = EnumCheckProductKeyResult.KeyIsInvalidWithWrongProduct;

            }

            else if (GetSerialNumber().Remove(0, 2).Equals(inputKey) == false)
            {
                productKeyResult = EnumCheckProductKeyResult.KeyIsValidAndSerialMismatch;

            }
            return productKeyResult;
        }

        /// <summary>
        /// This method derives the vehicle serial number from the serial number
        /// stored in the device after decryption.
        /// </summary>
        /// <returns>Vehicle serial number in string format</returns>
        public string GetSerialNumber()
        {
            SerialNumberDecryption _serialNumberDecryption;
            string decryptedSerialNumber = string.Empty;
            string encryptedSerialNumber;
            _serialNumberDecryption = new SerialNumberDecryption();
            encryptedSerialNumber = _productKeyDataProvider.GetSerialNumber();
            // An empty or whitespace serial number is reported as a database error rather than
            // being passed to decryption.
            if (string.IsNullOrWhiteSpace(encryptedSerialNumber))
            {
                throw new SyleliaException("Serial number returned from database is null or empty", EnumErrorCode.SRE_DATABASE_PRODUCTKEY_INVALID_SERIALNUMBER, new SyleliaAppExtendedExceptionInfo());
            }
            try
            {
                decryptedSerialNumber = _serialNumberDecryption.SerialDecrypt(encryptedSerialNumber);
            }
            catch (CryptographicException cryptographicException)
            {
                Trace.WriteLine(cryptographicException.Message);
                Trace.WriteLine(cryptographicException.StackTrace);
                SyleliaAppExtendedExceptionInfo exceptionInfo = new SyleliaAppExtendedExceptionInfo
                {
                    SupportingData = encryptedSerialNumber
                };
                throw new SyleliaException("Failure decrypting serial number", EnumErrorCode.FePe_SerialNumber_General_failure, exceptionInfo);
            }
            return decryptedSerialNumber;
        }

        /// <summary>
        /// This method checks if the product is registered on the device
        /// </summary>
        /// <param name="productId">The unique id for the product</param>
        /// <returns>True if the product is registered; otherwise, false</returns>
        public bool IsProductRegistered(byte productId)
        {
            string productKey = _productKeyDataProvider.GetProductKey(productId);

            bool isRegistered = false;
            // A product with no stored key counts as unregistered; a stored key is checked again
            // against the current serial number, so a key stored for another device's serial is
            // not accepted.
            if (productKey != null)
            {

                isRegistered = (CheckProductKey(productId, productKey) ==
                                EnumCheckProductKeyResult.KeyIsValidAndSerialMatches);
            }

            return isRegistered;
        }
    }
}
