/*
 * Holds one serial or batch number with its quantity, attached to a job material or product.
 */
namespace BradeRex
{
    public class JobSerialBatch
    {
        public bool IsSerial { get; set; }

        public decimal Quantity { get; set; }

        public string SerialBatchNumber { get; set; }

        public int SystemSerial { get; set; }

        public bool IsNew { get; set; }

        public bool IsBatch { get; set; }
    }
}
