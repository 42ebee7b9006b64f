namespace Fenmerex.WP.Common.Services.Libraries.DownloadValidator.DataTypes.Interfaces
{
    /// <summary>
    /// A tachograph certificate (Gen1 RSA or Gen2 ECC) as DldValidator checks it (written from its calls).
    /// </summary>
    public interface ICertificate
    {
        string Name { get; }

        /// <summary>True when the certificate is absent, malformed, or failed a check.</summary>
        bool Faulty { get; }

        bool Expired { get; }

        /// <summary>Certificate holder reference (the CAR that certificates it signs carry).</summary>
        byte[] CHR { get; }

        /// <summary>The holder's public key, in the form CheckOwnSignature of the certificates it signs takes.</summary>
        byte[] PublicKey { get; }

        void CheckCAR(byte[] expectedCar);

        void CheckOwnSignature(byte[] issuerPublicKey);

        void CheckCHA(EquipmentType.EnumEqtType expected);

        void CheckFileSignature(DownloadFile file);
    }
}
