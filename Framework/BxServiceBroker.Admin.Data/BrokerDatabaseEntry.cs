// A company database served by the Service Broker (the configuration screen's company list).
namespace BxServiceBroker.Admin.Data
{
	/// <summary>
	/// Plain data holder; both names stay null until they are set.
	/// </summary>
	public class BrokerDatabaseEntry
	{
		public string DatabaseName { get; set; }
		public string CompanyName { get; set; }
	}
}
