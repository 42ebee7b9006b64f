/*
 * Keeps vehicle user configurations as encrypted XML files in a fixed folder, and moves deleted
 * ones to a second folder. Saving builds a plain XML document in a temp file, encrypts its root
 * element with AES into a .ugc file, and then deletes the temp file. Reading reverses this: it
 * decrypts into a temp file, reads the five metadata tags into a user config object, and deletes
 * the temp file. The constructor creates both folders, so every later call can assume they exist.
 * The same key bytes are used for encrypting and decrypting, so a file can only be read back with
 * that key and IV.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Security.Cryptography.Xml;
using System.Xml;
using System.Xml.Linq;
using Fenmerex.WP.Applications.SE5000CS.Libraries.DA.DataModels;
using Fenmerex.WP.Applications.SE5000CS.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Applications.SE5000CS.Libraries.DA.Interfaces.DataProviders;
using Fenmerex.WP.Common.XCut.SyleliaExceptions;

namespace Fenmerex.WP.Applications.SE5000CS.Libraries.DA.DataProviders
{
    /// <summary>
    /// For interacting with user configs and deleted user configs.
    /// </summary>
    public class SE5000UserConfigsDataProvider : ISE5000UserConfigsDataProvider
    {
        // Path to the configs folder.
        private const string USER_CONFIGS_PATH = @"C:\Your Documents\User Generated Configurations\";

        // Path to the deleted configs folder.
        private const string USER_DELETED_CONFIGS_PATH = @"C:\Your Documents\UGC Deleted Files\";

        /// <summary>
        /// All listing, import, save and delete paths are built from this folder.
        /// </summary>
        public string UserConfigsFolderPath => USER_CONFIGS_PATH;

        // Unique encryption keys (placeholders; supply the real key and IV).
        private readonly byte[] VALUE_1 = new byte[32];
        /// <summary>
        /// The 32-byte array matches the size of an AES-256 key, and the 16-byte array matches the
        /// AES block size needed for the IV.
        /// </summary>
        private readonly byte[] VALUE_2 = new byte[16];
        
        /// <summary>
        /// Creating the folders here keeps Directory.GetFiles, File.Copy and File.Move in the other
        /// methods from failing on a missing directory.
        /// </summary>
        public SE5000UserConfigsDataProvider()
        {
            if (!AreUserConfigDataFoldersPresent())
            {
                // Create the user configs directories.
                CreateUserConfigDataFolders();
            }
        }
        

        public List<ISE5000UserConfig> GetUserConfigs()
        {
            // Each matching file is decrypted and parsed in turn, so one file that can't be parsed
            // throws and the whole list is lost.
            string[] ugcPaths = Directory.GetFiles(UserConfigsFolderPath, "*.ugc");

            List<ISE5000UserConfig> ugcs = new List<ISE5000UserConfig>();
            foreach (string path in ugcPaths)
            {
                ugcs.Add(this.ParseUserConfig(path));
            }
            return ugcs;
        }

        /// <summary>
        /// A path ending in .ugc, in any letter case, is copied into the configs folder unless a
        /// file with the same name is already there. Such a skipped path counts neither as a
        /// success nor as a failure.
        /// </summary>
        public IEnumerable<ISE5000UserConfig> ImportUserConfigs(IList<string> ugcPaths)
        {
            List<string> importSuccesses = new List<string>();
            List<string> importFailures = new List<string>();
            string catPath;
            string destUgcConfigPath;

            foreach (string configPath in ugcPaths)
            {
                // Make sure the user config file is a valid UGC.
                if (this.IsValidUgc(configPath))
                {
                    // Only the file name is kept, so two sources with the same name in different
                    // folders collide, and the second one is skipped.
                    catPath = Path.GetFileName(configPath);
                    destUgcConfigPath = Path.Combine(
                            UserConfigsFolderPath,
                            catPath);

                    // See if we already have this UGC in our folder.
                    if (File.Exists(destUgcConfigPath))
                    {
                        // Nothing to do, but we don't want to claim the import was a success for this ugc.    
                        continue;
                    }

                    // Checking File.Exists first matters here, because File.Copy throws when the
                    // destination already exists.
                    importSuccesses.Add(configPath);
                    // Copy the file.
                    File.Copy(configPath, destUgcConfigPath);
                }
                else
                {
                    importFailures.Add(configPath);
                }
            }

            // Get the configs, convert each path to a IUserConfig..
            IEnumerable<ISE5000UserConfig> result = importSuccesses.Select(x => this.ParseUserConfig(x));

            // The Select is deferred, so files are decrypted and parsed only when the caller
            // enumerates the result, and again on each enumeration.
            return result;
        }


        /// <summary>
        /// Throws a SyleliaException when either argument is null. The file name is built from the
        /// five metadata fields plus a yyyyMMdd_HHmm timestamp, for example
        /// Make_Model_Year_Engine_Gearbox_yyyyMMdd_HHmm.ugc.
        /// </summary>
        public bool SaveUserConfig(ISE5000UserConfig userConfig, IList<ISE5000ConfigurationParameter> parameters)
        {
            if (userConfig == null)
                throw new SyleliaException("Method SaveUserConfig parameter userConfig is null", Common.XCut.Enum.EnumErrorCode.Unknown);
            if (parameters == null)
                throw new SyleliaException("Method SaveUserConfig parameter parameters is null", Common.XCut.Enum.EnumErrorCode.Unknown);

            // Create XML elements to hold everything.
            XElement metadata = new XElement("metadata",
                new XElement("manufacturer", userConfig.Manufacturer),
                new XElement("model", userConfig.Model),
                new XElement("year", userConfig.Year),
                new XElement("engine", userConfig.Engine),
                new XElement("gearbox", userConfig.Gearbox)
                );

            // Each parameter becomes one element holding Name, Value and RDI, in list order. An
            // empty list gives a document that holds only metadata.
            var configParameters = from p in parameters
                                   select new XElement("parameter",
                                              new XElement("Name", p.Name),
                                              new XElement("Value", p.Value),
                                              new XElement("RDI", p.RDI)
                                              );

            XDocument doc = new XDocument(
                            new XElement("UserConfiguration",
                                metadata, configParameters));

            // The plain XML goes to a temp file first, because EncryptUserConfigFile reads its
            // input from a path.
            string tempFile = Path.GetTempFileName();
            doc.Save(tempFile);

            // Construct the path we want to save this user config to.
            string pathPostfix = userConfig.Manufacturer + "_" + userConfig.Model
                + "_" + userConfig.Year + "_" + userConfig.Engine + "_" + userConfig.Gearbox 
                + "_" + DateTime.Now.ToString("yyyyMMdd_HHmm") + ".ugc";

            // Two saves of the same vehicle in the same minute get the same name, and the later
            // save replaces the earlier file.
            string ugcPath = Path.Combine(UserConfigsFolderPath, pathPostfix);


            // This Aes instance carries the same key and IV as in ParseUserConfig, which is what
            // lets the saved file be decrypted later.
            Aes key = Aes.Create();
            key.Key = VALUE_1;
            key.IV = VALUE_2;
            bool saveSuccess = this.EncryptUserConfigFile(tempFile, ugcPath, key);

            // The temp file holds the unencrypted XML and is removed once the encrypted copy is
            // written.
            File.Delete(tempFile);
            return saveSuccess;
        }
        
        public bool DeleteUserConfig(ISE5000UserConfig userConfig)
        {
            // Get the filename with the date added, for unique filenames in the deleted folder location.
            string todaysDate = DateTime.Now.ToString("yyMMddHHmmss");
            // A file named cfg.ugc becomes cfg-yyMMddHHmmss.ugc, so deleting files with the same
            // name at different seconds does not collide in the deleted folder.
            string datedFilename = Path.GetFileNameWithoutExtension(userConfig.FilePath) + "-" + todaysDate + Path.GetExtension(userConfig.FilePath);


            // Create the directory name.
            string localAppdata = Environment.GetFolderPath(Environment.SpecialFolder.Personal);

            string originalConfigPath = Path.Combine(UserConfigsFolderPath, userConfig.FilePath);
            string newConfigPath = Path.Combine(USER_DELETED_CONFIGS_PATH, datedFilename);
            // File.Move throws if the target exists or the source is missing. The method returns
            // true only when the move has completed.
            File.Move(originalConfigPath, newConfigPath);

            return true;
        }



        /// <summary>
        /// Decrypts the file into a temp copy and reads the first manufacturer, model, year, engine
        /// and gearbox tags, trimming each one. FilePath keeps the path that was passed in.
        /// </summary>
        private ISE5000UserConfig ParseUserConfig(string ugcFilePath)
        {
            string tempFile = Path.GetTempFileName();

            Aes key = Aes.Create();
            key.Key = VALUE_1;
            key.IV = VALUE_2;
            this.DecryptUserConfigFile(ugcFilePath, tempFile, key);

            XmlDataDocument xmldoc = new XmlDataDocument();
            XmlNodeList xmlnode;
            ISE5000UserConfig result;

            using (FileStream fs = new FileStream(tempFile, FileMode.Open, FileAccess.Read))
            {
                xmldoc.Load(fs);

                // If a tag is missing, xmlnode[0] is null and reading InnerText throws.
                xmlnode = xmldoc.GetElementsByTagName("manufacturer");
                string manufacturer = xmlnode[0].InnerText.Trim();

                xmlnode = xmldoc.GetElementsByTagName("model");
                string model = xmlnode[0].InnerText.Trim();

                xmlnode = xmldoc.GetElementsByTagName("year");
                string year = xmlnode[0].InnerText.Trim();

                xmlnode = xmldoc.GetElementsByTagName("engine");
                string engine = xmlnode[0].InnerText.Trim();

                xmlnode = xmldoc.GetElementsByTagName("gearbox");
                string gearbox = xmlnode[0].InnerText.Trim();
                
                result = new SE5000UserConfig
                {
                    Engine = engine,
                    FilePath = ugcFilePath,
                    Gearbox = gearbox,
                    Manufacturer = manufacturer,
                    Model = model,
                    Year = year
                };
            }

            // Deleting happens after the using block, so the FileStream has already released the
            // temp file.
            File.Delete(tempFile);

            return result;
        }

        private bool AreUserConfigDataFoldersPresent()
        {
            return Directory.Exists(UserConfigsFolderPath) && Directory.Exists(USER_DELETED_CONFIGS_PATH);
        }

        /// <summary>
        /// Each folder is checked on its own, so only the missing one is created.
        /// Directory.CreateDirectory also creates any missing parent folders.
        /// </summary>
        private bool CreateUserConfigDataFolders()
        {
            if (!Directory.Exists(UserConfigsFolderPath))
            {
                Directory.CreateDirectory(UserConfigsFolderPath);
            }

            if (!Directory.Exists(USER_DELETED_CONFIGS_PATH))
            {
                Directory.CreateDirectory(USER_DELETED_CONFIGS_PATH);
            }

            return true;
        }

        /// <summary>
        /// Expects a document whose EncryptedData element came from EncryptUserConfigFile. Only the
        /// first such element is decrypted.
        /// </summary>
        private bool DecryptUserConfigFile(string inputFile, string outputFile, Aes key)
        {
            // Load the document into an XML document with whitespace preserved.
            XmlDocument doc = new XmlDocument();
            doc.PreserveWhitespace = true;
            doc.Load(inputFile);

            // Look for the first EncryptedData element.
            XmlElement element = doc.GetElementsByTagName("EncryptedData")[0] as XmlElement;
            // Without an EncryptedData element, the cast yields null and an XmlException is thrown
            // instead.
            if (element == null)
            {
                throw new XmlException("The EncryptedData element was not found.");
            }

            // Convert the specified element to an EncryptedData element from XML elements.
            EncryptedData encryptedData = new EncryptedData();
            encryptedData.LoadXml(element);

            // Decrypt the EncryptedData with the supplied key.
            EncryptedXml encryptionXml = new EncryptedXml();
            // DecryptData uses the supplied Aes key and IV. ReplaceData then parses the plain
            // bytes back into XML in place of the EncryptedData element, which restores the
            // UserConfiguration root.
            byte[] rgbOutput = encryptionXml.DecryptData(encryptedData, key);

            // Replace the encrypted data with the unencrypted data
            encryptionXml.ReplaceData(element, rgbOutput);

            // Save the decrypted document to the output file.
            doc.Save(outputFile);

            return true;
        }


        /// <summary>
        /// Replaces the first UserConfiguration element, which is the root written by
        /// SaveUserConfig, with an EncryptedData element, and writes the result to outputFile.
        /// </summary>
        private bool EncryptUserConfigFile(string inputFile, string outputFile, Aes key)
        {
            XmlDocument doc = new XmlDocument();
            doc.PreserveWhitespace = true;
            doc.Load(inputFile);

            // Look for the UserConfiguration element.
            string tagName = "UserConfiguration";
            XmlElement element = doc.GetElementsByTagName(tagName)[0] as XmlElement;

            if (element == null)
            {
                string msg = "The XML root node '" + tagName + "' was not found in '" + inputFile + "'";
                throw new SyleliaException(msg, Common.XCut.Enum.EnumErrorCode.Unknown);
            }

            // Encrypt the element.
            EncryptedXml encryptionXml = new EncryptedXml();
            // Passing false encrypts the whole element, including its own tags, rather than only
            // its content, so decrypting later restores the complete element.
            byte[] rgbOutput = encryptionXml.EncryptData(element, key, false);

            // Create an EncryptedData object and populate it.
            EncryptedData encryptedData = new EncryptedData();
            encryptedData.Type = "http://www.w3.org/2001/04/xmlenc#aes256-cbc";
            string algorithm = "http://www.w3.org/2001/04/xmlenc#aes256-cbc";
            encryptedData.EncryptionMethod = new EncryptionMethod(algorithm);
            // The cipher bytes plus the AES-256-CBC method URI are all that ReplaceElement writes
            // in place of the root. DecryptUserConfigFile relies on this to find the algorithm
            // when it reads the file.
            encryptedData.CipherData.CipherValue = rgbOutput;

            // Replace the element from the original XmlDocument object with the encrypted element.
            EncryptedXml.ReplaceElement(element, encryptedData, false);

            // Save the encrypted document to an output file.
            doc.Save(outputFile);

            return true;
        }

        /// <summary>
        /// Only the extension is checked, case-insensitively through ToLower, so a file named X.UGC
        /// passes. The file's content and existence are not checked.
        /// </summary>
        private bool IsValidUgc(string ugcPath)
        {
            // check the path ends in .ugc
            return Path.GetExtension(ugcPath).ToLower() == ".ugc";
        }
    }
}
