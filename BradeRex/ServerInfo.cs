/*
 * Pairs a server address with its name, using the address as the chooser code.
 */
namespace BradeRex
{
	public class ServerInfo : ISimpleChooserItem
	{
		public string Address { get; set; }

		public string ServerName { get; set; }

		#region ISimpleChooserItem Members

		public string UICode
		{
			get { return Address; }
		}

		public string UIName
		{
			get { return ServerName; }
		}

		#endregion
	}
}
