/*
 * Collects the card's chip identification data: a clock stop byte, an extended serial number, an
 * approval number, a personaliser ID, an embedder assembler ID and an IC identifier. The two
 * single-byte fields are value types, so their properties copy them. The two byte arrays are
 * handed out and stored by reference. The parameterless constructor zeroes every part; the other
 * constructor keeps what it is given, without length checks.
 */
using Fenmerex.WP.Common.Annex1bDataDefinitions.Interfaces;

namespace Fenmerex.WP.Common.Annex1bDataDefinitions
{
    public class CardIccIdentificationDefinition : ICardIccIdentificationDefinition
    {
        byte clockStop;
        public byte ClockStop
        {
            get { return clockStop; }
            set { clockStop = value; }
        }

        ExtendedSerialNumberDefinition cardExtendedSerialNumber;
        public ExtendedSerialNumberDefinition CardExtendedSerialNumber
        {
            get { return cardExtendedSerialNumber; }
            set { cardExtendedSerialNumber = value; }
        }

        CardApprovalNumberDefinition cardApprovalNumber;
        public CardApprovalNumberDefinition CardApprovalNumber
        {
            get { return cardApprovalNumber; }
            set { cardApprovalNumber = value; }
        }

        byte cardPersonaliserID;
        public byte CardPersonaliserID
        {
            get { return cardPersonaliserID; }
            set { cardPersonaliserID = value; }
        }

        /// <summary>
        /// Defaults to five zero bytes, and the setter accepts an array of any length.
        /// </summary>
        byte[] embedderIcAssemblerId;
        public byte[] EmbedderIcAssemblerId
        {
            get { return embedderIcAssemblerId; }
            set { embedderIcAssemblerId = value; }
        }

        /// <summary>
        /// Defaults to two zero bytes. As with the other array, a caller holding the returned array
        /// can change the stored bytes in place.
        /// </summary>
        byte[] icIdentifier;
        public byte[] IcIdentifier
        {
            get { return icIdentifier; }
            set { icIdentifier = value; }
        }

        public CardIccIdentificationDefinition(byte clkStop,
            ExtendedSerialNumberDefinition crdExtSerNo,
            CardApprovalNumberDefinition crdAppNo,
            byte persID,
            byte[] assemblerID,
            byte[] identifier)
        {
            clockStop = clkStop;
            cardExtendedSerialNumber = crdExtSerNo;
            cardApprovalNumber = crdAppNo;
            cardPersonaliserID = persID;
            embedderIcAssemblerId = assemblerID;
            icIdentifier = identifier;
        }

        public CardIccIdentificationDefinition()
        {
            clockStop = 0x00;
            cardExtendedSerialNumber = new ExtendedSerialNumberDefinition();
            // The approval number defaults to eight zero bytes, set by its own constructor.
            cardApprovalNumber = new CardApprovalNumberDefinition();
            cardPersonaliserID = 0x00;
            embedderIcAssemblerId = new byte[5];
            icIdentifier = new byte[2];
        }
    }
}
