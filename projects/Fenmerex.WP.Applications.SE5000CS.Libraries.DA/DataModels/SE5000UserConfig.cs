/*
 * Describes a user configuration file by its path and vehicle details, and reads its parameters.
 * GetParameters builds an AES key from two byte fields, loads the file and decrypts its first
 * EncryptedData element in memory. It then turns each "parameter" element's text into a name,
 * value and RDI entry. FilePath must be set first, and every call reloads and decrypts the file
 * again. ToString formats only the vehicle details.
 */
using Fenmerex.WP.Applications.SE5000CS.Libraries.DA.Interfaces.DataModels;
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Security.Cryptography.Xml;
using System.Xml;

namespace Fenmerex.WP.Applications.SE5000CS.Libraries.DA.DataModels {
    public class SE5000UserConfig : ISE5000UserConfig {

        public string FilePath { get; set; }
        public string Manufacturer { get; set; }
        public string Model { get; set; }
        public string Year { get; set; }
        public string Engine { get; set; }
        public string Gearbox { get; set; }

        /// <summary>
        /// Gets all the parameters from the user configuration file
        /// </summary>
        public IList<ISE5000ConfigurationParameter> GetParameters() {
            // A file with no parameter elements yields an empty list.
            var result = new List<ISE5000ConfigurationParameter>();

            // The key and IV come from the fields declared at the end of the class; only the copy
            // in memory is decrypted.
            var key = Aes.Create();
            key.Key = VALUE_1;
            key.IV = VALUE_2;

            XmlDocument xmlDocument = GetDecryptedXml(key);

            var configNodes = xmlDocument.GetElementsByTagName("parameter");

            foreach (XmlNode node in configNodes) {

                var nodeValue = node.InnerText;
                // The text is split on newlines and slot 0 is skipped. For example, "\n  Speed\n
                // 90\n  12\n" gives Name "Speed", Value "90" and RDI 12. Fewer than four lines
                // throws IndexOutOfRangeException.
                var parameterData = nodeValue.Split('\n');
                var name = parameterData[1].TrimStart();
                var value = parameterData[2].TrimStart();
                // Only leading whitespace is trimmed. ushort.Parse throws for non-numeric text or
                // values above 65535.
                var rdi = ushort.Parse(parameterData[3].TrimStart());

                result.Add(new SE5000ConfigurationParameter() {
                    Name = name,
                    Value = value,
                    RDI = rdi
                });
            }

            return result;
        }

        #region Private Methods

        /// <summary>
        /// Gets the decrypted xml file
        /// </summary>
        private XmlDocument GetDecryptedXml(Aes key) {
            var xmlDoc = new XmlDocument();
            // Load an XML file into the XmlDocument object
            xmlDoc.PreserveWhitespace = true;
            // With no resolver, external references such as DTDs are not fetched while loading.
            xmlDoc.XmlResolver = null;
            xmlDoc.Load(FilePath);

            // Only the first EncryptedData element is decrypted. If there is none, an XmlException
            // is thrown.
            var xmlEncryptedData = xmlDoc.GetElementsByTagName("EncryptedData")[0] as XmlElement;
            if (xmlEncryptedData == null) {
                throw new XmlException("The EncryptedData element was not found.");
            }

            // Create an EncryptedData object and populate it.
            var encryptedData = new EncryptedData();
            // LoadXml reads the cipher details and cipher text from the element, and DecryptData
            // then uses the supplied AES key and IV.
            encryptedData.LoadXml(xmlEncryptedData);

            // Create a new EncryptedXml Object
            var exml = new EncryptedXml();

            // Decrypt the element using the symmetric key
            byte[] rgbOutput = exml.DecryptData(encryptedData, key);

            // Replace the encryptedData element with the plain text data.
            exml.ReplaceData(xmlEncryptedData, rgbOutput);

            // The returned document holds the plain text in place of the encrypted element, and
            // the file on disk is left unchanged.
            return xmlDoc;
        }

        #endregion

        /// <summary>
        /// The output is a newline, a dashed line, a newline, then the vehicle fields in braces.
        /// Null fields show as empty, because string concatenation treats null as empty.
        /// </summary>
        public override string ToString() {
            String displaytext = "\n--------------------------------------------------------------------------------------------\n";
            var Vehicle_Detials = "{ Mfr: " + Manufacturer + "; Model: " + Model + "; Year: " + Year + "; Engine: " + Engine + "; Gearbox: " + Gearbox + " }";
            displaytext += Vehicle_Detials;
            return displaytext;
        }

        /// <summary>
        /// This 32-byte buffer is used as the AES key and the 16-byte one below as the IV, which is
        /// one AES block.
        /// </summary>
        private readonly byte[] VALUE_1 = new byte[32];

        private readonly byte[] VALUE_2 = new byte[16];
    }
}
