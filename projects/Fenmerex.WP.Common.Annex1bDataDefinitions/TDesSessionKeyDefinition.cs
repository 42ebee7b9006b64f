/*
 * Holds a session key as two separate byte arrays, A and B, each 8 bytes long when built by the
 * parameterless constructor.
 */
using Fenmerex.WP.Common.Annex1bDataDefinitions.Interfaces;

namespace Fenmerex.WP.Common.Annex1bDataDefinitions
{
    public class TDesSessionKeyDefinition : ITDesSessionKeyDefinition
    {
        private byte[] tDesKeyA;

        public byte[] TDesKeyA
        {
            get { return tDesKeyA; }
            set { tDesKeyA = value; }
        }

        private byte[] tDesKeyB;

        public byte[] TDesKeyB
        {
            get { return tDesKeyB; }
            set { tDesKeyB = value; }
        }

        /// <summary>
        /// Keeps the caller's arrays themselves, so later writes to them change this key; their
        /// lengths are not checked.
        /// </summary>
        public TDesSessionKeyDefinition(byte[] keyA, byte[] keyB)
        {
            TDesKeyA = keyA;
            TDesKeyB = keyB;
        }

        public TDesSessionKeyDefinition()
        {
            tDesKeyA = new byte[8];
            tDesKeyB = new byte[8];
        }
    }
}
