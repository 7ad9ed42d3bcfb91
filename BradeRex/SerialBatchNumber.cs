/*
 * Records one serial or batch number's warehouse and available quantity against the quantity
 * selected from it.
 */
namespace BradeRex
{
    public class SerialBatchNumber
    {
        public string Number { get; set; }

        public string Warehouse { get; set; }

        public decimal AvailableQuantity { get; set; }

        public decimal SelectedQuantity { get; set; }

        public int SystemSerial { get; set; }
    }
}
