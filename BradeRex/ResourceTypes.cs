namespace BradeRex
{
	/// <summary>
	/// Resource type
	/// </summary>
	public enum ResourceTypes
	{
		/// <summary>
		/// Other resource
		/// </summary>
		Other,

		/// <summary>
		/// Labor resource
		/// </summary>
		Labor,

		/// <summary>
		/// Machine resource
		/// </summary>
		Machine
	}
}
