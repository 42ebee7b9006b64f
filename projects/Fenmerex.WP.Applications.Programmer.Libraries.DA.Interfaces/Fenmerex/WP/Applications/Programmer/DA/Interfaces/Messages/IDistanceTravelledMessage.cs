/*
 * Message carrying a read-only decimal distance and the read-only ITachoType it relates to.
 */
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataModels;
using System.Diagnostics.CodeAnalysis;

namespace Fenmerex.WP.Applications.Programmer.DA.Interfaces.Messages
{
    public interface IDistanceTravelledMessage
    {
        decimal Distance { get; }
        ITachoType Tacho { get; }
    }
}
