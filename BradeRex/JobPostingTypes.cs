namespace BradeRex
{
	/// <summary>
	/// Setup or Job posting data
	/// Used when getting a list of posted setups/jobs
	/// </summary>
	public enum JobPostingTypes
	{
		/// <summary>
		/// Get a list of setup postings
		/// </summary>
		Setup,

		/// <summary>
		/// Get a list of job posting
		/// </summary>
		Job
	}
}
