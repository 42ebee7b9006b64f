/*
 * Builds a card download from three new 1024-bit RSA keys made for each instance: a root, a
 * member-state authority and a card key. Five records are laid down with Add, among them the
 * application identification bytes with the card key's signature over them, and two certificates
 * forming a chain in which the root signs the member-state key and the member-state key signs the
 * card key. RootKey is the root's reference followed by its public key, the one key that checks
 * this particular Data.
 */
using System.Collections.Generic;
using System.Linq;
using System.Numerics;
using System.Security.Cryptography;

namespace Fenmerex.WP.Tests.Shared
{
    /// <summary>
    /// A first-generation driver card download made under a test root key (the real ERCA key file is not shipped):
    /// EF_ICC, EF_Application_Identification with its signature, the card and the member-state certificates. RootKey
    /// is the ERCAGen1PublicKey.bin that validates it.
    /// </summary>
    public sealed class CraftedCardDownload
    {
        /// <summary>
        /// ErcaCar is the root's reference in RootKey and the authority reference of the
        /// member-state certificate; MsCar is both the holder of that certificate and the authority
        /// of the card certificate, which links the chain.
        /// </summary>
        private static readonly byte[] ErcaCar = { 0xFD, 0x45, 0x43, 0x20, 0x00, 0xFF, 0xFF, 0x01 };
        private static readonly byte[] MsCar = { 0x11, 0x22, 0x33, 0x44, 0x55, 0x66, 0x77, 0x01 };
        private static readonly byte[] CardChr = { 0x21, 0x22, 0x23, 0x24, 0x25, 0x26, 0x27, 0x28 };

        public readonly byte[] Data;
        public readonly byte[] RootKey;

        public CraftedCardDownload()
        {
            // New keys on every construction, so Data and RootKey differ between instances and
            // only belong together.
            using var erca = RSA.Create(1024);
            using var msca = RSA.Create(1024);
            using var card = RSA.Create(1024);
            var appIdentification = new byte[] { 0x01, 0x00, 0x01, 0x00, 0x88, 0x18, 0x00, 0xC8, 0x00, 0x70, 0x00 };

            var download = new List<byte>();
            Add(download, 0x0002, 0, new byte[] { 0x01, 0x02, 0x03, 0x04 });
            Add(download, 0x0501, 0, appIdentification);
            // The card key signs the application identification with SHA-1 and PKCS#1 v1.5
            // padding.
            Add(download, 0x0501, 1, card.SignData(appIdentification, HashAlgorithmName.SHA1, RSASignaturePadding.Pkcs1));
            Add(download, 0xC100, 0, Certificate(msca, MsCar, 0x01, CardChr, card));
            Add(download, 0xC108, 0, Certificate(erca, ErcaCar, 0x00, MsCar, msca));
            Data = download.ToArray();
            RootKey = ErcaCar.Concat(PublicKey(erca)).ToArray();
        }

        /// <summary>
        /// Each record is a five-byte header, file id big-endian, type, data length big-endian,
        /// followed by the data; for example, the first record is 00 02 00 00 04 and then its four
        /// bytes.
        /// </summary>
        private static void Add(List<byte> download, ushort fileId, byte type, byte[] data)
        {
            download.AddRange(new[] { (byte)(fileId >> 8), (byte)fileId, type, (byte)(data.Length >> 8), (byte)data.Length });
            download.AddRange(data);
        }

        private static byte[] PublicKey(RSA rsa)
        {
            // Modulus, then the exponent left-padded with zeros to 8 bytes: a three-byte exponent
            // gets five zero bytes, and a 1024-bit key gives 128 + 8 = 136 bytes.
            var parameters = rsa.ExportParameters(false);
            return parameters.Modulus.Concat(new byte[8 - parameters.Exponent.Length]).Concat(parameters.Exponent).ToArray();
        }

        /// <summary>Sign (ISO/IEC 9796-2, SHA-1) | Cn' | CAR, as Annex 1B Appendix 11 lays out a certificate.</summary>
        private static byte[] Certificate(RSA issuer, byte[] car, byte equipmentType, byte[] chr, RSA holder)
        {
            // Content is 1 + 8 + 7 + 4 + 8 + 136 = 164 bytes for a 1024-bit holder key.
            var content = new byte[] { 0x01 }.Concat(car).Concat(new byte[] { 0xFF, 0x54, 0x41, 0x43, 0x48, 0x4F, equipmentType })
                .Concat(new byte[] { 0xFF, 0xFF, 0xFF, 0xFF }).Concat(chr).Concat(PublicKey(holder)).ToArray();
            // The signed block is 1 + 106 + 20 + 1 = 128 bytes, the modulus length: the first 106
            // content bytes and the SHA-1 hash of all 164 between a leading and a trailing byte.
            var sr = new byte[] { 0x6A }.Concat(content.Take(106)).Concat(SHA1.HashData(content)).Concat(new byte[] { 0xBC }).ToArray();
            var key = issuer.ExportParameters(true);
            var n = new BigInteger(key.Modulus, true, true);
            // Raw RSA with the issuer's private exponent on unsigned big-endian integers; the
            // result can come out shorter than 128 bytes when its top bytes are zero.
            var signature = BigInteger.ModPow(new BigInteger(sr, true, true), new BigInteger(key.D, true, true), n).ToByteArray(true, true);
            // Leading zeros bring the signature back to 128 bytes, then the 58 content bytes not
            // carried in it and the 8-byte authority reference follow: 194 bytes in all.
            return new byte[128 - signature.Length].Concat(signature).Concat(content.Skip(106)).Concat(car).ToArray();
        }
    }
}
