/*
 * Empty message class whose type alone carries its meaning to subscribers.
 */
namespace Fenmerex.WP.Applications.Programmer.Libraries.BL.Models.Messages
{
    public class TachoWorkshopCardDetectedMessage
    {
    }
}
