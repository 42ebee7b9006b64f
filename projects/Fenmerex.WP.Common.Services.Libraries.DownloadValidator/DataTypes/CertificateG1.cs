using System;
using System.Linq;
using System.Numerics;
using System.Security.Cryptography;
using Fenmerex.WP.Common.Services.Libraries.DownloadValidator.DataTypes.Interfaces;

namespace Fenmerex.WP.Common.Services.Libraries.DownloadValidator.DataTypes
{
    /// <summary>
    /// First-generation certificate (Annex 1B Appendix 11): Sign (128) | Cn' (58) | CAR' (8), RSA 1024 with
    /// ISO/IEC 9796-2 message recovery; the recovered content is CPI | CAR | CHA | EOV | CHR | n (128) | e (8).
    /// </summary>
    public class CertificateG1 : ICertificate
    {
        private const int Length = 194;
        private static readonly byte[] Sha1DigestInfo = { 0x30, 0x21, 0x30, 0x09, 0x06, 0x05, 0x2B, 0x0E, 0x03, 0x02, 0x1A, 0x05, 0x00, 0x04, 0x14 };
        private readonly byte[] data;
        private byte[] cha;
        private uint endOfValidity = uint.MaxValue;

        public CertificateG1(byte[] data, string name)
        {
            this.data = data;
            Name = name;
            Faulty = data == null || data.Length != Length;
        }

        public string Name { get; }

        public bool Faulty { get; private set; }

        public bool Expired => endOfValidity != uint.MaxValue && DateTime.UnixEpoch.AddSeconds(endOfValidity) < DateTime.UtcNow;

        public byte[] CHR { get; private set; } = new byte[8];

        public byte[] PublicKey { get; private set; }

        public void CheckCAR(byte[] expectedCar)
        {
            if (Faulty || expectedCar == null || !data.AsSpan(186, 8).SequenceEqual(expectedCar))
            {
                Faulty = true;
            }
        }

        public void CheckOwnSignature(byte[] issuerPublicKey)
        {
            if (Faulty)
            {
                return;
            }

            var sr = RsaPublic(data.AsSpan(0, 128).ToArray(), issuerPublicKey);
            if (sr == null || sr[0] != 0x6A || sr[127] != 0xBC)
            {
                Faulty = true;
                return;
            }

            var cr = sr.Skip(1).Take(106).Concat(data.Skip(128).Take(58)).ToArray();
            if (!SHA1.HashData(cr).SequenceEqual(sr.Skip(107).Take(20)))
            {
                Faulty = true;
                return;
            }

            cha = cr.Skip(9).Take(7).ToArray();
            endOfValidity = (uint)((cr[16] << 24) | (cr[17] << 16) | (cr[18] << 8) | cr[19]);
            CHR = cr.Skip(20).Take(8).ToArray();
            PublicKey = cr.Skip(28).Take(136).ToArray();
        }

        public void CheckCHA(EquipmentType.EnumEqtType expected)
        {
            if (Faulty || cha == null || cha[6] != (byte)expected)
            {
                Faulty = true;
            }
        }

        public void CheckFileSignature(DownloadFile file)
        {
            var sr = PublicKey == null || file.Signature == null ? null : RsaPublic(file.Signature, PublicKey);
            var expected = new byte[128];
            expected[1] = 0x01;
            for (int i = 2; i < 128 - 36; i++)
            {
                expected[i] = 0xFF;
            }

            Sha1DigestInfo.CopyTo(expected, 128 - 35);
            SHA1.HashData(file.Data).CopyTo(expected, 128 - 20);
            file.SignatureInvalid = sr == null || !sr.SequenceEqual(expected);
        }

        /// <summary>
        /// value^e mod n with key = n (128 bytes) | e (8 bytes), big-endian; null when the input is not usable.
        /// </summary>
        internal static byte[] RsaPublic(byte[] value, byte[] key)
        {
            if (value == null || key == null || key.Length != 136 || value.Length != 128)
            {
                return null;
            }

            var n = new BigInteger(key.AsSpan(0, 128), isUnsigned: true, isBigEndian: true);
            var e = new BigInteger(key.AsSpan(128, 8), isUnsigned: true, isBigEndian: true);
            var v = new BigInteger(value, isUnsigned: true, isBigEndian: true);
            if (n.IsZero || v >= n)
            {
                return null;
            }

            var r = BigInteger.ModPow(v, e, n).ToByteArray(isUnsigned: true, isBigEndian: true);
            var result = new byte[128];
            r.CopyTo(result, 128 - r.Length);
            return result;
        }
    }
}
