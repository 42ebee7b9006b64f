/*
 * Maps one-byte codes to manufacturer names in a single static dictionary shared by the whole
 * process. The table is built once by the static initializer, and the Manufacturers property hands
 * out that same instance. An Add or Remove made through the property therefore changes the table
 * for every caller, and the setter replaces the table as a whole.
 */
using System.Collections.Generic;

namespace Fenmerex.WP.Common.XCut.Constants
{
    public static class JrcManufacturerCodes
    {
        /// <summary>
        /// Keys are unique but names are not: one name is stored under two codes, and the
        /// "Reserved" text also appears under two codes, so a reverse lookup from name to code can
        /// give more than one answer. Indexing with a code that is not listed throws
        /// KeyNotFoundException, while TryGetValue returns false instead.
        /// </summary>
        private static Dictionary<byte, string> manufacturers = new Dictionary<byte, string>()
        {
            { 0x00,"No information available"},
            { 0x01,"Reserved value"},
            { 0x10,"Actia S.A"},
            { 0x12,"Austria Card Plastikkarten und Ausweissysteme GmbH"},
            { 0x13,"Agencija za komercijalnu djelatnost d.o.o"},
            { 0x14,"Reserved"},
            { 0x20,"CETIS d.d."},
            { 0x21,"certSIGN"},
            { 0x22,"RUE Cryptotech"},
            { 0x29,"DVLA"},
            { 0x30,"Morpho BV"},
            { 0x32,"intellic GmbH"},
            { 0x38,"Fabrica Nacional de Moneda y Timbre"},
            { 0x40,"Giesecke & Devrient GmbH"},
            { 0x43,"Giesecke & Devrient GB Ltd."},
            { 0x44,"Giesecke & Devrient sa/nv"},
            { 0x45,"GrafoCARD"},
            { 0x48,"Hungarian Banknote Printing Co. Ltd."},
            { 0x50,"Imprimerie Nationale"},
            { 0x51,"Imprimerie Nacional-Casa da Moeda, SA"},
            { 0x52,"InfoCamere S.C.p.A"},
            { 0x53,"intellic GmbH"},
            { 0x81,"Morpho e-documents"},
            { 0x82,"ORGA Zelenograd ZAO"},
            { 0x83,"Reserved"},
            { 0x88,"Asseco - Central Europe a.s."},
            { 0x89,"Polska Wytwornia Papierow Wartosciowych S.A - PWPW S.A"},
            { 0xA1,"Continental Automotive GmbH"},
            { 0xA2,"Fenmerex Electronics AB"},
            { 0xA3,"Gemalto"},
            { 0xA4,"£M Security Printing and Systems Ltd."},
            { 0xA5,"STMicroelectronics - Incard Division"},
            { 0xA6,"STATNI TISKARNA CENIN, statni podnik"},
            { 0xAB,"T-Systems International GmbH"},
            { 0xAC,"Trub AG"},
            { 0xAD,"Trub Baltic AS"},
            { 0xAE,"TEMPEST a.s"},
            { 0xAF,"Trueb - DEMAX PLC"},
            { 0xD8,"Union of Chambers and Commodity Exchanges of Turkey - TOBB"}
        };

        public static Dictionary<byte, string> Manufacturers
        {
            get { return JrcManufacturerCodes.manufacturers; }
            // Whatever is assigned here is returned by every later read, including null.
            set { JrcManufacturerCodes.manufacturers = value; }
        }
    }
}
