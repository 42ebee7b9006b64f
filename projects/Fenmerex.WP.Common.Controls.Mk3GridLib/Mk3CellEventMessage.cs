/*
 * The message's cell index is set by the constructor and read-only outside it; Mk3Grid publishes
 * this message when a touched cell has no action of its own.
 */
using Fenmerex.WP.Common.Controls.Mk3GridLib.Interfaces;

namespace Fenmerex.WP.Common.Controls.Mk3GridLib
{
    internal class Mk3CellEventMessage : IMk3CellEventMessage
    {
        public int CellId { 
            get; 
            private set; 
        }

        public Mk3CellEventMessage(int cellId)
        {
            CellId = cellId;
        }
    }
}
