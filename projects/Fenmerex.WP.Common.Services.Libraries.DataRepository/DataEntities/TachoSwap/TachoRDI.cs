using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Fenmerex.WP.Common.Services.Libraries.DataRepository.DataEntities.TachoSwap
{
    /// <summary>
    /// One RDI (record data identifier) value read from the source tachograph (missing from the first commit;
    /// written from the model in migration OPT1167AddTachoSwap and from its callers in part 082).
    /// </summary>
    public class TachoRDI
    {
        public TachoRDI()
        {
        }

        public TachoRDI(int rdi, byte[] data)
        {
            RDI = rdi;
            Data = data;
        }

        /// <summary>Key: the RDI number.</summary>
        [Key]
        [DatabaseGenerated(DatabaseGeneratedOption.None)]
        public int RDI { get; set; }

        [Required]
        public byte[] Data { get; set; }

        [Required]
        public string TachoSwapRecordId { get; set; }

        public TachoSwapRecord TachoSwapRecord { get; set; }
    }
}
