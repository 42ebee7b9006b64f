/*
 * Settable data for one process row: display brush, order number, result text and title.
 */
using System.Windows.Media;

namespace OptimoLogger.Models
{
    public class ProcessListItem
    {
        public SolidColorBrush ItemColor { get; set; }
        public int OrderNumber { get; set; }
        public string Result { get; set; }
        public string Title { get; set; }
    }
}
