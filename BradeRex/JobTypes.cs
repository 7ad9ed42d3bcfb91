namespace BradeRex
{
	/// <summary>
	/// Job types
	/// </summary>
	public enum JobTypes
	{
		/// <summary>
		/// Setup start
		/// </summary>
		StartSetup,

		/// <summary>
		/// End of job before actual start
		/// </summary>
		PartialSetup,

		/// <summary>
		/// Completed job before actual start
		/// </summary>
		CompletedSetup,

		/// <summary>
		/// Job start
		/// </summary>
		StartJob,

		/// <summary>
		/// Job end/partial
		/// </summary>
		PartialJob,

		/// <summary>
		/// Completed Job
		/// </summary>
		CompletedJob
	}
}
