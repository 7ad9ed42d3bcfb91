/*
 * Describes an employee and adapts it to the chooser interface.
 */
using VelvaRia.Data;

namespace BradeRex
{
	public class Employee : DataItemBase, ISimpleChooserItem
	{
		public int EmpNumber { get; set; }

		public string ExtEmpId { get; set; }

		public string FirstName { get; set; }

		public string LastName { get; set; }

		public string Department { get; set; }

		public bool CanApproveJobs { get; set; }

		public bool CanUseMWTerminal { get; set; }

		#region ISimpleChooserItem Members

		public string UICode
		{
			get { return EmpNumber.ToString(); }
		}

		public string UIName
		{
			// String concatenation treats a null part as empty, so a missing last name still
			// leaves a trailing space.
			get { return FirstName + " " + LastName; }
		}

		#endregion
	}
}
