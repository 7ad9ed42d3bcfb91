/*
 * Describes one resource line of a production order, with its quantities, schedule, last recorded
 * job and main product, and formats two display strings from those fields.
 */
using System;
using VelvaRia.Data;

namespace BradeRex
{
    public class ProductionOrderResource : DataItemBase
    {
		public string ID { get; set; }
        
		public string Code { get; set; }
		
		public string Name { get; set; }

		public string UoM { get; set; }

		public string MachineCode { get; set; }

		public int LaborEmpNum { get; set; }

		public string Notes { get; set; }

		public int TimePerResUnit { get; set; }

		public int ResUnitPerTime { get; set; }

		public int ProductionOrderDocEntry { get; set; }

		public int ProductionOrderDocNum { get; set; }

		public int LineNum { get; set; }

		public int VisualOrder { get; set; }

		public ResourceTypes ResourceType { get; set; }

		public decimal BaseQuantity { get; set; }

		public decimal PlannedQuantity { get; set; }

		public decimal JobPlannedQuantity { get; set; }

		public decimal OpenQuantity { get; set; }

		public decimal CompletedQuantity { get; set; }

		public decimal SetupPlannedQuantity { get; set; }

		public string MainProductCode { get; set; }

		public string MainProductName { get; set; }

		public DateTime DueDate { get; set; }

		public DateTime StartDate { get; set; }

		public TimeSpan StartTime { get; set; }

		/// <summary>
		/// Duration is kept as text, not as a number or TimeSpan.
		/// </summary>
		public string Duration { get; set; }

		public JobTypes LastJobType { get; set; }

		public int LastJobID { get; set; }

		public DateTime LastJobDate { get; set; }

		public TimeSpan LastJobTime { get; set; }

		public bool IsJobBookingEnabled { get; set; }

		public int ActivityCode { get; set; }

		public string UIName
		{
			// Example: code R1, name Press and product P1 Widget yield "R1 - Press (P1 - Widget),
			// " followed by the due date in the current culture's long date pattern.
			get { return String.Format("{0} - {1} ({2} - {3}), {4}", Code, Name, MainProductCode, MainProductName, DueDate.ToString("D")); }
		}

		public string UICode
		{
			get { return String.Format("{0}-{1} ({2}/{3})", ProductionOrderDocEntry.ToString(), LineNum.ToString(), ProductionOrderDocNum.ToString(), (VisualOrder + 1).ToString()); }
		}
	}
}
