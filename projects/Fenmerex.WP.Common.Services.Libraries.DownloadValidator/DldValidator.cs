/*
 * Decides whether a byte buffer is a card download or a VU download, checks its certificate chains
 * and file signatures, and turns the failures into report lines. Validate first reads the buffer
 * as card records (tag, type, length, value). If that fails, or no EF_ICC record appears, it
 * clears the file list and reads the buffer again as VU records, each starting with a 0x76 byte.
 * Parsing fills the shared Files list, the certificate fields and the card-type bytes. The
 * validation steps then check each chain, from an ERCA key or root file in the working directory
 * down to the card or VU certificate, and check each signed file against the end certificate of
 * its generation. Results live only in the public flags, so GetReport has meaning only after
 * Validate has run.
 */
using Fenmerex.WP.Common.Services.Libraries.DownloadValidator.DataTypes;
using Fenmerex.WP.Common.Services.Libraries.DownloadValidator.DataTypes.Interfaces;
using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Fenmerex.WP.Resources.Properties;
using System.Runtime.CompilerServices;

namespace Fenmerex.WP.Common.Services.Libraries.DownloadValidator
{
    /// <summary>
    /// All state of a run builds up during one Validate call, and nothing resets it at the start of
    /// a call.
    /// </summary>
    public class DldValidator
    {
        /// <summary>
        /// Required size of the Gen1 ERCA key file: CAR_LENGTH skipped bytes plus the key, 8 + 136
        /// = 144.
        /// </summary>
        private const ushort ERCA_G1_LEN = 144;
        /// <summary>
        /// Length of the key copied out of the ERCA key file; GetTechnicalDataLength also uses it
        /// as the fixed prefix of Gen1 technical data.
        /// </summary>
        private const ushort RSA_KEY_LENGTH = 136;
        /// <summary>
        /// Fixed size of each Gen1 certificate in a Gen1 VU overview record; two sit back to back,
        /// CA first, taking 388 bytes.
        /// </summary>
        private const ushort GEN1_CERT_LENGTH = 194;
        private const ushort CAR_LENGTH = 8;
        /// <summary>
        /// Both ERCA paths are relative, so File.ReadAllBytes resolves them against the process
        /// working directory each time a chain is checked.
        /// </summary>
        private const string ERCA_PATH_G2 = "ERCAGen2RootCertificate.bin";
        private const string ERCA_PATH_G1 = "ERCAGen1PublicKey.bin";
        /// <summary>
        /// Tags that open the CA certificate, VU certificate and signature records inside Gen2 VU
        /// records, read by AddGen2Overview and AddGen2VUFile.
        /// </summary>
        private const byte CA_CERT_RECORDTYPE = 0x04;
        private const byte VU_CERT_RECORDTYPE = 0x0F;
        private const byte SIGN_RECORDTYPE = 0x08;
        /// <summary>
        /// Size of the signature that follows each signed Gen1 VU record body.
        /// </summary>
        private const byte GEN1_SIGN_LENGTH = 128;
        /// <summary>
        /// Generation labels placed in report lines.
        /// </summary>
        private const string G1 = "G1";
        private const string G2 = "G2";

        /// <summary>
        /// The whole download; every parser reads it by index and none writes to it.
        /// </summary>
        private readonly byte[] Data;
        /// <summary>
        /// CAR the Gen1 CA certificate must carry, compared before its signature is checked with
        /// the ERCA key.
        /// </summary>
        private readonly byte[] ERCA_CAR_G1 = new byte[] { 0xFD, 0x45, 0x43, 0x20, 0x00, 0xFF, 0xFF, 0x01 };
        /// <summary>
        /// Gen2 root certificate, rebuilt from ERCA_PATH_G2 each time a Gen2 chain is checked.
        /// </summary>
        private ICertificate ERCA;
        /// <summary>
        /// Certificate fields start as objects with no data and the names used in reports, so they
        /// are never null references; parsing replaces them with objects built from downloaded
        /// bytes.
        /// </summary>
        private ICertificate? gen2CACertificate = new CertificateG2(null, GetCardFileName(0xC108));
        private ICertificate? gen2VUCertificate = new CertificateG2(null, "VU_Certificate");
        private ICertificate? gen2CardCertificate = new CertificateG2(null, GetCardFileName(0xC100));
        private ICertificate? gen2CardSignCertificate = new CertificateG2(null, GetCardFileName(0xC101));
        private ICertificate? gen2LinkCertificate = new CertificateG2(null, GetCardFileName(0xC109));
        private ICertificate? caCertificate = new CertificateG1(null, GetCardFileName(0xC108));
        private ICertificate? vuCertificate = new CertificateG1(null, "VU_Certificate");
        private ICertificate? cardCertificate = new CertificateG1(null, GetCardFileName(0xC100));
        /// <summary>
        /// Parsed files of the current pass; the card pass fills it, and Validate clears it before
        /// the VU pass.
        /// </summary>
        private readonly List<DownloadFile> Files = new();
        /// <summary>
        /// First data byte of the Gen1 and Gen2 EF_Application_Identification records. A null
        /// cardType makes the Gen1 card check mark the buffer as not a card download; a null
        /// cardTypeGen2 skips the Gen2 card check.
        /// </summary>
        private byte? cardType = null;
        private byte? cardTypeGen2 = null;
        /// <summary>
        /// Set once a Gen2 VU overview or Gen2 VU record is parsed. It picks the Gen2 chain in
        /// ValidateVUCertificates and GetReport, and tags later Gen1-format records as generation
        /// 2.
        /// </summary>
        private bool VUGen2 = false;
        public bool Faulty
        {
            get
            {
                // True when both download flags are set, when any signature flag or the Gen1
                // certificate flag is set, or when the Gen2 certificate flag is set. Example: a
                // card download (IsNotCardDownload false) with only ExpiredCertificates set gives
                // false, since expiry is not part of the formula.
                return !((!IsNotCardDownload || !IsNotVUDownload) && (!InvalidSignaturesG1 && !InvalidSignaturesG2 && !InvalidCertificatesG1)) || InvalidCertificatesG2;
            }
        }

        /// <summary>
        /// Starts false so the card pass runs first; parsing or validation sets it when the buffer
        /// does not fit the card layout.
        /// </summary>
        public bool IsNotCardDownload { get; private set; } = false;

        /// <summary>
        /// Starts true and is cleared only at the start of the VU pass, so a buffer accepted as a
        /// card download keeps it true.
        /// </summary>
        public bool IsNotVUDownload { get; private set; } = true;

        /// <summary>
        /// This is a temporarry bool which tracks the presence of the inserted card information (EF_ICC and files under DF_MF_GEN1)
        /// The validation should fail if the download does not contain data about the card itself.
        /// </summary>
        public bool ICCIsMissing { get; private set; } = true;

        /// <summary>
        /// Set when a VU file that VUCauseEvent15 lists fails its signature check.
        /// </summary>
        public bool Event15 { get; private set; } = false;

        /// <summary>
        /// Set when a certificate that passed its checks is expired. It appears in the report but
        /// does not count toward Faulty.
        /// </summary>
        public bool ExpiredCertificates { get; private set; } = false;

        public bool InvalidCertificatesG2 { get; private set; } = false;
        public bool InvalidCertificatesG1 { get; private set; } = false;

        public bool InvalidSignaturesG1 { get; private set; } = false;
        public bool InvalidSignaturesG2 { get; private set; } = false;

        /// <summary>
        /// Keeps a reference to the caller's array. Registering the code page provider changes
        /// Encoding for the whole process.
        /// </summary>
        public DldValidator(byte[] data)
        {
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
            Data = data;
        }

        /// <summary>
        /// Reads the whole file into memory; a missing file throws FileNotFoundException before any
        /// state is set.
        /// </summary>
        public DldValidator(string fileName)
        {
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
            if (File.Exists(fileName))
                Data = File.ReadAllBytes(fileName);
            else
                throw new FileNotFoundException("Could not find the specified file!");
        }

        /// <summary>
        /// Runs the card pass, then runs the VU pass only if the buffer was ruled out as a card
        /// download. Exceptions from ParseCardData and ParseVUData, such as reads past the end of
        /// Data, become the matching flag. Exceptions from the validation steps, such as a
        /// wrong-sized ERCA key file, reach the caller.
        /// </summary>
        public void Validate()
        {
            try
            {
                ParseCardData();
            }
            catch 
            { 
                IsNotCardDownload= true; 
            }
            // A buffer that parses cleanly but has no EF_ICC record (id 0x0002) is still not taken
            // as a card download.
            if(ICCIsMissing)
            {
                IsNotCardDownload= true;
            }
            // This runs even when the card flag is already set; Faulty then returns early, because
            // IsNotVUDownload is still true at that point.
            ValidateCardData();
            // ValidateCertificatesG1 can also set the card flag when no Gen1 card type was parsed,
            // which sends the buffer to the VU pass.
            if (IsNotCardDownload)
            {
                // Clears every result flag of the card pass, and the file list, so the VU pass is
                // judged on its own.
                IsNotVUDownload = false;
                ExpiredCertificates = false;
                InvalidCertificatesG1 = false;
                InvalidCertificatesG2 = false;
                InvalidSignaturesG1 = false;
                InvalidSignaturesG2 = false;
                Files.Clear();
                // Any exception while reading VU records, such as an index past the end of Data,
                // marks the buffer as not a VU download.
                try { ParseVUData(); } catch { IsNotVUDownload = true; }
                // This runs even after a parse failure, using whatever files and certificates were
                // built before it.
                ValidateVUData();
            }
        }
           
        /// <summary>
        /// Checks the Gen1 and Gen2 card chains, then checks each signed card file with the end
        /// certificate of its generation. A file whose generation's chain failed is skipped and
        /// sets no signature flag.
        /// </summary>
        private void ValidateCardData()
        {
            if (Faulty)
            {
                return;
            }
            // Both chains are checked, so that files of one generation can still be verified when
            // the other chain fails.
            ValidateCertificatesG1();
            ValidateCertificatesG2();
            // With both chains invalid no signature can be checked; with only one invalid, files
            // of the other generation are still checked.
            if (InvalidCertificatesG1 && InvalidCertificatesG2)
            {
                return;
            }
            foreach (var file in Files)
            {
                // CardNeedsSignature decides which file ids carry a signature; certificate ids and
                // EF_ICC do not.
                bool properSign = CardNeedsSignature(file) && file.Data is not null;
                bool properGen1 = file.FileGen == 1 && !InvalidCertificatesG1;
                bool properGen2 = file.FileGen == 2 && !InvalidCertificatesG2;
                if (CardNeedsSignature(file) && file.Data is not null)
                {
                    if (properSign && properGen1)
                    {
                        // Gen1 signatures are checked against the card certificate and Gen2 ones
                        // against the card-sign certificate. CheckFileSignature records the
                        // outcome on the file, read back through SignatureInvalid.
                        cardCertificate.CheckFileSignature(file);
                        if (file.SignatureInvalid)
                        {
                            InvalidSignaturesG1 = true;
                        }
                    }
                    else if (properSign && properGen2)
                    {
                        gen2CardSignCertificate.CheckFileSignature(file);
                        if (file.SignatureInvalid)
                            InvalidSignaturesG2 = true;
                    }
                    // A signed file of generation 0 (a type AddCardFile did not map) means the
                    // record types do not fit the card layout.
                    if (file.FileGen != 1 && file.FileGen != 2)
                    {
                        IsNotCardDownload = true;
                    }
                }
            }
        }

        /// <summary>
        /// Checks the Gen1 chain ERCA key → CA certificate → card certificate, each step using the
        /// CHR and public key of the level above. Expiry of either certificate only sets
        /// ExpiredCertificates.
        /// </summary>
        private void ValidateCertificatesG1()
        {
            if (cardType is not null)
            {
                // The file is read on every call; ReadAllBytes throws if it is missing, and the
                // exception leaves Validate.
                byte[] gen2Bytes = File.ReadAllBytes(ERCA_PATH_G1);

                // The file must be exactly 144 bytes; any other size throws, and Validate does not
                // catch it.
                if (gen2Bytes is not null && gen2Bytes.Length == ERCA_G1_LEN)
                {
                    byte[] abc8 = new byte[RSA_KEY_LENGTH];
                    // Skips the first 8 bytes and copies bytes 8 to 143 as the key.
                    Array.Copy(gen2Bytes, CAR_LENGTH, abc8, 0, RSA_KEY_LENGTH);
                    if (!caCertificate.Faulty)
                    {

                        // The three checks run in order and each may set the certificate's Faulty
                        // flag, which is read only after all three have run.
                        caCertificate.CheckCAR(ERCA_CAR_G1);
                        caCertificate.CheckOwnSignature(abc8);
                        // The Gen1 CA certificate must carry the Reserved equipment type.
                        caCertificate.CheckCHA(EquipmentType.EnumEqtType.Reserved);
                        if (!caCertificate.Faulty && !cardCertificate.Faulty)
                        {
                            if (caCertificate.Expired)
                            {
                                ExpiredCertificates = true;
                            }
                            // The card certificate must name the CA's CHR as its CAR and verify
                            // with the CA's public key.
                            cardCertificate.CheckCAR(caCertificate.CHR);
                            cardCertificate.CheckOwnSignature(caCertificate.PublicKey);
                            if (cardType is not null)
                            {
                                // The card certificate's CHA must match the equipment type derived
                                // from the card type byte.
                                cardCertificate.CheckCHA(EquipmentType.GetCardEqtType(cardType.Value));
                            }
                            if (cardCertificate.Faulty)
                            {
                                InvalidCertificatesG1 = true;
                            }
                            else
                            {
                                if (cardCertificate.Expired)
                                {
                                    ExpiredCertificates = true;
                                }
                            }
                        }
                        else
                        {
                            InvalidCertificatesG1 = true;
                        }
                    }
                    else
                    {
                        InvalidCertificatesG1 = true;
                    }
                }
                else
                {
                    throw new ArgumentOutOfRangeException("Invalid ERCA Public Key!");
                }
            }
            else
            {
                // With no Gen1 card type there is no card chain to check, so the buffer is marked
                // as not a card download.
                IsNotCardDownload = true;
            }
        }

        /// <summary>
        /// Checks the Gen2 chain ERCA root → CA → card-sign and card certificates when a Gen2 card
        /// type was parsed; otherwise nothing is checked and InvalidCertificatesG2 keeps its value.
        /// The link certificate is not part of this chain.
        /// </summary>
        private void ValidateCertificatesG2()
        {
            if (cardTypeGen2 is not null)
            {
                // The root certificate is self-signed: its CAR must equal its own CHR, and its
                // signature is checked with its own public key.
                ERCA = new CertificateG2(File.ReadAllBytes(ERCA_PATH_G2), "European_Root_Certificate");
                ERCA.CheckCAR(ERCA.CHR);
                ERCA.CheckOwnSignature(ERCA.PublicKey);
                ERCA.CheckCHA(EquipmentType.EnumEqtType.ERCA);
                if (!ERCA.Faulty)
                {
                    if(ERCA.Expired)
                    {
                        // A root certificate that is expired or faulty throws instead of setting a
                        // flag, so the caller of Validate sees it.
                        throw new ArgumentOutOfRangeException("Expired ERCA certificate!");
                    }
                    if (!gen2CACertificate.Faulty)
                    {
                        gen2CACertificate.CheckCAR(ERCA.CHR);
                        gen2CACertificate.CheckOwnSignature(ERCA.PublicKey);
                        gen2CACertificate.CheckCHA(EquipmentType.EnumEqtType.MSCA);
                        if (!gen2CACertificate.Faulty)
                        {
                            if (gen2CACertificate.Expired)
                            {
                                ExpiredCertificates = true;
                            }
                            // The card-sign and card certificates are each checked against the
                            // same CA. Either one failing sets InvalidCertificatesG2, which on its
                            // own makes Faulty true.
                            if (!gen2CardSignCertificate.Faulty)
                            {
                                gen2CardSignCertificate.CheckCAR(gen2CACertificate.CHR);
                                gen2CardSignCertificate.CheckOwnSignature(gen2CACertificate.PublicKey);
                                if (cardTypeGen2 is not null)
                                {
                                    gen2CardSignCertificate.CheckCHA(EquipmentType.GetCardSignEqtType(cardTypeGen2.Value));
                                }
                                if (gen2CardSignCertificate.Faulty)
                                {
                                    InvalidCertificatesG2 = true;
                                }
                                else
                                {
                                    if(gen2CardSignCertificate.Expired)
                                    {
                                        ExpiredCertificates = true;
                                    }
                                }
                            }
                            else
                            {
                                InvalidCertificatesG2 = true;
                            }
                            if (!gen2CardCertificate.Faulty)
                            {
                                gen2CardCertificate.CheckCAR(gen2CACertificate.CHR);
                                gen2CardCertificate.CheckOwnSignature(gen2CACertificate.PublicKey);
                                if (cardTypeGen2 is not null)
                                {
                                    gen2CardCertificate.CheckCHA(EquipmentType.GetCardEqtType(cardTypeGen2.Value));
                                }
                                if (gen2CardCertificate.Faulty)
                                {
                                    InvalidCertificatesG2=true;
                                }
                                else
                                {
                                    if (gen2CardCertificate.Expired)
                                    {
                                        ExpiredCertificates = true;
                                    }
                                }
                            }
                            else
                            {
                                InvalidCertificatesG2 = true;
                            }
                        }
                        else
                        {
                            InvalidCertificatesG2 = true;
                        }
                    }
                    else
                    {
                        InvalidCertificatesG2 = true;
                    }
                }
                else
                {
                    throw new ArgumentOutOfRangeException("Invalid ERCA certificate!");
                }
            }
        }

        /// <summary>
        /// Checks the VU chain of the generation found while parsing: for Gen1, ERCA key → CA → VU
        /// certificate; for Gen2, ERCA root → CA → VU certificate. Failures set the Gen1 or Gen2
        /// certificate flag, and expiry sets ExpiredCertificates, as in the card checks.
        /// </summary>
        private void ValidateVUCertificates()
        {
            if (!VUGen2)
            {
                // Same 144-byte key file rule as in ValidateCertificatesG1; a wrong size throws to
                // the caller.
                byte[] gen2Bytes = File.ReadAllBytes(ERCA_PATH_G1);

                if (gen2Bytes is not null && gen2Bytes.Length == ERCA_G1_LEN)
                {
                    byte[] abc8 = new byte[RSA_KEY_LENGTH];
                    Array.Copy(gen2Bytes, CAR_LENGTH, abc8, 0, RSA_KEY_LENGTH);
                    if (!caCertificate.Faulty)
                    {
                        caCertificate.CheckCAR(ERCA_CAR_G1);
                        caCertificate.CheckOwnSignature(abc8);
                        caCertificate.CheckCHA(EquipmentType.EnumEqtType.Reserved);
                        if (!caCertificate.Faulty && !vuCertificate.Faulty)
                        {
                            if (caCertificate.Expired)
                            {
                                ExpiredCertificates = true;
                            }
                            vuCertificate.CheckCAR(caCertificate.CHR);
                            vuCertificate.CheckOwnSignature(caCertificate.PublicKey);
                            // A Gen1 VU certificate must carry the VehicleUnit equipment type.
                            vuCertificate.CheckCHA(EquipmentType.EnumEqtType.VehicleUnit);
                            if (vuCertificate.Faulty)
                            {
                                InvalidCertificatesG1 = true;
                            }
                            else
                            {
                                if (vuCertificate.Expired)
                                {
                                    ExpiredCertificates = true;
                                }
                            }
                        }
                        else
                        {
                            InvalidCertificatesG1 = true;
                        }
                    }
                    else
                    {
                        InvalidCertificatesG1 = true;
                    }
                }
                else
                {
                    throw new ArgumentOutOfRangeException("Invalid ERCA Public Key!");
                }
            }
            else
            {
                // The Gen2 path follows ValidateCertificatesG2, with the VU certificate in place
                // of the two card certificates and VehicleUnitSign as its required type.
                ERCA = new CertificateG2(File.ReadAllBytes(ERCA_PATH_G2), "European_Root_Certificate");
                ERCA.CheckCAR(ERCA.CHR);
                ERCA.CheckOwnSignature(ERCA.PublicKey);
                ERCA.CheckCHA(EquipmentType.EnumEqtType.ERCA);
                if (!ERCA.Faulty)
                {
                    if (ERCA.Expired)
                    {
                        throw new ArgumentOutOfRangeException("Expired ERCA certificate!");
                    }
                    if (!gen2CACertificate.Faulty)
                    {
                        gen2CACertificate.CheckCAR(ERCA.CHR);
                        gen2CACertificate.CheckOwnSignature(ERCA.PublicKey);
                        gen2CACertificate.CheckCHA(EquipmentType.EnumEqtType.MSCA);
                        if (!gen2CACertificate.Faulty)
                        {
                            if (gen2CACertificate.Expired)
                            {
                                ExpiredCertificates = true;
                            }
                            if (!gen2VUCertificate.Faulty)
                            {
                                gen2VUCertificate.CheckCAR(gen2CACertificate.CHR);
                                gen2VUCertificate.CheckOwnSignature(gen2CACertificate.PublicKey);
                                gen2VUCertificate.CheckCHA(EquipmentType.EnumEqtType.VehicleUnitSign);
                                if (gen2VUCertificate.Faulty)
                                {
                                    InvalidCertificatesG2 = true;
                                }
                                else
                                {
                                    if (gen2VUCertificate.Expired)
                                    {
                                        ExpiredCertificates = true;
                                    }
                                }
                            }
                            else
                            {
                                InvalidCertificatesG2 = true;
                            }
                        }
                        else
                        {
                            InvalidCertificatesG2 = true;
                        }
                    }
                    else
                    {
                        InvalidCertificatesG2 = true;
                    }
                }
                else
                {
                    throw new ArgumentOutOfRangeException("Invalid ERCA certificate!");
                }
            }
        }

        /// <summary>
        /// The method which returns a list of report lines after validation is done.
        /// </summary>
        /// <returns></returns>
        public List<string> GetReport()
        {
            // Builds lines from the flags and certificates that Validate left behind: certificate
            // lines first, then one line for each file whose signature failed.
            var report = new List<string>();
            // When neither layout fits, a single line is returned.
            if (IsNotCardDownload && IsNotVUDownload)
            {
                report.Add(WPResources.NotTachoOrCardDownload);
                return report;
            }
            // For a card download the Gen1 certificates are always considered, and the Gen2 ones
            // only when a Gen2 card type was parsed. For a VU download only the chain of the
            // parsed generation is considered.
            if (!IsNotCardDownload)
            {
                ReportCertificate(caCertificate, ref report);
                ReportCertificate(cardCertificate, ref report);
                if(cardTypeGen2.HasValue)
                {
                    ReportCertificate(gen2CACertificate, ref report);
                    ReportCertificate(gen2LinkCertificate, ref report);
                    ReportCertificate(gen2CardSignCertificate, ref report);
                    ReportCertificate(gen2CardCertificate, ref report);
                }
            }
            else
            {
                if (VUGen2)
                {
                    ReportCertificate(gen2CACertificate, ref report);
                    ReportCertificate(gen2VUCertificate, ref report);
                }
                else
                {
                    ReportCertificate(caCertificate, ref report);
                    ReportCertificate(vuCertificate, ref report);
                }
            }

            // Files holds only the pass that was kept, because Validate clears the card files
            // before the VU pass.
            foreach (var file in Files)
            {
                if (file.SignatureInvalid)
                {
                    // For id 0x02, the first four bytes are read as a big-endian count of seconds
                    // added to DateTime.UnixEpoch. Example: bytes 00 01 51 80 give 86400 seconds,
                    // one day after the epoch.
                    if (file.FileId == 0x02 && file.Data is not null)
                    {
                        var time = BinaryPrimitives.ReverseEndianness(BitConverter.ToUInt32(file.Data, 0));
                        report.Add($"{WPResources.InvalidSignature} {G1}: {file.Name} {DateTime.UnixEpoch.AddSeconds(time).ToString("dd.MM.yyyy")}");
                    }
                    else if ((file.FileId == 0x22 || file.FileId == 0x32) && file.Data is not null)
                    {
                        // Ids 0x22 and 0x32 read the same kind of value from bytes 5 to 8, so the
                        // data must hold at least 9 bytes or BitConverter throws.
                        var time = BinaryPrimitives.ReverseEndianness(BitConverter.ToUInt32(file.Data, 5));
                        report.Add($"{WPResources.InvalidSignature} {G2}: {file.Name} {DateTime.UnixEpoch.AddSeconds(time).ToString("dd.MM.yyyy")}");
                    }
                    else
                    {
                        // Other files are labelled by generation and named by file name, or by the
                        // id in four hex digits when no name was found; for example, id 0x1234
                        // prints as 1234.
                        report.Add($"{WPResources.InvalidSignature} {(file.FileGen == 1 ? G1 : G2)}: {file.Name ?? file.FileId.ToString("X4")}");
                    }
                }
            }
            return report;
        }

        /// <summary>
        /// Adds at most one line, and Faulty wins over Expired. The G1 or G2 label comes from the
        /// runtime type: anything other than CertificateG1 is labelled G2.
        /// </summary>
        private static void ReportCertificate(ICertificate certificate, ref List<string> report)
        {
            if (certificate.Faulty)
            {
                report.Add($"{WPResources.InvalidCertificate} {(certificate is CertificateG1 ? G1 : G2)}: {certificate.Name}");
            }
            else if (certificate.Expired)
            {
                report.Add($"{WPResources.EXPIRED} {(certificate is CertificateG1 ? G1 : G2)}: {certificate.Name}");
            }
        }

        /// <summary>
        /// Walks VU records one after another. Each begins with the byte 0x76, followed by a record
        /// type byte that picks the reader, and each reader moves index past its record.
        /// </summary>
        private void ParseVUData()
        {
            int index = 0;
            while (index < Data.Length)
            {
                // A byte other than 0x76 at a record start ends the walk, and the length check
                // after the loop decides what that means.
                if (Data[index++] != 0x76)
                {
                    break;
                }
                // Data[index] is the record type, not yet consumed; an unknown type rules out a VU
                // download at once.
                if (GetVUFileName(Data[index]) is null)
                    IsNotVUDownload = true;
                if (IsNotVUDownload == true) return;

                var recordType = Data[index++];

                // 0x21 and 0x31 also have bit 0x20 set, so the overview test must come before the
                // bit test. Example: 0x23 has the bit and goes to AddGen2VUFile; 0x03 does not and
                // goes to AddGen1VUFile.
                if (recordType == 0x01)
                {
                    AddGen1Overview(ref index);
                }
                else if (recordType == 0x21 || recordType == 0x31)
                {
                    AddGen2Overview(ref index, recordType);
                }
                else if ((recordType & 0x20) == 0x20)
                {
                    AddGen2VUFile(ref index, recordType);
                }
                else
                {
                    AddGen1VUFile(ref index, recordType);
                }
            }
            // The records must cover the buffer exactly; a reader that stops early or overshoots
            // leaves index different from Data.Length.
            if (index != Data.Length)
            {
                IsNotVUDownload = true;
            }

        }

        /// <summary>
        /// Works like ValidateCardData but with the VU chain and the VU signature list: Gen1 files
        /// are checked with the Gen1 VU certificate and Gen2 files with the Gen2 one.
        /// </summary>
        private void ValidateVUData()
        {
            ValidateVUCertificates();
            if (InvalidCertificatesG1 && InvalidCertificatesG2) return;
            foreach (var file in Files)
            {
                bool properSign = VUNeedsSignature(file) && file.Data is not null;
                bool properGen1 = file.FileGen == 1 && !InvalidCertificatesG1;
                bool properGen2 = file.FileGen == 2 && !InvalidCertificatesG2;
                if (VUNeedsSignature(file) && file.Data is not null)
                {
                    if (properSign && properGen1)
                    {
                        vuCertificate.CheckFileSignature(file);
                        if (file.SignatureInvalid)
                        {
                            InvalidSignaturesG1 = true;
                            // Only some record kinds raise Event15; VUCauseEvent15 decides which.
                            if (VUCauseEvent15(file)) Event15 = true;
                        }
                    }
                    else if (properSign && properGen2)
                    {
                        gen2VUCertificate.CheckFileSignature(file);
                        if (file.SignatureInvalid)
                        {
                            InvalidSignaturesG2 = true;
                            if (VUCauseEvent15(file)) Event15 = true;
                        }
                    }
                    if (file.FileGen != 1 && file.FileGen != 2)
                    {
                        IsNotVUDownload = true;
                    }
                }
            }
        }

        /// <summary>
        /// Reads card records: a 2-byte big-endian tag, a 1-byte type, a 2-byte big-endian length
        /// and the value, optionally followed by a signature record with the same tag. Example: 05
        /// 01 00 00 02 AA BB gives tag 0x0501, type byte 0x00, length 2 and data AA BB.
        /// </summary>
        private void ParseCardData()
        {
            int index = 0;
            // Stops at the first record that does not fit, so later bytes are never read.
            while (index < Data.Length && !IsNotCardDownload)
            {

                var tagL = (ushort)(Data[index++] << 8);
                tagL += Data[index++];
                EnumTLVType type;
                // An undefined type byte marks the buffer as not a card download; index still
                // moves past the record, but the record is not added.
                if (!Enum.IsDefined(typeof(EnumTLVType), (int)Data[index++]))
                {
                    IsNotCardDownload= true;
                    type = EnumTLVType.Undefined;
                }
                else
                {
                    type = (EnumTLVType)Data[index - 1];
                }


                ushort lengthL = (ushort)(Data[index++] << 8);
                lengthL += Data[index++];

                byte[]? dataL = null;
                byte[]? dataS = null;

                // A value that runs past the end of Data is not copied; index still advances, and
                // the loop then stops on the flag.
                if (index + lengthL > Data.Length)
                {
                    IsNotCardDownload = true;
                }
                else
                {
                    dataL = new byte[lengthL];

                    Array.Copy(Data, index, dataL, 0, lengthL);
                }

                index += lengthL;

                // A signature record repeats the data record's tag, followed by type byte 0x01 or
                // 0x03; index + 2 < Data.Length makes sure those three bytes exist. Its own type
                // byte is not passed on, so AddCardFile sees only the data record's type.
                if (index + 2 < Data.Length
                    && ((ushort)((Data[index] << 8) + Data[index + 1])) == tagL
                    && (Data[index + 2] == 0x01 || Data[index + 2] == 0x03))
                {
                    index += 3;

                    // If these two length bytes lie past the end of Data, the read throws, and
                    // Validate turns that into the card flag.
                    ushort lengthS = (ushort)(Data[index++] << 8);
                    lengthS += Data[index++];

                    if (index + lengthS > Data.Length)
                    {
                        IsNotCardDownload = true;
                    }
                    else
                    {
                        dataS = new byte[lengthS];

                        Array.Copy(Data, index, dataS, 0, lengthS);
                    }

                    index += lengthS;
                }

                if(!IsNotCardDownload)
                    AddCardFile(type, tagL, dataL, dataS);
            }
        }

        /// <summary>
        /// Files each record by id: certificate ids replace the certificate fields, 0x0501 also
        /// stores the card type byte, and other ids become DownloadFile entries. Records whose type
        /// is not a data type are stored with their bytes as the signature and no data.
        /// </summary>
        private void AddCardFile(EnumTLVType type, ushort fileId, byte[] data, byte[]? signature = null)
        {
            DownloadFile file;
            string fileName = GetCardFileName(fileId);
            // An unknown id marks the buffer as not a card download, but the record is still
            // stored, with a null name.
            if (fileName is null)
            {
                IsNotCardDownload = true;
            }
            byte fileGen = 0x00;
            // Generation stays 0 for types outside these four; ValidateCardData treats such a file
            // as not a card download if it needs a signature.
            if (type == 0 || type == EnumTLVType.SignGen1)
            {
                fileGen = 1;
            }
            else if (type == EnumTLVType.DataGen2 || type == EnumTLVType.SignGen2)
            {
                fileGen = 2;
            }
            switch (fileId)
            {
                case 0x0002:
                    // Seeing EF_ICC is what lets Validate accept the buffer as a card download.
                    ICCIsMissing= false;
                    file = new DownloadFile(fileId, fileName, fileGen, data, signature);
                    Files.Add(file);
                    break;
                case 0xC100:
                    {
                        // Certificates are not added to Files, and a later record with the same id
                        // and type replaces an earlier one. Records of other types for this id are
                        // dropped.
                        if (type == EnumTLVType.DataGen1)
                            cardCertificate = new CertificateG1(data, fileName);
                        else if (type == EnumTLVType.DataGen2)
                            gen2CardCertificate = new CertificateG2(data, fileName);
 
                        break;
                    }
                case 0xC101:
                    {
                        // The Gen1 record under 0xC101 is kept as an ordinary file, while the Gen2
                        // one becomes the card-sign certificate; 0xC109 below follows the same
                        // split.
                        if (type == EnumTLVType.DataGen1)
                        {
                            file = new DownloadFile(fileId, fileName, fileGen, data, signature);
                            Files.Add(file);
                        }
                        else if (type == EnumTLVType.DataGen2)
                            gen2CardSignCertificate = new CertificateG2(data, fileName);

                        break;
                    }
                case 0xC108:
                    {
                        if (type == EnumTLVType.DataGen1)
                            caCertificate = new CertificateG1(data, fileName);
                        else if (type == EnumTLVType.DataGen2)
                            gen2CACertificate = new CertificateG2(data, fileName);
                        
                        break;
                    }
                case 0xC109:
                    {
                        if (type == EnumTLVType.DataGen1)
                        {
                            file = new DownloadFile(fileId, fileName, fileGen, data, signature);
                            Files.Add(file);
                        }
                        else if (type == EnumTLVType.DataGen2)
                            gen2LinkCertificate = new CertificateG2(data, fileName);

                        break;
                    }
                case 0x0501:
                    if (type == EnumTLVType.DataGen1)
                    {
                        file = new DownloadFile(fileId, fileName, fileGen, data, signature);
                        // The first data byte becomes the card type used in the CHA checks. An
                        // empty array throws here, inside the try in Validate.
                        if(file.Data is not null)
                            cardType = file.Data[0];
                    }
                    else if (type == EnumTLVType.DataGen2)
                    {
                        file = new DownloadFile(fileId, fileName, fileGen, data, signature);
                        if(file.Data is not null)
                            cardTypeGen2 = file.Data[0];
                    }
                    else
                        file = new DownloadFile(fileId, fileName, fileGen, null, data);
                    Files.Add(file);
                    break;
                default:
                    // Type 0 and DataGen2 keep the bytes as data, along with any trailing
                    // signature record; every other type keeps the bytes as the signature, with no
                    // data.
                    if (type == 0 || type == EnumTLVType.DataGen2)
                        file = new DownloadFile(fileId, fileName, fileGen, data, signature);
                    else
                        file = new DownloadFile(fileId, fileName, fileGen, null, data);
                    Files.Add(file);
                    break;
            }

        }

        /// <summary>
        /// Reads a Gen1-format VU record: a body whose length GetVUFileLength derives from counts
        /// inside it, then a 128-byte signature when VUNeedsSignature lists the id. Example: id
        /// 0x00 has a 2-byte body and no signature, so index moves by 2.
        /// </summary>
        private void AddGen1VUFile(ref int index, ushort fileId)
        {
            int length = GetVUFileLength(fileId, index);

            byte[]? data2 = null;
            // Range slicing copies the bytes and throws if the range passes the end of Data;
            // Validate catches that.
            var data=Data[new Range(index, index + length)];

            index += length;
            // A throwaway DownloadFile is built only to ask VUNeedsSignature, which looks at the
            // id alone.
            if (VUNeedsSignature(new DownloadFile(fileId, GetVUFileName(fileId), 1, null, null)))
            {
                data2 = Data[new Range(index, index + GEN1_SIGN_LENGTH)];
                index += GEN1_SIGN_LENGTH;
            }
            if(index > Data.Length)
            {
                IsNotVUDownload = true;
                return;
            }
            // The generation follows VUGen2, so records from this reader count as Gen2 once a Gen2
            // record has appeared earlier in the buffer.
            Files.Add(new DownloadFile(fileId, GetVUFileName(fileId), (byte)(VUGen2?2:1), data, data2));
        }

        /// <summary>
        /// Reads the Gen1 overview: two 194-byte certificates (CA, then VU) that replace the Gen1
        /// certificate fields, then the overview body and its 128-byte signature, stored as file 1.
        /// Example: a 265-byte body makes the record take 388 + 265 + 128 = 781 bytes after the
        /// type byte.
        /// </summary>
        private void AddGen1Overview(ref int index)
        {
            byte[]? data2 = null;
            byte[]? data = null;

            caCertificate = new CertificateG1(Data[new Range(index, index + GEN1_CERT_LENGTH)], "CA_Certificate");
            index += GEN1_CERT_LENGTH;
            vuCertificate = new CertificateG1(Data[new Range(index, index + GEN1_CERT_LENGTH)], "VU_Certificate");
            index += GEN1_CERT_LENGTH;
            // The body length comes from counts inside the body itself, which starts right after
            // the two certificates.
            int length = GetVUFileLength(1, index);

            data = Data[new Range(index, index + length)];
            index += length;
            // The 128 signature bytes follow the body directly; slicing throws if they pass the
            // end of Data.
            data2 = Data[new Range(index, index + GEN1_SIGN_LENGTH)];
            index += GEN1_SIGN_LENGTH;
            if (index > Data.Length)
            {
                IsNotVUDownload = true;
                return;
            }
            Files.Add(new DownloadFile(1, GetVUFileName(1), 1, data, data2));
        }

        /// <summary>
        /// Reads a Gen2 overview as a run of records. Each has a 1-byte tag, a 2-byte big-endian
        /// item size and a 2-byte big-endian item count, and its content takes size × count bytes.
        /// The first two records must be the CA and VU certificates; the rest, up to a signature
        /// record or a 0x76 byte at a record start, form the signed data.
        /// </summary>
        private void AddGen2Overview(ref int index, ushort fileId)
        {
            byte[]? data = null;
            byte[]? data2 = null;

            var TLV_Tag = Data[index++];

            // BitConverter reads in host byte order and ReverseEndianness swaps it, so on a
            // little-endian host the two bytes are taken as big-endian.
            var TLV_Length = BinaryPrimitives.ReverseEndianness(BitConverter.ToUInt16(Data, index));
            index += 2;


            var TLV_ValueBytes = BinaryPrimitives.ReverseEndianness(BitConverter.ToUInt16(Data, index));
            index += 2;

            // A wrong first tag ends the VU pass as not a VU download.
            if (TLV_Tag != CA_CERT_RECORDTYPE)
            {
                IsNotVUDownload = true;
                return;
            }
            // Only the first item (TLV_Length bytes) becomes the certificate, while index skips
            // all TLV_Length × TLV_ValueBytes bytes.
            gen2CACertificate = new CertificateG2(Data[new Range(index, index + TLV_Length)], "CA_Certificate");
            index += TLV_Length * TLV_ValueBytes;

            TLV_Tag = Data[index++];

            TLV_Length = BinaryPrimitives.ReverseEndianness(BitConverter.ToUInt16(Data, index));
            index += 2;


            TLV_ValueBytes = BinaryPrimitives.ReverseEndianness(BitConverter.ToUInt16(Data, index));
            index += 2;

            if (TLV_Tag != VU_CERT_RECORDTYPE)
            {
                IsNotVUDownload = true;
                return;
            }
            gen2VUCertificate = new CertificateG2(Data[new Range(index, index + TLV_Length)], "VU_Certificate");
            index += TLV_Length * TLV_ValueBytes;

            // The signed data starts at the first record after the certificates and includes the
            // headers of its records.
            int startIndex = index;

            while (index < Data.Length && Data[index] != 0x76)
            {
                TLV_Tag = Data[index++];

                TLV_Length = BinaryPrimitives.ReverseEndianness(BitConverter.ToUInt16(Data, index));
                index += 2;

                TLV_ValueBytes = BinaryPrimitives.ReverseEndianness(BitConverter.ToUInt16(Data, index));
                index += 2;

                // A signature record ends the overview, and its first item is kept as the
                // signature.
                if (TLV_Tag == SIGN_RECORDTYPE)
                {
                    data2 = Data[new Range(index, index + TLV_Length)];
                    index += TLV_Length * TLV_ValueBytes;
                    break;
                }
                // Each record that is not a signature extends the data from startIndex to that
                // record's end. Example: records of 10×3 and 4×1 bytes give 5 + 30 + 5 + 4 = 44
                // bytes of data.
                data = Data[new Range(startIndex, index + TLV_Length * TLV_ValueBytes)];
                index += TLV_Length * TLV_ValueBytes;
            }

            if (index > Data.Length)
            {
                IsNotVUDownload = true;
                return;
            }

            Files.Add(new DownloadFile(fileId, GetVUFileName(fileId), 2, data, data2));
            // From here on, the Gen2 chain and labels apply to the VU pass.
            VUGen2 = true;
        }

        /// <summary>
        /// Reads a Gen2 VU record the same way as the data part of AddGen2Overview, without leading
        /// certificate records; the record type byte serves as the file id.
        /// </summary>
        private void AddGen2VUFile(ref int index, ushort fileId)
        {
            byte[]? data = null;
            byte[]? data2 = null;
            int dataOffset = index;
            // The run ends at a signature record, at a 0x76 byte where a record should start, or
            // at the end of Data.
            while (index < Data.Length && Data[index] != 0x76)
            {
                var TLV_Tag = Data[index++];
                var TLV_Length = BinaryPrimitives.ReverseEndianness(BitConverter.ToUInt16(Data, index));

                index += 2;
                var TLV_ValueBytes = BinaryPrimitives.ReverseEndianness(BitConverter.ToUInt16(Data, index));

                index += 2;
                if (TLV_Tag == SIGN_RECORDTYPE)
                {
                    data2 = Data[new Range(index, index + TLV_Length)];
                    index += TLV_Length * TLV_ValueBytes;

                    break;
                }
                data = Data[new Range(dataOffset, index + TLV_Length * TLV_ValueBytes)];


                index += TLV_Length * TLV_ValueBytes;
            }

            if (index > Data.Length)
            {
                IsNotVUDownload = true;
                return;
            }
            Files.Add(new DownloadFile(fileId, GetVUFileName(fileId), 2, data, data2));
            VUGen2 = true;
        }

        /// <summary>
        /// Maps card file ids to names and returns null for any other id, which AddCardFile treats
        /// as not a card download. 0x050E and 0x0509 share one name, and the field initializers
        /// also use this table for the default certificate names.
        /// </summary>
        private static string? GetCardFileName(ushort fileId)
        {
            switch (fileId)
            {
                case 0x0002: return "EF_ICC";
                case 0x0005: return "EF_IC";
                case 0x2F00: return "EF_DIR";
                case 0x2F01: return "EF_Extended_Length";
                case 0x0501: return "EF_Application_Identification";
                case 0xC100: return "EF_Card_Certificate";
                case 0xC101: return "EF_CardSign_Certificate";
                case 0xC108: return "EF_CA_Certificate";
                case 0xC109: return "EF_Link_Certificate";
                case 0x0520: return "EF_Identification";
                case 0x050E: return "EF_Card_Download";
                case 0x0509: return "EF_Card_Download";
                case 0x050A: return "EF_Calibration";
                case 0x050B: return "EF_Sensor_Installation_Data";
                case 0x0521: return "EF_Driving_Licence_Info";
                case 0x0502: return "EF_Events_Data";
                case 0x0503: return "EF_Faults_Data";
                case 0x0504: return "EF_Driver_Activity_Data";
                case 0x0505: return "EF_Vehicles_Used";
                case 0x0506: return "EF_Places";
                case 0x0507: return "EF_Current_Usage";
                case 0x0508: return "EF_Control_Activity_Data";
                case 0x0522: return "EF_Specific_Conditions";
                case 0x0523: return "EF_VehicleUnits_Used";
                case 0x0524: return "EF_GNSS_Places";
                case 0x0525: return "EF_Application_Identification_V2";
                case 0x0526: return "EF_Places_Authentication";
                case 0x0527: return "EF_GNSS_Places_Authentication";
                case 0x0528: return "EF_Border_Crossings";
                case 0x0529: return "EF_Load_Unload_Operations";
                case 0x0530: return "EF_Load_Type_Entries";
                case 0x0531: return "EF_Calibration_Add_Data";
                case 0x0540: return "EF_VU_Vonfiguration";
                default: return null;
            }
        }

        /// <summary>
        /// The method which returns the string for a given file id
        /// </summary>
        /// <param name="fileId"></param>
        /// <returns></returns>
        public static string? GetVUFileName(ushort fileId)
        {
            // Gen1 ids and their 0x2_ and 0x3_ forms share one name; for example, 0x02, 0x22 and
            // 0x32 all give Activities. ParseVUData treats null as not a VU download.
            switch (fileId)
            {
                case 0x0000: return "Download Interface Version";
                case 0x0001: return "Overview";
                case 0x0021: return "Overview";
                case 0x0031: return "Overview";
                case 0x0002: return "Activities";
                case 0x0022: return "Activities";
                case 0x0032: return "Activities";
                case 0x0003: return "Events and Faults";
                case 0x0023: return "Events and Faults";
                case 0x0033: return "Events and Faults";
                case 0x0004: return "Detailed Speed";
                case 0x0024: return "Detailed Speed";
                case 0x0034: return "Detailed Speed";
                case 0x0005: return "Technical Data";
                case 0x0025: return "Technical Data";
                case 0x0035: return "Technical Data";
                case 0x0015: return "SRE Diagnostics";
                case 0x0006: return "Card Download";
                default: return null;
            }
        }

        /// <summary>
        /// Gives the body length of a Gen1-format VU record that starts at index. Ids with no size
        /// rule, including 0x15 and 0x06, get 0 and so have an empty body. The helpers read count
        /// bytes from Data, so they throw when those counts lie past its end.
        /// </summary>
        public int GetVUFileLength(ushort fileId, int index)
        {
            switch (fileId)
            {
                case 0x0000: return 0x02;
                case 0x0001: return (GetOverviewLength(index));
                case 0x0002: return (GetActivitiesLength(index));
                case 0x0003: return (GetEventsAndFaultsLength(index));
                case 0x0004: return (GetDetailedSpeedLength(index));
                case 0x0005: return (GetTechnicalDataLength(index));
                case 0x0015: return 0;
                case 0x0006: return 0;
                default: return 0;
            }
        }

        /// <summary>
        /// 103 fixed bytes, then a 1-byte count of 98-byte entries, then a 1-byte count of 31-byte
        /// entries. Example: counts 1 and 2 give 103 + 1 + 98 + 1 + 62 = 265.
        /// </summary>
        public int GetOverviewLength(int index)
        {
            int length = 103;
            int number = Data[index + length++];
            length += number * 98;
            number = Data[index + length++];
            length += number * 31;
            return length;
        }

        /// <summary>
        /// 8 fixed bytes, then a 1-byte count of 129-byte entries, a 2-byte big-endian count of
        /// 2-byte entries, a 1-byte count of 28-byte entries and a 2-byte big-endian count of
        /// 5-byte entries. Example: all counts zero give 8 + 1 + 2 + 1 + 2 = 14.
        /// </summary>
        public int GetActivitiesLength(int index)
        {
            int length = 8;
            int number = Data[index + length++];
            length += number * 129;


            // Each 2-byte count is read big-endian, and its own two bytes are added to the length
            // along with its entries.
            number = BinaryPrimitives.ReverseEndianness(BitConverter.ToUInt16(Data, index + length));
            length += 2 + number * 2;



            number = Data[index + length++];
            length += number * 28;


            number = BinaryPrimitives.ReverseEndianness(BitConverter.ToUInt16(Data, index + length));
            length += 2 + number * 5;


            return length;
        }

        /// <summary>
        /// 1-byte counts of 82- and 83-byte entries, then 9 fixed bytes, then 1-byte counts of 31-
        /// and 98-byte entries. Example: all counts zero give 1 + 1 + 9 + 1 + 1 = 13.
        /// </summary>
        public int GetEventsAndFaultsLength(int index)
        {
            int length = 0;
            int number = Data[index + length++];
            length += number * 82;
            number = Data[index + length++];
            length += number * 83;
            length += 9;
            number = Data[index + length++];
            length += number * 31;
            number = Data[index + length++];
            length += number * 98;
            return length;
        }

        /// <summary>
        /// A 2-byte big-endian count of 64-byte blocks. Example: a count of 3 gives 2 + 192 = 194.
        /// </summary>
        public int GetDetailedSpeedLength(int index)
        {
            int length = 0;

            var number = BinaryPrimitives.ReverseEndianness(BitConverter.ToUInt16(Data, index + length));
            length += 2 + number * 64;
            return length;
        }

        /// <summary>
        /// 136 fixed bytes, then a 1-byte count of 167-byte entries. Example: a count of 2 gives
        /// 136 + 1 + 334 = 471.
        /// </summary>
        public int GetTechnicalDataLength(int index)
        {
            int length = RSA_KEY_LENGTH;

            int number = Data[index + length++];
            length += number * 167;
            return length;
        }

        /// <summary>
        /// Card ids whose records are checked for a signature. Certificate ids, the four ids before
        /// them and unknown ids are not checked.
        /// </summary>
        public static bool CardNeedsSignature(DownloadFile file)
        {
            switch (file.FileId)
            {
                case 0x0002: return false;
                case 0x0005: return false;
                case 0x2f00: return false;
                case 0x2f01: return false;
                case 0xC100: return false;
                case 0xC101: return false;
                case 0xC108: return false;
                case 0xC109: return false;
                case 0x0501: return true;
                case 0x0520: return true;
                case 0x050e: return true;
                case 0x0509: return true;
                case 0x050a: return true;
                case 0x050b: return true;
                case 0x0521: return true;
                case 0x0502: return true;
                case 0x0503: return true;
                case 0x0504: return true;
                case 0x0505: return true;
                case 0x0506: return true;
                case 0x0507: return true;
                case 0x0508: return true;
                case 0x0522: return true;
                case 0x0523: return true;
                case 0x0524: return true;
                case 0x0525: return true;
                case 0x0526: return true;
                case 0x0527: return true;
                case 0x0528: return true;
                case 0x0529: return true;
                case 0x0530: return true;
                case 0x0531: return true;
                case 0x0540: return true;
                default: return false;
            }
        }

        /// <summary>
        /// VU ids checked for a signature: the Gen1 ids 0x01 to 0x05 with their 0x2_ and 0x3_
        /// forms, plus 0x15. Ids 0x00, 0x06 and unknown ids are not checked. AddGen1VUFile also
        /// uses this list to decide whether 128 signature bytes follow.
        /// </summary>
        public static bool VUNeedsSignature(DownloadFile file)
        {
            switch (file.FileId)
            {
                case 0x0001: return true;
                case 0x0021: return true;
                case 0x0031: return true;
                case 0x0002: return true;
                case 0x0022: return true;
                case 0x0032: return true;
                case 0x0003: return true;
                case 0x0023: return true;
                case 0x0033: return true;
                case 0x0004: return true;
                case 0x0024: return true;
                case 0x0034: return true;
                case 0x0005: return true;
                case 0x0025: return true;
                case 0x0035: return true;
                case 0x0015: return true;
                default: return false;
            }
        }

        /// <summary>
        /// Ids whose failed signature sets Event15: overview, events and faults, technical data,
        /// 0x15 and 0x06. Activities, detailed speed and unknown ids do not set it.
        /// </summary>
        public static bool VUCauseEvent15(DownloadFile file)
        {
            switch (file.FileId)
            {
                case 0x0001: return true;
                case 0x0021: return true;
                case 0x0031: return true;
                case 0x0002: return false;
                case 0x0022: return false;
                case 0x0032: return false;
                case 0x0003: return true;
                case 0x0023: return true;
                case 0x0033: return true;
                case 0x0004: return false;
                case 0x0024: return false;
                case 0x0034: return false;
                case 0x0005: return true;
                case 0x0025: return true;
                case 0x0035: return true;
                case 0x0015: return true;
                case 0x0006: return true;
                default: return false;
            }
        }
    }
}
