/*
 * Holds settings as plain settable properties with no defaults beyond the language's own, so every
 * flag starts false, each timeout at zero and the support address null until something assigns
 * them.
 */
namespace BradeRex
{
	public class Configuration
	{
		public bool SetupBookingsEnabled { get; set; }

		public bool ResourcePickingEnabled { get; set; }

		public bool EnforcePlannedSetups { get; set; }

		/// <summary>
		/// No unit or range is enforced here; any int, including zero or a negative value, is
		/// accepted.
		/// </summary>
		public int GlobalIdleTimeout { get; set; }

		public int GlobalScreenTimeout { get; set; }

		public bool SkipMaterialQuantitiesScreen { get; set; }

		public bool SkipByProductQuantitiesScreen { get; set; }

		public bool SkipMaterialSerialBatchQuantitiesScreen { get; set; }

		public bool SkipProductSerialBatchQuantitiesScreen { get; set; }

		public bool PreFillPlannedMaterialQuantities { get; set; }

		public bool PreFillPlannedByProductQuantities { get; set; }

		public bool LogoutAfterBooking { get; set; }

		public bool CanInsertNewMaterialsIntoPOs { get; set; }

		public bool SimpleWorkTimeMode { get; set; }

		public string SupportEmailAddress { get; set; }

		public bool LoginIsPasswordProtected { get; set; }

		public bool RFPForMainProduct { get; set; }
	}
}
