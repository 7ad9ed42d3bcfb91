// Connection settings, request context and server notification of the business-logic server layer.
namespace BLServicesBaseInterfaces
{
	public class BLRequestContext
	{
	}

	public class BLServerConfiguration
	{
		public string ServerURL { get; set; }
		public string AccessToken { get; set; }
		public string ServiceContext { get; set; }
		public string ContextUser { get; set; }
		public string ContextPassword { get; set; }
		public string LanguageISO { get; set; }
	}

	public interface IBLServerNotification
	{
		void Quit();
	}
}
