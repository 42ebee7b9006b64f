/*
 * Carries the index of a touched cell within the grid context's cell list.
 */
namespace Fenmerex.WP.Common.Controls.Mk3GridLib.Interfaces
{
    public interface IMk3CellEventMessage
    {
        int CellId { get; }
    }
}
