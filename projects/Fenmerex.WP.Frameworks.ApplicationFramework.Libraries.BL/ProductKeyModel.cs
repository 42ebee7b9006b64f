using System;
using System.Collections.Generic;
using Fenmerex.WP.Frameworks.ApplicationFramework.Contracts.DA.DataProviders;
using Fenmerex.WP.Common.XCut;
using SyleliaExceptions = Fenmerex.WP.Common.XCut.SyleliaExceptions;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Frameworks.ApplicationFramework.Contracts.BL.Models;
using Fenmerex.WP.Common.Services.Libraries.ProductValidationLibrary;
using System.Security.Cryptography;
using System.Diagnostics;

namespace Fenmerex.WP.Frameworks.ApplicationFramework.Libraries.BL.Models
{
    /// <summary>
    /// Checks product keys against the device serial number and stores only keys that pass.
    /// </summary>
    public class ProductKeyModel : IProductKeyModel
    {
        #region Private Fields

        /// <summary>
        /// Stores the DA data provider
        /// </summary>
        private IProductKeyDataProvider _productKeyDataProvider = null;
        #endregion

        #region Constructor
        public ProductKeyModel(IProductKeyDataProvider keyDataProvider)
        {
            if (keyDataProvider != null)
            {
                // A null provider leaves the field null, and every later call that reads it
                // depends on it being set.
                _productKeyDataProvider = keyDataProvider;
            }
        }
        #endregion

        #region Interface Methods
        /// <summary>
        /// Stores the product Key in the database
        /// </summary>
        /// <param name="productId"></param>
        /// <param name="productKey"></param>
        /// <returns>Returns True if the key was succesfuly stored on the database.
        /// Returns False if failed to store key on the database.
        /// </returns>
        public bool StoreProductKey(byte productId, string productKey)
        {
            bool retVal = false;
            // Only a key judged correct for this product and this device is written to the store.
            // Every other outcome returns false without storing anything.
            if (CheckProductKey(productId, productKey) == EnumCheckProductKeyResult.ProductKeyCorrect)
            {
                retVal = _productKeyDataProvider.StoreProductKey(productId, productKey);
            }                      
            return retVal;
        }//method StoreProductKey


        /// <summary>
        /// Checks if the product key entered is valid for the current serial number and that was entered for the current product
        /// </summary>
        /// <param name="productId"></param>
        /// <param name="productKey"></param>
        /// <returns>Returns the result of the check</returns>
        public EnumCheckProductKeyResult CheckProductKey(byte productId, string productKey)
        {
            EnumCheckProductKeyResult retVal;

            ProductKeyValidation productKeyDecryption = new ProductKeyValidation();
            string decriptedPk = productKeyDecryption.Decrypt(productKey);
            // The decrypted key is two hex characters of product id followed by the serial number
            // tail. Remove and Substring throw if it is shorter than two characters.
            string serialNumber = decriptedPk.Remove(0, 2);//Serial number input does not require the two extra bytes for product id.
            string product = decriptedPk.Substring(0, 2);//Has to be only 2 characters since it belongs to only one product at a time

            // First check if the product key matches this computer and product
            if (decriptedPk.Equals(GetSerialNumber().Remove(0, 2).Insert(0, productId.ToString("X2"))))
            {
                retVal = EnumCheckProductKeyResult.ProductKeyCorrect;
            }
            // Then Check that the product key is used on the right product
            else if (Convert.ToByte(product, 16) != productId)
            {
                retVal = EnumCheckProductKeyResult.NotForCurrentProduct;
            }
            // Check that the serial number in the product key is correct
            else if (!GetSerialNumber().Remove(0, 2).Equals(serialNumber))
            {
                retVal = EnumCheckProductKeyResult.IncorrectProductKey;
            }
            else
            {
                retVal = EnumCheckProductKeyResult.IncorrectProductKeyForThisCompute;
            }
            return retVal;
        }//method CheckProductKey

        /// <summary>
        /// Returns the decrypted serial number of the device
        /// </summary>
        /// <returns></returns>
        public string GetSerialNumber()
        {
            SerialNumberDecryption decryption = new SerialNumberDecryption();

            string deviceSerialNr = string.Empty;

            string encryptedSerialNumber = _productKeyDataProvider.GetSerialNumber();
            // A blank stored serial is reported as invalid before any decryption is tried.
            if (string.IsNullOrWhiteSpace(encryptedSerialNumber)) 
            {
                throw new SyleliaExceptions.SyleliaException("Serial number returned from database is null or empty", EnumErrorCode.ERR_SERIALNUMBER_INVALID, new SyleliaExceptions.SyleliaAppExtendedExceptionInfo());
            }
            try
            {
                deviceSerialNr = decryption.SerialDecrypt(encryptedSerialNumber);
            }
            catch (CryptographicException excep)
            {
                Trace.WriteLine(excep.Message);//Write the message to the trace file
                Trace.WriteLine(excep.StackTrace);//Write the stack trace to the trace file

                string userMessage = "Failure decrypting serial number";
                EnumErrorCode errorCode = EnumErrorCode.ERR_GENERAL_CRYPTOGRAPHY;
                SyleliaExceptions.SyleliaAppExtendedExceptionInfo extendedInfo = new SyleliaExceptions.SyleliaAppExtendedExceptionInfo();
                extendedInfo.SupportingData = encryptedSerialNumber;
                throw new SyleliaExceptions.SyleliaException(userMessage, errorCode, extendedInfo);
            }
            return deviceSerialNr;
        }

        /// <summary>
        /// A product counts as registered only if its stored key still checks as correct against
        /// the current device serial.
        /// </summary>
        public bool IsProductRegistered(byte productId)
        {
            string productKey = _productKeyDataProvider.GetProductKey(productId);
            bool productRegistered = false;

            // With no stored key the result is false and no decryption is attempted.
            if(productKey != null)
            {
                productRegistered = (CheckProductKey(productId, productKey) == EnumCheckProductKeyResult.ProductKeyCorrect);
            }

            return productRegistered;
        }
        #endregion
    }
}
