/*
 * Carries one job record tied to a production order line and resource: its type and timing, the
 * employee, the main product, by-products and materials, plus preformatted UI strings. It holds no
 * logic, so the lists stay null until a caller assigns them.
 */
using System;
using System.Collections.Generic;
using VelvaRia.Data;

namespace BradeRex
{
    public class Job : DataItemBase
    {
        public int ID { get; set; }

        public int ProductionOrderDocEntry { get; set; }

        public int ProductionOrderDocNum { get; set; }

        public int ProductionOrderLineNum { get; set; }

        public string ProductionOrderResourceID { get; set; }

        public string ProductCode { get; set; }

        public string ProductName { get; set; }

        public string ResourceCode { get; set; }

        public string ResourceName { get; set; }

        public string MachineCode { get; set; }

        public int LaborEmpNum { get; set; }

        public int ResourcePerTime { get; set; }

        public int TimePerResource { get; set; }

        public string ResoureUoM { get; set; }

        public decimal CompletedResourceQty { get; set; }

        /// <summary>
        /// Marks which setup or job stage (start, partial or completed) this record represents.
        /// </summary>
        public JobTypes JobType { get; set; }

        public DateTime Date { get; set; }

        /// <summary>
        /// Time is a separate TimeSpan rather than part of Date, so the two must be read together.
        /// </summary>
        public TimeSpan Time { get; set; }

        public int EmployeeID { get; set; }

        public List<JobProduct> ByProducts { get; set; }

        public List<JobMaterial> Materials { get; set; }

        public JobProduct MainProduct { get; set; }

        public bool IsNew { get; set; }

		public bool IsSimpleWorkTimeMode { get; set; }

		/// <summary>
		/// The From and To pairs sit beside Date and Time, and nothing here keeps them consistent.
		/// </summary>
		public DateTime DateFrom { get; set; }

		public TimeSpan TimeFrom { get; set; }

		public DateTime DateTo { get; set; }

		public TimeSpan TimeTo { get; set; }

		public string Comment { get; set; }

		public decimal CompletionRatio { get; set; }

		public bool IsFinished { get; set; }

		public decimal PersonDuration { get; set; }

		public decimal MachineDuration { get; set; }

		public string UIProductionOrderInfo { get; set; }

		public string UIOperationInfo { get; set; }

		public string UIBookingCode { get; set; }

		public string UIDateTime { get; set; }

		public string UIState { get; set; }

		public string UIQuantity { get; set; }

		public string UIEmployeeName { get; set; }
    }
}
