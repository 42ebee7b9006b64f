using System.Linq;
using Microsoft.EntityFrameworkCore;
using Fenmerex.WP.Common.Services.Libraries.DataRepository.DataEntities.TachoSwap;

namespace Fenmerex.WP.Common.Services.Libraries.DataRepository.Repositories.TachoSwap
{
    /// <summary>
    /// Defines the <see cref="TachoSwapRepository" />
    /// </summary>
    public class TachoSwapRepository
    {
        /// <summary>
        /// Retrieves the sole TachoSwap Record, along with the connected tacho RDIs
        /// </summary>
        /// <returns>
        /// The full tachoswaprecord
        /// </returns>
        public TachoSwapRecord GetTachoSwapFullRecord()
        {
            // A fresh context per call means nothing stays tracked between calls.
            using var context = new DataDbContext();
            // No tracking, so the returned graph can be kept or edited without affecting later
            // saves; null when no record has been saved.
            return context.TachoSwapRecords.AsNoTracking().Include(t => t.TachoRDIEntities).FirstOrDefault();
        }

        /// <summary>
        /// Deletes all the Tacho Swaps records in the database, and saves this new item
        /// </summary>
        /// <param name="record">
        /// The record.
        /// </param>
        public void SaveTachoSwapRecord(TachoSwapRecord record)
        {
            using var context = new DataDbContext();
            if (context.TachoSwapRecords.Any())
            {
                // Deleting the records cascades to their RDI rows through the foreign key.
                context.TachoSwapRecords.RemoveRange(context.TachoSwapRecords.Where(x => true).AsEnumerable());
                // The delete is committed first, so a new record whose SourceTacho matches the old
                // one does not clash with it on the key.
                context.SaveChanges();
            }

            // Adding the record also adds its RDI items; a failure here leaves the table empty, as
            // the delete is already saved.
            context.TachoSwapRecords.Add(record);

            context.SaveChanges();
        }
    }
}
