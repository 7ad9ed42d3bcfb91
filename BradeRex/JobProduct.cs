/*
 * Describes a product that a job reports as finished, either the main product or a by-product as
 * IsMainProduct marks, with planned and completed quantities and any serial or batch numbers.
 */
using System.Collections.Generic;

namespace BradeRex
{
    public class JobProduct
    {
        public string ProductCode { get; set; }

        public string ProductName { get; set; }

        public bool IsSerial { get; set; }

        public bool IsBatch { get; set; }

        public bool IsNew { get; set; }

        public decimal CompletedQuantity { get; set; }

        public decimal PlannedQuantity { get; set; }

        /// <summary>
        /// Unlike the material class, this class has no count helper that guards against a null
        /// list.
        /// </summary>
        public List<JobSerialBatch> SerialBatchNumbers { get; set; }

        public bool IsMainProduct { get; set; }

        public decimal QuantityBase { get; set; }

        public string InventoryUoM { get; set; }

        public int VisOrder { get; set; }

        public int LineNum { get; set; }

        public string Warehouse { get; set; }

		public string UICompletedQuantity { get; set; }

    }
}
