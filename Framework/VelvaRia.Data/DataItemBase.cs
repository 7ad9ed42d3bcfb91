// Base of the data items sent to and from the server; carries the row's user-defined (U_) field values.
using System.Collections.Generic;

namespace VelvaRia.Data
{
	public abstract class DataItemBase
	{
		public UserFieldValues UserFields { get; set; } = new UserFieldValues();
	}

	public class UserFieldValues
	{
		public List<string> Names { get; set; } = new List<string>();
		public IList<object> Values { get; set; } = new List<object>();
	}
}
