/*
 * Holds the parts of a certificate request identifier: an int serial number, a byte-array month
 * and year, a one-byte identifier and a manufacturer code. Each is a read-write property set by
 * one of two constructors.
 */
using Fenmerex.WP.Common.Annex1bDataDefinitions.Interfaces;

namespace Fenmerex.WP.Common.Annex1bDataDefinitions
{
    public class CertificateRequestIDDefinition : ICertificateRequestIDDefinition
    {
        /// <summary>
        /// Stored as a signed int, so negative values are accepted as they are; no range check is
        /// made.
        /// </summary>
        private int requestSerialNumber;
        public int RequestSerialNumber
        {
            get { return requestSerialNumber; }
            set { requestSerialNumber = value; }
        }
        private byte[] requestMonthYear;
        public byte[] RequestMonthYear
        {
            get { return requestMonthYear; }
            set { requestMonthYear = value; }
        }
        private byte crIdentifier;
        public byte CrIdentifier
        {
            get { return crIdentifier; }
            set { crIdentifier = value; }
        }
        private ManufacturerCodeDefinition manufacturerCode;
        public ManufacturerCodeDefinition ManufacturerCode
        {
            get { return manufacturerCode; }
            set { manufacturerCode = value; }
        }

        public CertificateRequestIDDefinition(int requestSN, byte[] requestMY, byte crId, ManufacturerCodeDefinition manufCode) 
        {
            this.requestSerialNumber = requestSN;
            this.requestMonthYear = requestMY;
            this.crIdentifier = crId;
            this.manufacturerCode = manufCode;
        }

        public CertificateRequestIDDefinition() 
        {
            this.requestSerialNumber = 0;
            // Month and year default to a two-byte zero array; the full constructor and the setter
            // accept any array, including null.
            this.requestMonthYear = new byte[2];
            this.crIdentifier = 0;
            this.manufacturerCode = new ManufacturerCodeDefinition();
        }
    }
}
