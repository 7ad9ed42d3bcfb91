/*
 * Describes one material line consumed by a job, with planned and actual quantities, warehouse,
 * line positions, the serial or batch numbers drawn, and UI display strings.
 */
using System.Collections.Generic;
using VelvaRia.Data;

namespace BradeRex
{
    public class JobMaterial : DataItemBase
    {
        public string ItemCode { get; set; }

        public string ItemName { get; set; }

        public bool IsSerial { get; set; }

        public bool IsBatch { get; set; }

        public bool IsNew { get; set; }

        public decimal Quantity { get; set; }

        public decimal PlannedQuantity { get; set; }

        public string InventoryUoM { get; set; }

        /// <summary>
        /// May be null, which SerialBatchCount accounts for.
        /// </summary>
        public List<JobSerialBatch> SerialBatchNumbers { get; set; }

        /// <summary>
        /// Reports zero when the serial/batch list is null, so callers can read a count without
        /// checking for null first.
        /// </summary>
        public int SerialBatchCount
        {
            get
            {
                if (this.SerialBatchNumbers != null)
                    return this.SerialBatchNumbers.Count;
                else
                    return 0;
            }
        }

        public string WarehouseCode { get; set; }

        public int LineNum { get; set; }

        public int VisOrder { get; set; }

		#region UI Properties

		public string UIQuantityUsage { get; set; }

		public string UISource { get; set; }

		public string UIOrigin { get; set; }

		public string UIWarehouse { get; set; }

		public string UIState { get; set; }

		#endregion
	}
}
